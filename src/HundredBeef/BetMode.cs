/*
 * Places chip objects under four area children and keeps them in one list, so DeletCoinList can
 * destroy them all together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HundredBeef
{
	/// <summary>
	/// 桌上四个区域的筹码
	/// </summary>
	public class BetMode : SingletonMono<BetMode>
	{
		private Transform[] coinAreas = new Transform[4];
		private List<GameObject> coinList = new List<GameObject>();
		void Awake()
		{
			for (int i = 0; i < 4; i++) {
				coinAreas [i] = transform.Find ("Area" + i);
			}
		}

		/// <summary>
		/// 每种筹码一个预设：Coin0 到 Coin5
		/// </summary>
		public void AddCoin(int area, int chouMaType)
		{
			// chouMaType picks the prefab name, e.g. 2 loads Coin2; area must be 0 to 3.
			coinList.Add (Singleton<ResoucesLoader>.GetInstance.Load ("Coin" + chouMaType, coinAreas [area]));
		}

		public void DeletCoinList()
		{
			for (int i = 0; i < coinList.Count; i++) {
				Destroy (coinList [i]);
			}
			coinList.Clear ();
		}
	}
}
