/*
 * Five text labels, one per hand, showing each hand's shape name; PaiMode fills them while
 * dealing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 五手牌的牌型
	/// </summary>
	public class NiuNumberUI : SingletonMono<NiuNumberUI>
	{
		/// <summary>
		/// 按 PaiShape 的顺序，从 EBCT_TYPE_NO_POINT 开始
		/// </summary>
		private static readonly string[] niuNames = { "没牛", "牛一", "牛二", "牛三", "牛四", "牛五", "牛六", "牛七", "牛八", "牛九", "牛牛", "银牛", "炸弹" };

		private Text[] niuTexts = new Text[5];
		void Awake()
		{
			for (int i = 0; i < 5; i++) {
				niuTexts [i] = transform.Find ("Niu" + i).GetComponent<Text> ();
			}
		}

		public void ShowNiuNumberUI(int hand, int paiShape)
		{
			// Shape values are offset from EBCT_TYPE_NO_POINT, so that value gives 没牛 and each
			// next value gives the next name, up to 12 above it.
			niuTexts [hand].text = niuNames [paiShape - (int)PaiShape.EBCT_TYPE_NO_POINT];
		}

		public void HideNiuNumberUI()
		{
			for (int i = 0; i < 5; i++) {
				niuTexts [i].text = string.Empty;
			}
		}
	}
}
