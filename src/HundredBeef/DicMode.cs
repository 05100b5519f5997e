/*
 * Plays the dice for a given number. PlayDic hides the old number, shows the dice, and after one
 * second calls DicAnimotor.AnimotorJieSu. ShowPNumber writes the stored number to the text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 摇骰子：骰子摇完（动画结束时由 DicAnimotor 通知）显示点数
	/// </summary>
	public class DicMode : SingletonMono<DicMode>
	{
		private Transform Dic;
		private Text PNumberText;
		private int dicNumber;
		void Awake()
		{
			Dic = transform.Find ("Dic");
			Dic.GetComponent<DicAnimotor> ();
			PNumberText = transform.Find ("PNumber").GetComponent<Text> ();
			Dic.gameObject.SetActive (false);
		}

		public void PlayDic(int number)
		{
			dicNumber = number;
			PNumberText.text = string.Empty;
			Dic.gameObject.SetActive (true);
			StartCoroutine (WaitDicEnd ());
		}

		/// <summary>
		/// 摇骰动画长1秒，播完时通知 DicAnimotor
		/// </summary>
		IEnumerator WaitDicEnd()
		{
			yield return new WaitForSeconds (1f);
			Dic.GetComponent<DicAnimotor> ().AnimotorJieSu ();
		}

		public void ShowPNumber()
		{
			PNumberText.text = dicNumber.ToString ();
		}

		/// <summary>
		/// 开牌时收起骰子，点数留着
		/// </summary>
		public void StopDic()
		{
			// Stopping coroutines keeps a pending one-second callback from firing after the dice
			// are hidden; the number is still shown.
			StopAllCoroutines ();
			Dic.gameObject.SetActive (false);
			ShowPNumber ();
		}
	}
}
