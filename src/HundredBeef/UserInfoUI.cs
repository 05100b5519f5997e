/*
 * Two labels showing the player's nickname and money.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 自己的信息：昵称和金币
	/// </summary>
	public class UserInfoUI : SingletonMono<UserInfoUI>
	{
		private Text UserNameText;
		private Text UserMoneyText;
		void Awake()
		{
			UserNameText = transform.Find ("UserName").GetComponent<Text> ();
			UserMoneyText = transform.Find ("UserMoney").GetComponent<Text> ();
		}

		public void SetUserInfoUI(string name, long money)
		{
			UserNameText.text = name;
			// Money goes through the one-argument overload, so both paths format it the same way.
			SetUserInfoUI (money);
		}

		public void SetUserInfoUI(long money)
		{
			UserMoneyText.text = money.ToString ();
		}
	}
}
