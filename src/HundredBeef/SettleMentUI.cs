/*
 * Settlement panel holding three number labels under BG. Awake finds the labels and hides BG;
 * ShowSettleMentUI writes all three before showing the panel, and HideSettleMentUI only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 结算面板，显示和隐藏的是其中的BG
	/// </summary>
	public class SettleMentUI : SingletonMono<SettleMentUI>
	{
		private Transform SettleMentBG;
		private Text UserFenText;
		private Text SelfXiaZhuText;
		private Text ZhuangFenText;
		void Awake()
		{
			SettleMentBG = transform.Find ("BG");
			UserFenText = SettleMentBG.Find ("UserFen").GetComponent<Text> ();
			SelfXiaZhuText = SettleMentBG.Find ("SelfXiaZhu").GetComponent<Text> ();
			ZhuangFenText = SettleMentBG.Find ("ZhuangFen").GetComponent<Text> ();
			SettleMentBG.gameObject.SetActive (false);
		}

		public void ShowSettleMentUI(long userFen, long selfXiaZhu, long zhuangFen)
		{
			// Values print as plain integers with no separators, and a loss shows with its minus
			// sign.
			UserFenText.text = userFen.ToString ();
			SelfXiaZhuText.text = selfXiaZhu.ToString ();
			ZhuangFenText.text = zhuangFen.ToString ();
			SettleMentBG.gameObject.SetActive (true);
		}

		public void HideSettleMentUI()
		{
			SettleMentBG.gameObject.SetActive (false);
		}
	}
}
