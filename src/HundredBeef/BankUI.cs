/*
 * In-game bank panel. ShowBankUI shows the locally known room and bank amounts at once and sends
 * an open-bank request. UpdateBankUI overwrites the two labels whenever it is called. ClickOk
 * sends a deposit or a withdrawal for the typed amount depending on isCheckIn, which
 * BankCheckOut_In keeps in step with the CheckOut toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using ShareData;
using Tools;

namespace HundredBeef
{
	/// <summary>
	/// 游戏银行：房间金币和银行金币，存入或取出输入的金额（CheckOut 勾上是取出）
	/// </summary>
	public class BankUI : SingletonMono<BankUI>
	{
		private Transform BankBG;
		private Text RoomMoneyText;
		private Text BankMoneyText;
		private InputField MoneyInput;
		private Toggle CheckOutToggle;
		/// <summary>
		/// True means deposit; it starts as true, matching the toggle being off.
		/// </summary>
		private bool isCheckIn = true;
		void Awake()
		{
			BankBG = transform.Find ("BG");
			RoomMoneyText = BankBG.Find ("RoomMoney").GetComponent<Text> ();
			BankMoneyText = BankBG.Find ("BankMoney").GetComponent<Text> ();
			MoneyInput = BankBG.Find ("MoneyInput").GetComponent<InputField> ();
			CheckOutToggle = BankBG.Find ("CheckOut").GetComponent<Toggle> ();
			BankBG.gameObject.SetActive (false);
		}

		/// <summary>
		/// 打开银行：先显示自己当前的金币，并通知服务器
		/// </summary>
		public void ShowBankUI()
		{
			IUserInfo userInfo = HNSingleton<PersonalData>.Instance.UserInfo;
			UpdateBankUI (userInfo.Money, userInfo.BankMoney);
			BankBG.gameObject.SetActive (true);

			MSG_GR_OpenBank st = new MSG_GR_OpenBank ();
			st.UserID = userInfo.UserID;
			GameLogicTable.Instance.OpenBank (st);
		}

		public void UpdateBankUI(long moneyInRoom, long moneyInBank)
		{
			RoomMoneyText.text = moneyInRoom.ToString ();
			BankMoneyText.text = moneyInBank.ToString ();
		}

		public void ClickOk()
		{
			long money;
			// Rejects text that is not a whole number and any value at or below zero, e.g. "",
			// "0", "-5" or "1.5".
			if (!long.TryParse (MoneyInput.text, out money) || money <= 0) {
				SingletonMono<NoteUI>.GetInstance.Note ("请输入正确的金额！");
				return;
			}
			int userID = HNSingleton<PersonalData>.Instance.UserInfo.UserID;
			if (isCheckIn) {
				MSG_GR_CheckIn st = new MSG_GR_CheckIn ();
				st.i64Count = money;
				st.UserID = userID;
				GameLogicTable.Instance.CheckIn (st);
			} else {
				MSG_GR_CheckOut st = new MSG_GR_CheckOut ();
				st.i64Count = money;
				st.UserID = userID;
				GameLogicTable.Instance.CheckOut (st);
			}
			// The input is cleared only after a request is sent, so rejected text stays in the
			// field.
			MoneyInput.text = string.Empty;
		}

		public void HideBankUI()
		{
			BankBG.gameObject.SetActive (false);
		}

		/// <summary>
		/// 存入、取出切换
		/// </summary>
		public void BankCheckOut_In()
		{
			isCheckIn = !CheckOutToggle.isOn;
		}

		/// <summary>
		/// 快捷金额加到输入的金额上
		/// </summary>
		public void AddInputMoney(long money)
		{
			long input;
			// A failed parse leaves input at 0, so "abc" plus 100 gives "100", while "50" plus 100
			// gives "150".
			long.TryParse (MoneyInput.text, out input);
			MoneyInput.text = (input + money).ToString ();
		}
	}
}
