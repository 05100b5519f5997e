/*
 * Shows the banker queue as one text block of names already joined by BankerListUIMgr.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 上庄列表
	/// </summary>
	public class BankerListUI : SingletonMono<BankerListUI>
	{
		private Text ListText;
		void Awake()
		{
			ListText = transform.Find ("List").GetComponent<Text> ();
		}

		public void SetBankerListUI(string names)
		{
			ListText.text = names;
		}
	}
}
