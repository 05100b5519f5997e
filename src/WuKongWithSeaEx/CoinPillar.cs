/*
 * Spawns a coin-amount pillar under a platform's money label, slides it out over 0.5 seconds, then
 * shifts it left once a second and destroys it after 4 seconds. GameConfig.pillarNumber counts
 * live pillars: it rises on spawn and falls on destroy, never below zero.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace WuKongWithSeaEx
{
	public class CoinPillar : MonoBehaviour
	{
		public Text CoinText;

		public CoinPillar ()
		{
		}
		static public CoinPillar GetInstance (int id, ShootPlatform plat, int y, long coin, int seat)
		{
			// Unity's integer Random.Range excludes its upper bound, so this picks variant 1 or 2.
			GameObject obj = ResourcesLoader.instance.Load ("CoinPillar_" + Random.Range (1, 3), plat.moneyLabel.transform, true);
			obj.SetActive (true);
			obj.name = "CoinPillar_" + id;

			int kind = seat;

			// Seats in the lower half are placed at the top and rotated 180 degrees, so y is
			// negated to move downward. For example, y = 50 moves it from 228 to 178.
			if (kind < Tools.HNSingleton<GameConfig>.Instance.iMaxPlayers / 2) {
				obj.transform.localPosition = new Vector3 (45, 228, 0);
				obj.transform.localEulerAngles = new Vector3 (0, 0, 180);
				y = -y;
			} else {
				obj.transform.localPosition = new Vector3 (45, -223, 0);
				obj.transform.localEulerAngles = new Vector3 (0, 0, 0);
			}


			CoinPillar p = obj.GetComponent<CoinPillar> ();

			p.CoinText.text = coin.ToString ();

			Tweener mover = obj.transform.DOLocalMoveY (obj.transform.localPosition.y + y, 0.5f).OnComplete (p.Fishish);

			Tools.HNSingleton<GameConfig>.Instance.pillarNumber++;
			return p;
		}

		void Fishish ()
		{
			Invoke ("DestroyGameObject", 4);
			InvokeRepeating ("ItemMove", 0.8f, 1);
		}

		void DestroyGameObject ()
		{
			Destroy (gameObject);
			if (Tools.HNSingleton<GameConfig>.Instance.pillarNumber > 0) {
				Tools.HNSingleton<GameConfig>.Instance.pillarNumber--;
			}

		}

		void ItemMove ()
		{
			// Starting at x = 45, the calls at 0.8, 1.8, 2.8 and 3.8 seconds give 19, -7, -33 and
			// -59, and then the pillar stops moving.
			if (transform.localPosition.x > -52) {
				gameObject.transform.DOLocalMoveX (transform.localPosition.x - 26, 0.2f);
			}
		}

	}
}
