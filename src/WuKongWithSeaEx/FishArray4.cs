/*
 * Builds a formation of 64 fish that swim along eight three-point paths, each passing through a
 * child of point0. When IsViewTran is true, Draw turns the formation 180 degrees. It then stores
 * the message and calls AddFish eight times per path, and each call reads the next fish id and
 * kind at the shared fishIndex cursor. AddFish spawns the fish under point0's parent, picks start,
 * middle and end positions from child transforms named by the path number, and hands them with a
 * delay to Swim. Finish clears the managed fish and destroys the object two seconds later.
 */
namespace WuKongWithSeaEx
{
	using System;
	using System.Collections;
	using UnityEngine;

	public class FishArray4 : FishArrayBase
	{
		public Transform point0;
		public Transform point1;
		public Transform point2;
		public Transform point3;
		public Transform point4;
		private int fishIndex;
		private CMD_S_SwitchScene sceneData;

		public FishArray4()
		{
		}

		public static FishArray4 GetInstance()
		{
			FishArray4 component = ResourcesLoader.instance.Load("FishArray4", FishGameScene.instance.fishList, true).GetComponent<FishArray4>();
			return component;
		}

		private void Start()
		{
		}

		private void AddFish(int line, float delay, int fishType = 0, float spweed = 15)
		{
			int item = this.sceneData.fish_id[this.fishIndex];
			int num2 = this.sceneData.fish_kind[this.fishIndex];
			this.fishIndex++;
			// Local rotation, position and scale are reset so the fish starts at the parent's
			// origin before Swim moves it.
			Fish instance = Fish.GetInstance(item, num2, Vector3.zero, 0, this.point0.parent);
			instance.transform.localEulerAngles = Vector3.zero;
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localScale = Vector3.one;
			if (num2 == 0x18)
			{
				instance.transform.FindChild("obj").GetComponent<SpriteRenderer>().color = Color.red;
			}
			Vector3 a = Vector3.zero;
			Vector3 b = Vector3.zero;
			Vector3 c = Vector3.zero;
			switch (line)
			{
				case 1:
					a = this.point1.FindChild("1").position;
					b = this.point0.FindChild("1").position;
					c = this.point3.FindChild("1").position;
					break;

				case -1:
					a = this.point3.FindChild("1").position;
					b = this.point0.FindChild("1").position;
					c = this.point1.FindChild("1").position;
					break;

				case 2:
					a = this.point1.FindChild("2").position;
					b = this.point0.FindChild("2").position;
					c = this.point3.FindChild("2").position;
					break;

				case -2:
					a = this.point3.FindChild("2").position;
					b = this.point0.FindChild("2").position;
					c = this.point1.FindChild("2").position;
					break;

				case 3:
					a = this.point2.FindChild("3").position;
					b = this.point0.FindChild("3").position;
					c = this.point4.FindChild("3").position;
					break;

				case -3:
					a = this.point4.FindChild("3").position;
					b = this.point0.FindChild("3").position;
					c = this.point2.FindChild("3").position;
					break;

				case 4:
					a = this.point2.FindChild("4").position;
					b = this.point0.FindChild("4").position;
					c = this.point4.FindChild("4").position;
					break;

				case -4:
					a = this.point4.FindChild("4").position;
					b = this.point0.FindChild("4").position;
					c = this.point2.FindChild("4").position;
					break;
			}
			instance.Swim(a, b, c, delay, spweed);
			FishManager.instance.AddFish(instance);
		}

		public override void Draw(CMD_S_SwitchScene data)
		{
			if (GameLogicTable.Instance.IsViewTran())
			{
				base.transform.Rotate(0f, 0f, 180f);
			}
			else
			{
				base.transform.Rotate(0f, 0f, 0f);
			}
			this.sceneData = data;
			for (int i = 0; i < 8; i++)
			{
				// Delays step by 3 times a factor: here 3, 9, 15 and so on up to 45 (a step of 6).
				// The 1.2 groups step by 3.6 from 3, and the 1.25 groups step by 3.75 from 2.
				this.AddFish(3, ((float) (i * 3)) * 2f + 3f, 0, 15f);
			}
			for (int j = 8; j < 0x10; j++)
			{
				this.AddFish(4, ((float) ((j - 8) * 3)) * 2f + 3f, 0, 15f);
			}
			for (int k = 0x10; k < 0x18; k++)
			{
				this.AddFish(-2, ((float) ((k - 0x10) * 3)) * 1.2f + 3f, 0, 15f);
			}
			for (int m = 0x18; m < 0x20; m++)
			{
				this.AddFish(-1, ((float) ((m - 0x18) * 3)) * 1.2f + 3f, 0, 15f);
			}
			for (int n = 0x20; n < 40; n++)
			{
				this.AddFish(-4, ((float) ((n - 0x20) * 3)) * 1.25f + 2f, 15, 15f);
			}
			for (int num6 = 40; num6 < 0x30; num6++)
			{
				this.AddFish(-3, ((float) ((num6 - 40) * 3)) * 1.25f + 2f, 15, 15f);
			}
			for (int num7 = 0x30; num7 < 0x38; num7++)
			{
				this.AddFish(1, ((float) ((num7 - 0x30) * 3)) * 1.2f + 3f, 0, 15f);
			}
			for (int num8 = 0x38; num8 < 0x40; num8++)
			{
				this.AddFish(2, ((float) ((num8 - 0x38) * 3)) * 1.2f + 3f, 0, 15f);
			}
		}

		private IEnumerator DestoryFishArray()
		{
			yield return new WaitForSeconds(2f);
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public override void Finish()
		{
			FishManager.instance.ClearFish();
			base.StartCoroutine("DestoryFishArray");
		}

		public override void BeginMove()
		{
		}

		public override void StopMove()
		{
		}
	}
}
