/*
 * Shows a score popup as a row of coin-digit images under the UI score list. Start removes the
 * popup one second after it begins.
 */
using UnityEngine;
using System.Collections;
using Common;
using UnityEngine.UI;

namespace WuKongWithSeaEx
{

	public class Score : MonoBehaviour
	{

		public Image num;
		public static Score GetInstance(Vector3 pos,long score)
		{
			GameObject _s = ResourcesLoader.instance.Load("Score", FishGameUI.instance.ScoreList);
			_s.SetActive(true);
			_s.transform.position = pos;
			_s.transform.localPosition = new Vector3(_s.transform.localPosition.x, _s.transform.localPosition.y, 0);
			Score s = _s.GetComponent<Score>();
			s.SetScore(score);
			return s;
		}

        IEnumerator Start()
        {
            yield return new WaitForSeconds(1f);
            Destroy(gameObject);
        }

		/// <summary>
		/// Splits the decimal text into single digits and clones the num template once per digit.
		/// For example, 305 yields images with coins[3], coins[0] and coins[5], in that order.
		/// </summary>
		void SetScore(long score){
			string str = score.ToString();
			for (int i = 0; i < str.Length; i++) {
				string s = str.Substring (i, 1);
				int cnt = int.Parse (s);
				GetCoin (cnt);
			}

		}

		void GetCoin(long score){
			
			GameObject tempPool = Instantiate (num.gameObject) as GameObject;
			tempPool.gameObject.SetActive (true);
			tempPool.transform.parent = num.transform.parent;
			tempPool.transform.localPosition = Vector3.zero;
			tempPool.transform.localScale = Vector3.one;
			tempPool.GetComponent<Image> ().overrideSprite = FishGameUI.instance.coins [score];

        }

	}

}
