/*
 * Runs a per-seat turn countdown. StartCountDown activates the object, records the seat and starts
 * DisPlayCount, which ticks once a second. Each tick draws the remaining count as digit sprites
 * and a fill image and announces the 15, 7 and 3 second marks through HNGame.SendRelation. When
 * the count runs out, or StopCountDown is called, Hide sends E_PlayingCountDownTimeOver with the
 * seat and deactivates the object. Awake must have cached the images before the first tick.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Tools;

namespace LanbeLia
{
	public class HNPlayingCountDown : HNView
	{
		/// <summary>
		/// 倒计时时间
		/// </summary>
		int countTime;

		/// <summary>
		/// 显示时间Text
		/// </summary>
		Text textCountTime;

		/// <summary>
		/// 座位号
		/// </summary>
		int seatIndex;

		public int SeatIndex
		{
			get { return seatIndex; }
			set { seatIndex = value; }
		}
		public int CountTime
		{
			get { return countTime; }
			set { countTime = value; }
		}

		Image imgFill;

		Image imgShi;

		Image imgGe;

		public HNPlayingCountDown()
		{
		}

		public override string Name
		{
			get
			{
				return null;
			}
		}


		public override void RegisterEvents()
		{
		}

		public override void Execute(string eventName, object data)
		{
		}

		private void Awake()
		{
			Transform temp = null;
			temp = this.transform.Find("CountDownText");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.textCountTime = temp.GetComponent<Text>();
			if (this.textCountTime == null)
			{
				Debug.LogError("No Such Component");
			}

			temp = this.transform.Find("CountDownBG/Image");

			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}
			this.imgFill = temp.GetComponent<Image>();
			if (this.imgFill == null)
			{
				Debug.LogError("No Such Component");
			}

			temp = this.transform.Find("CountDownText/ImgShi");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}

			this.imgShi = temp.GetComponent<Image>();
			if (this.imgShi == null)
			{
				Debug.LogError("No Such Component");
			}

			temp = this.transform.Find("CountDownText/ImgGe");
			if (temp == null)
			{
				Debug.LogError("No Such Object");
			}

			this.imgGe = temp.GetComponent<Image>();
			if (this.imgGe == null)
			{
				Debug.LogError("No Such Component");
			}
		}

		private void Show()
		{
			this.gameObject.SetActive(true);
		}

		private void Hide()
		{
			this.SendEvent("E_PlayingCountDownTimeOver", SeatIndex);
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// 启动计时器
		/// </summary>
		/// <param name="countTime">Count time.</param>
		public void StartCountDown(int countTime, int seIndex)
		{
			// Show must come first, because Unity will not start a coroutine on an inactive
			// GameObject. SeatIndex is set before the coroutine reads it.
			Show();
			SeatIndex = seIndex;
			this.StartCoroutine("DisPlayCount", countTime);
		}

		/// <summary>
		/// 停止计时器
		/// </summary>
		public void StopCountDown()
		{
			// Sends the same time-over event as a natural finish. Deactivating the object also
			// halts a running DisPlayCount.
			Hide();
		}

		IEnumerator DisPlayCount(int time_count)
		{
			// The seat is captured once when the coroutine starts, so a later change to SeatIndex
			// does not alter these messages.
			TimeDownStruct node= new TimeDownStruct();
			node.seat = SeatIndex;
			int count = time_count;
			while (count > 0)
			{
				ShowCountNumber(count);
				// A mark is sent only if the count passes through it. Starting at 10, only the 7
				// and 3 messages are sent.
				if (count ==15)
				{
					node.time = 15;
					HNSingletonMono<HNGame>.GetInstance.SendRelation("R_PlayingTurnTimeDown_CharaterView", node);
				}else if (count == 7)
				{
					node.time = 7;
					HNSingletonMono<HNGame>.GetInstance.SendRelation("R_PlayingTurnTimeDown_CharaterView", node);
				}else if (count==3)
				{
					node.time = 3;
					HNSingletonMono<HNGame>.GetInstance.SendRelation("R_PlayingTurnTimeDown_CharaterView", node);
				}
				// The 1.0f forces float division. With time_count 20 and count 15 the fill is
				// 0.75, and the last tick shows 0.05. A time_count of 0 or less skips the loop and
				// hides at once.
				imgFill.fillAmount = count / (time_count * 1.0f);
				count--;
				yield return new WaitForSeconds(1.0f);
				// After the tick that shows 1 and its wait, count is 0. The countdown therefore
				// lasts about time_count seconds before Hide.
				if (count <= 0)
				{
					break;
				}
			}
			Hide();
		}

		private void ShowCountNumber(int count)
		{
			// Digits are sprites named by their value, for example "1" and "5" for 15. The tens
			// digit is hidden below 10, so 7 shows only the ones digit.
			int temp = count / 10;
			if (temp > 0)
			{
				this.imgShi.gameObject.SetActive(true);
				Sprite spriteShi = Tools.HNSingleton<ResourceCacheManager>.Instance.GetSprite(temp + string.Empty, 0);
				imgShi.sprite = spriteShi;
			}
			else
			{
				this.imgShi.gameObject.SetActive(false);
			}


			int temp1 = count % 10;

			Sprite spriteGe = Tools.HNSingleton<ResourceCacheManager>.Instance.GetSprite(temp1 + string.Empty, 0);
			imgGe.sprite = spriteGe;
			this.imgGe.gameObject.SetActive(true);
		}
	}
}
