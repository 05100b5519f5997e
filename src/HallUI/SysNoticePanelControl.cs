/*
 * Drives the system notice window. On first enable it builds one list entry for each notice in
 * HallUIControl.Instance.realSysNotice.notices. ShowItem swaps the scroll view from the list to
 * one notice's text by id, and the return button swaps it back. Opening scales the window in and
 * sets HallUIControl's prop-window flag. Closing scales the window out before deactivating it, and
 * disabling clears the flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Tools;
namespace HallUI
{
	public class SysNoticePanelControl : MonoBehaviour
	{
		private GameObject NoticeItemObject;
		private Transform NoticePanel;
		private RectTransform ItemParent;
		private RectTransform NoticeContentPanel;

		/// <summary>
		/// Guards FindChild so the lookups and listener registration happen once; it stays false if
		/// noticePanel is missing.
		/// </summary>
		private bool _init;
		private ScrollRect scroll;
		private Text NoticeContentText;
		private Button ReturnButton;
		/// <summary>
		/// Set after the first CreatItems, so the list shows only the notices present when the
		/// window first opened.
		/// </summary>
		private bool Created;
		private Transform bg;

		private void Awake()
		{
			// Awake runs before OnEnable, so these lookups are in place before OnEnable touches
			// bg, ReturnButton and scroll.
			FindChild();
			NoticeItemObject = Resources.Load<GameObject>("UI/" + "NoticeItem");
		}
		private void OnEnable()
		{
			bg.DOScale(Vector3.one, 0.5f);
			// Each opening starts on the list rather than on a notice left open last time.
			ReturntoNoticePanel();
			HallUIControl.Instance.OnPropWindow = true;
			if (!Created)
			{
				CreatItems();
				Created = true;
			}
		}
		public void OnDisable()
		{
			HallUIControl.Instance.OnPropWindow = false;
		}
		void Hide()
		{
			// Deactivation waits for the 0.5 s shrink to finish, and OnDisable then clears the
			// prop-window flag.
			bg.DOScale(Vector3.zero, 0.5f).OnComplete(HideObject);
		}

		private void HideObject()
		{
			gameObject.SetActive(false);
		}
		void FindChild()
		{
			if (_init)
			{
				return;
			}
			bg = transform.FindChild("bg");
			NoticePanel = transform.FindChild("bg/noticePanel");
			if (NoticePanel == null)
			{
				Debug.LogError("[SysNoticePanelControl][FindChild] no find transform child:" + "noticePanel");
				return;
			}
			ItemParent = NoticePanel.FindChild("Viewport/ItemParent").GetComponent<RectTransform>();
			NoticeContentPanel = NoticePanel.FindChild("NoticeContent").GetComponent<Image>().rectTransform;
			NoticeContentText = NoticeContentPanel.FindChild("content").GetComponent<Text>();
			ReturnButton = transform.FindChild("bg/ReturnButton").GetComponent<Button>();
			ReturnButton.onClick.AddListener(ReturntoNoticePanel);
			ReturnButton.gameObject.SetActive(false);

			Button closeButton = transform.FindChild("bg/CloseButton").GetComponent<Button>();
			closeButton.onClick.AddListener(Hide);
			scroll = NoticePanel.GetComponent<ScrollRect>();
			var activePanel = transform.FindChild("bg/ActivePanel");
			// Every direct child of ActivePanel gets the same click handler, which opens the home
			// web page.
			foreach (Transform child in activePanel)
			{
				var trigger = EventTriggerListener.Get(child.gameObject);
				trigger.onClick = OnClickActive;
			}
			_init = true;
		}

		private void OnClickActive(GameObject go)
		{
			HallUIControl.Instance.OpenHomeWeb();
		}
		/// <summary>
		/// 生成指定个数的公告
		/// </summary>
		public void CreatItems()
		{
			int itemHeight = 100;
			var notice = HallUIControl.Instance.realSysNotice.notices;
			for (int i = 0; i < notice.Count; i++)
			{
				var item = notice[i];
				GameObject go = GameObject.Instantiate(NoticeItemObject);
				go.transform.SetParent(ItemParent);
				go.transform.ResetTransform();
				// Entries are stacked 100 units apart from y 180 downward: index 0 sits at 180 and
				// index 3 at -120.
				var position = 180 - (itemHeight * i);
				go.transform.localPosition = new Vector3(0, position, 0);
				// Each entry gets a NoticeItem that holds a reference back to this panel and is
				// filled from its notice.
				NoticeItem noticeItem = go.AddComponent<NoticeItem>();
				noticeItem.control = this;
				noticeItem.SetContent(item);
			}
		}

		/// <summary>
		/// 返回到公告列表
		/// </summary>
		void ReturntoNoticePanel()
		{
			ReturnButton.gameObject.SetActive(false);
			NoticeContentPanel.gameObject.SetActive(false);
			ItemParent.gameObject.SetActive(true);
			// Switching scroll.content keeps the ScrollRect scrolling whichever panel is visible.
			scroll.content = ItemParent;
		}
		/// <summary>
		/// 显示公告文本
		/// </summary>
		/// <param name="msg"></param>
		void ShowNoticeContent(string msg)
		{
			NoticeContentText.text = msg;
		}
		/// <summary>
		/// 显示指定公告的内容
		/// </summary>
		/// <param name="NoticeId">新闻公告id</param>
		public void ShowItem(long NoticeId)
		{
			var noticeList = HallUIControl.Instance.realSysNotice.notices;
			// The first notice with a matching ID is shown; if none matches, the view stays as it
			// was.
			var item = noticeList.Find(i => i.ID == NoticeId);
			if (item == null)
			{
				Debug.LogError("no find SysNoticeItem  id:" + NoticeId);
				return;
			}
			string msg = item.Content;
			ShowNoticeContent(msg);
			ReturnButton.gameObject.SetActive(true);
			NoticeContentPanel.gameObject.SetActive(true);
			ItemParent.gameObject.SetActive(false);
			scroll.content = NoticeContentPanel;
		}
	}
}
