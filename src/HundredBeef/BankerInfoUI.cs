/*
 * Shows the current banker's name, achievement, money and round count in four Text labels found by
 * child name under this object. Awake caches the labels and the two SetBackerInfoUI overloads
 * write to them. The one-argument overload changes only the achievement label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	public class BankerInfoUI : SingletonMono<BankerInfoUI>
	{
		private Text BankerNameText ;
		private Text AchieveText;
		private Text MoneyText;
		private Text JuText;
		void Awake()
		{
			// Child names must match the hierarchy: BankerName, Achievement, Money and JuNumber; a
			// missing one is logged as an error.
			Transform tf = transform.Find ("BankerName");
			if (tf == null) {
				Debug.LogError ("No Such Object");
			}
			BankerNameText = tf.GetComponent<Text> ();
			if (BankerNameText == null) {
				Debug.LogError ("No Such Component");
			}

			tf = transform.Find ("Achievement");
			if (tf == null) {
				Debug.LogError ("No Such Object");
			}
			AchieveText = tf.GetComponent<Text> ();
			if (AchieveText == null) {
				Debug.LogError ("No Such Component");
			}

			tf = transform.Find ("Money");
			if (tf == null) {
				Debug.LogError ("No Such Object");
			}
			MoneyText = tf.GetComponent<Text> ();
			if (MoneyText == null) {
				Debug.LogError ("No Such Component");
			}

			tf = transform.Find ("JuNumber");
			if (tf == null) {
				Debug.LogError ("No Such Object");
			}
			JuText = tf.GetComponent<Text> ();
			if (JuText == null) {
				Debug.LogError ("No Such Component");
			}

		}
		/// <summary>
		/// 初始化上庄人
		/// </summary>
		public void SetBackerInfoUI(string name="", string achieve="", string money="", int juN=0)
		{
			// Each label is written only if its cached reference is set, so one missing label does
			// not stop the others from updating.
			if(BankerNameText != null)
			{
				BankerNameText.text = name;
			}
			if(AchieveText != null)
			{
				AchieveText.text = achieve;
			}
			if(MoneyText != null)
			{
				MoneyText.text = money;
			}
			if(JuText != null)
			{
				// A count of 0, the default, clears the label, so a call with no arguments blanks
				// every field; a count of 3 shows "3".
				if (juN == 0) {
					JuText.text = string.Empty;
				} else {
					JuText.text = juN.ToString ();
				}
			}
		}

		public void SetBackerInfoUI(string achieve)
		{
			if(AchieveText != null)
			{
				AchieveText.text =achieve;
			}
		}
	}
}
