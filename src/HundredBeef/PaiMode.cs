/*
 * Lays out the five hands from a KAI_PAI. SendPai starts a coroutine that goes hand by hand: it
 * loads a card object for each card into that hand's area, labels it with PaiName, and records it
 * in paiList for DeletPaiList to destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HundredBeef
{
	/// <summary>
	/// 桌上的五手牌：第0手是庄家，1到4是四个下注区域。
	/// 牌值：高4位花色（0方块 1梅花 2红桃 3黑桃），低4位点数（1到13）
	/// </summary>
	public class PaiMode : SingletonMono<PaiMode>
	{
		private static readonly string[] huaSe = { "方块", "梅花", "红桃", "黑桃" };
		private static readonly string[] dianShu = { "", "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };

		private Transform[] paiAreas = new Transform[5];
		private List<GameObject> paiList = new List<GameObject>();
		void Awake()
		{
			for (int i = 0; i < 5; i++) {
				paiAreas [i] = transform.Find ("Pai" + i);
			}
		}

		/// <summary>
		/// 从 first 那一手开始，每隔0.5秒亮出一手牌和它的牌型；五手都亮出后显示各区域的倍数
		/// </summary>
		public void SendPai(KAI_PAI kaiPai, int first)
		{
			StartCoroutine (SendCards (kaiPai, first));
		}

		IEnumerator SendCards(KAI_PAI kaiPai, int first)
		{
			for (int i = 0; i < 5; i++) {
				// Wraps round from first, e.g. first 3 deals hands 3, 4, 0, 1, 2.
				int hand = (first + i) % 5;
				for (int j = 0; j < kaiPai.iCardCount [hand]; j++) {
					GameObject pai = Singleton<ResoucesLoader>.GetInstance.Load ("Pai", paiAreas [hand]);
					// There are five card slots per hand: hand h, card j is pai[h * 5 + j].
					pai.transform.Find ("Value").GetComponent<Text> ().text = PaiName (kaiPai.pai [hand * 5 + j]);
					paiList.Add (pai);
				}
				SingletonMono<NiuNumberUI>.GetInstance.ShowNiuNumberUI (hand, kaiPai.paiShape [hand]);
				yield return new WaitForSeconds (0.5f);
			}
			SingletonMono<BeiShuMode>.GetInstance.ShowBeiShuEff (kaiPai.iComputePoint);
		}

		public static string PaiName(byte pai)
		{
			// E.g. 0x3D: the high nibble 3 gives 黑桃 and the low nibble 13 gives K, so the result
			// is "黑桃K".
			return huaSe [pai >> 4] + dianShu [pai & 0x0F];
		}

		public void DeletPaiList()
		{
			// Stopping the deal first keeps a running coroutine from adding cards after the list
			// is cleared.
			StopAllCoroutines ();
			for (int i = 0; i < paiList.Count; i++) {
				Destroy (paiList [i]);
			}
			paiList.Clear ();
		}
	}
}
