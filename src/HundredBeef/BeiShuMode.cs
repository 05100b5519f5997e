/*
 * Shows and clears the four area multiples in children BeiShu0 to BeiShu3.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 开牌后四个区域的输赢倍数
	/// </summary>
	public class BeiShuMode : SingletonMono<BeiShuMode>
	{
		private Text[] beiShuTexts = new Text[4];
		void Awake()
		{
			for (int i = 0; i < 4; i++) {
				beiShuTexts [i] = transform.Find ("BeiShu" + i).GetComponent<Text> ();
			}
		}

		/// <summary>
		/// 正数是区域赢的倍数，负数是输的倍数
		/// </summary>
		public void ShowBeiShuEff(int[] computePoint)
		{
			for (int i = 0; i < 4; i++) {
				// For example, 3 gives 赢x3 and -2 gives 输x2; zero takes the loss label, 输x0. The
				// array needs at least four entries.
				beiShuTexts [i].text = (computePoint [i] > 0 ? "赢x" : "输x") + Mathf.Abs (computePoint [i]);
			}
		}

		public void StopBeiShuEff()
		{
			for (int i = 0; i < 4; i++) {
				beiShuTexts [i].text = string.Empty;
			}
		}
	}
}
