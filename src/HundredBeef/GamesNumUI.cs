/*
 * Shows two counters, gameCount and gameBeen, as plain numbers in the GameCount and GameBeen
 * labels found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 游戏圈数和局数
	/// </summary>
	public class GamesNumUI : SingletonMono<GamesNumUI>
	{
		private Text GameBeenText;
		private Text GameCountText;
		void Awake()
		{
			GameBeenText = transform.Find ("GameBeen").GetComponent<Text> ();
			GameCountText = transform.Find ("GameCount").GetComponent<Text> ();
		}

		/// <summary>
		/// Arguments come count first, been second; swapping them swaps which label shows which
		/// number.
		/// </summary>
		public void SetGamesNumUI(int gameCount, int gameBeen)
		{
			GameBeenText.text = gameBeen.ToString ();
			GameCountText.text = gameCount.ToString ();
		}
	}
}
