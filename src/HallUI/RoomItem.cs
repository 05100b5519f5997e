/*
 * Defines two room-tile variants built on RoomItem. Each caches its child parts and images in
 * Awake and fills the inherited EnterButton, onSelect, EnterLimit and RoomName fields. Each also
 * overrides the hooks for sprite setup, entry animations, starting positions and the blurred
 * versus normal look. Display180Room loads its sprites from an asset bundle by the room's NameID
 * and animates with relative moves sized from each part's rect. DisplayMultiPeopleRoom uses
 * sprites held in inherited fields and animates between fixed positions. In both, the start
 * positions place parts below or beside the tile so the tweens bring them into view.
 */
using System.Collections.Generic;
using DG.Tweening;
using Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace HallUI
{
	public class Display180Room : RoomItem
	{
		RectTransform Left;
		RectTransform Right;
		GameObject Blue;
		RectTransform Ahead;
		GameObject EnterButtonObj;
		Image LeftImg;
		Image RightImg;
		private RectTransform bg;
		List<Image> MiddleImg = new List<Image>();
		List<Image> BlurImg = new List<Image>();
		private void Awake()
		{
			Ahead = transform.FindChild("Ahead").GetComponent<RectTransform>();
			LeftImg = transform.FindChild("Left").GetComponent<Image>();
			Left = LeftImg.rectTransform;
			RightImg = transform.FindChild("Right").GetComponent<Image>();
			Right = RightImg.rectTransform;
			Blue = transform.FindChild("Blue").gameObject;

			EnterButtonObj = transform.FindChild("EnterRoom").gameObject;
			// Only direct children that carry an Image are collected, and ResetImage gives all of
			// them the Middle sprite.
			foreach (Transform go in Ahead)
			{
				Image item = go.GetComponent<Image>();
				if (item != null)
				{
					MiddleImg.Add(item);
				}
			}
			// Direct Image children of Blue form the blur layer that showBlurImage reveals.
			foreach (Transform go in Blue.transform)
			{
				Image img = go.GetComponent<Image>();
				if (img != null)
				{
					BlurImg.Add(img);
				}
			}
			// All four inherited enter-button fields are looked up under EnterRoom/Middle/Enter,
			// so both variants need that child path.
			EnterButton = EnterButtonObj.transform.FindChild("Middle/Enter").GetComponent<Image>();
			onSelect = EnterButton.transform.FindChild("EnterHu").gameObject;
			EnterLimit = EnterButton.transform.FindChild("LimitGold").GetComponent<Text>();
			RoomName = EnterButton.transform.FindChild("RoomName").GetComponent<Text>();

		}
		protected override void Start()
		{
			// The base Start runs first, then the root rect is reset and the parts are moved to
			// their pre-animation places.
			base.Start();
			bg = transform as RectTransform;
			UGUITools.ResetRectTransform(bg);
			ReSetStartPostionBeforeAnimation();
		}
		protected override void ResetImage()
		{
			// Sprite names join the room's NameID with a part suffix. For example, NameID 12 loads
			// 12_Middle, 12_Left, 12_Right and 12_Blur from the bundle that GetRoomBundle(12)
			// names.
			int nameid = (int)info.NameID;
			string bundleName = AssetBundleStr.GetRoomBundle(nameid);
			var Middle = ResourceCacheManager.Instance.GetSprite(nameid+"_Middle", bundleName);
			var left = ResourceCacheManager.Instance.GetSprite(nameid+"_Left", bundleName);
			var right = ResourceCacheManager.Instance.GetSprite(nameid+"_Right", bundleName);
			var blur = ResourceCacheManager.Instance.GetSprite(nameid+"_Blur", bundleName);
			for (int i = 0; i < MiddleImg.Count; i++)
			{
				MiddleImg[i].sprite = Middle;
			}
			for (int i = 0; i < BlurImg.Count; i++)
			{
				BlurImg[i].sprite = blur;
			}
			LeftImg.sprite = left;
			RightImg.sprite = right;
		}

		protected override void ShowEnterButtonAnimation()
		{
			// Moves the button up from its reset y of -500 to 0 over 1 s with a bounce.
			Tweener EnterMove = EnterButtonObj.transform.DOLocalMoveY(0, 1f);
			EnterMove.SetEase(Ease.OutBounce);
		}

		protected override void ShowAheadAnimation()
		{
			// A relative move up by one Ahead height; from the reset top inset of 1.5 heights it
			// ends inset by half a height. Because the move is relative, playing it again without
			// a reset moves Ahead further up.
			Ahead.DOBlendableLocalMoveBy(new Vector3(0f, Ahead.sizeDelta.y, 0f), 1f).SetEase(Ease.OutBounce);
		}

		protected override void ShowBothSidesAnimation()
		{
			// Each side moves inward by its own width, cancelling the negative inset set in
			// ReSetStartPostionBeforeAnimation so both end flush with their parent edges.
			Tweener tweenRight = Right.DOBlendableLocalMoveBy(new Vector3(-Right.sizeDelta.x, 0, 0), 0.5f);
			Tweener tweenLeft = Left.DOBlendableLocalMoveBy(new Vector3(Left.sizeDelta.x, 0, 0), 0.5f);
		}

		public override void ReSetStartPostionBeforeAnimation()
		{
			EnterButtonObj.transform.localPosition = new Vector3(0, -500, 0);
			// The width is forced to 1440, then the top inset of 1.5 heights puts Ahead's top edge
			// that far below the parent's top, which is where ShowAheadAnimation starts.
			Ahead.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1440f);
			Ahead.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, Ahead.sizeDelta.y * 1.5f, Ahead.sizeDelta.y);
			//替换后可保留源尺寸
			Right.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right,-Right.sizeDelta.x, Right.sizeDelta.x);
			// Left mirrors Right: a negative inset of its own width puts it fully outside the left
			// edge while keeping its size.
			Left.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, -Left.sizeDelta.x,Left.sizeDelta.x);
		}

		protected override void showBlurImage()
		{
			// Hides the animated parts and shows only the blurred copy; ShowNormalImage reverses
			// exactly these four switches.
			Ahead.gameObject.SetActive(false);
			Left.gameObject.SetActive(false);
			Right.gameObject.SetActive(false);
			Blue.SetActive(true);

		}

		protected override void ShowNormalImage()
		{
			Ahead.gameObject.SetActive(true);
			Left.gameObject.SetActive(true);
			Right.gameObject.SetActive(true);
			Blue.SetActive(false);

		}
	}

	public class DisplayMultiPeopleRoom : RoomItem
	{
		/// <summary>
		/// Each side is a container GameObject whose lowercase child holds the Image, so moving
		/// Left or Right also moves its image.
		/// </summary>
		GameObject Left; GameObject Right; GameObject Blue; GameObject Ahead; GameObject EnterButtonObj;
		Image LeftImg; Image RightImg;
		List<Image> MiddleImg = new List<Image>();
		List<Image> BlurImg = new List<Image>();
		private void Awake()
		{
			Ahead = transform.FindChild("Ahead").gameObject;
			Left = transform.FindChild("Left").gameObject;
			LeftImg = Left.transform.FindChild("left").GetComponent<Image>();
			Right = transform.FindChild("Right").gameObject;
			RightImg = Right.transform.FindChild("right").GetComponent<Image>();
			Blue = transform.FindChild("Blue").gameObject;

			EnterButtonObj = transform.FindChild("EnterRoom").gameObject;
			foreach (Transform go in Ahead.transform)
			{
				Image item = go.GetComponent<Image>();
				if (item != null)
				{
					MiddleImg.Add(item);
				}
			}
			foreach (Transform go in Blue.transform)
			{
				Image img = go.GetComponent<Image>();
				if (img != null)
				{
					BlurImg.Add(img);
				}
			}
			EnterButton = EnterButtonObj.transform.FindChild("Middle/Enter").GetComponent<Image>();
			onSelect = EnterButton.transform.FindChild("EnterHu").gameObject;
			EnterLimit = EnterButton.transform.FindChild("LimitGold").GetComponent<Text>();
			RoomName = EnterButton.transform.FindChild("RoomName").GetComponent<Text>();
		}

		protected override void ResetImage()
		{
			for (int i = 0; i < MiddleImg.Count; i++)
			{
				// _Middle, _Blur, _Left and _Right are inherited sprite fields, and this override
				// assigns them as they are.
				MiddleImg[i].sprite = _Middle;
			}
			for (int i = 0; i < BlurImg.Count; i++)
			{
				BlurImg[i].sprite = _Blur;
			}
			LeftImg.sprite = _Left;
			RightImg.sprite = _Right;
		}

		protected override void ShowEnterButtonAnimation()
		{
			Tweener EnterMove = EnterButtonObj.transform.DOLocalMoveY(0, 1f);
			EnterMove.SetEase(Ease.OutBounce);
		}


		protected override void ShowAheadAnimation()
		{
			// An absolute move: Ahead rises from y -600 to 0 over 1 s and ends in the same place
			// however often it plays.
			Tweener tweenAhead = Ahead.transform.DOLocalMoveY(0, 1f);
			tweenAhead.SetEase(Ease.OutBounce);
		}

		protected override void ShowBothSidesAnimation()
		{
			// The sides slide from x -500 and 500 to 0 over 0.5 s.
			Tweener tweenLeft = Left.transform.DOLocalMoveX(0, 0.5f);
			Tweener tweenRight = Right.transform.DOLocalMoveX(0, 0.5f);
		}

		public override void ReSetStartPostionBeforeAnimation()
		{
			EnterButtonObj.transform.localPosition = new Vector3(0, -500, 0);
			Ahead.transform.localPosition = new Vector3(0, -600, 0);
			Right.transform.localPosition = new Vector3(500, 0, 0);
			Left.transform.localPosition = new Vector3(-500, 0, 1);
		}

		protected override void showBlurImage()
		{
			Ahead.SetActive(false);
			Left.SetActive(false);
			Right.SetActive(false);
			Blue.SetActive(true);
		}

		protected override void ShowNormalImage()
		{
			Ahead.SetActive(true);
			Left.SetActive(true);
			Right.SetActive(true);
			Blue.SetActive(false);
		}

	}
}
