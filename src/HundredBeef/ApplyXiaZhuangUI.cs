/*
 * Apply and quit banker buttons. Awake wires the two child buttons, and ShowApplyBtn keeps exactly
 * one of them visible. Both clicks end in SendShangZhuang, which passes a SHANG_ZHUANG carrying
 * this player's seat to GameLogicTable.
 */
using UnityEngine;
using UnityEngine.UI;
using ShareData;
using Tools;

namespace HundredBeef
{
	/// <summary>
	/// 申请上庄、下庄
	/// </summary>
	public class ApplyXiaZhuangUI : SingletonMono<ApplyXiaZhuangUI>
	{
		private Transform ShangZhuangBtn;
		private Transform XiaZhuangBtn;
		void Awake()
		{
			ShangZhuangBtn = transform.Find ("ShangZhuangBtn");
			XiaZhuangBtn = transform.Find ("XiaZhuangBtn");
			ShangZhuangBtn.GetComponent<Button> ().onClick.AddListener (ShangZhuangClicked);
			XiaZhuangBtn.GetComponent<Button> ().onClick.AddListener (XiaZhuangClicked);
		}

		/// <summary>
		/// 可以申请时显示上庄按钮，否则显示下庄按钮
		/// </summary>
		public void ShowApplyBtn(bool canApply)
		{
			ShangZhuangBtn.gameObject.SetActive (canApply);
			XiaZhuangBtn.gameObject.SetActive (!canApply);
		}

		void ShangZhuangClicked()
		{
			// 金币不够上庄限额时不发申请
			if (HNSingleton<PersonalData>.Instance.UserInfo.Money < Singleton<GameConfig>.GetInstance.i64ShangZhuangLimit) {
				// The config string is formatted with the limit as its first argument.
				SingletonMono<NoteUI>.GetInstance.Note (string.Format (Singleton<GameConfig>.GetInstance.shangZhuangMoneyLos, Singleton<GameConfig>.GetInstance.i64ShangZhuangLimit));
				return;
			}
			// A value of 1 asks to become banker; XiaZhuangClicked sends 0 to leave.
			SendShangZhuang (1);
		}

		void XiaZhuangClicked()
		{
			// 庄家要等这一局结束才下庄
			if (Singleton<GameConfig>.GetInstance.iNowZhuang == HNSingleton<PersonalData>.Instance.UserInfo.LogicSeat) {
				SingletonMono<NoteUI>.GetInstance.Note (Singleton<GameConfig>.GetInstance.nextXiaZuang);
			}
			// The quit request is sent in both cases; only the notice differs.
			SendShangZhuang (0);
		}

		void SendShangZhuang(byte shang)
		{
			SHANG_ZHUANG st = new SHANG_ZHUANG ();
			st.station = HNSingleton<PersonalData>.Instance.UserInfo.LogicSeat;
			st.shang = shang;
			GameLogicTable.Instance.ApplyToRanker (st);
		}
	}
}
