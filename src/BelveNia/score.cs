/*
 * Pops up a score as a row of digit images. GetInstance loads the "Score" prefab under the score
 * list at a position and clones the num template once per decimal digit, using FishGameUI's coins
 * sprite for that digit. The object destroys itself one second after Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// 得分界面
namespace BelveNia {
	public class Score : MonoBehaviour {
		public Image num;
		public static Score GetInstance(Vector3 pos,long score)
		{ 
			GameObject go = ResourcesLoader.instance.Load("Score",FishGameUI.instance.ScoreList,true);
			go.SetActive(true);
			go.transform.position = pos;
			go.transform.localPosition = new Vector3(go.transform.localPosition.x,go.transform.localPosition.y,0);
			Score data = go.GetComponent<Score>();
			data.SetScore(score);

			return data; 

		}

		private IEnumerator Start()
		{
			yield return new WaitForSeconds(1f);
			Destroy(gameObject);
		}

		private void SetScore(long score){

			// Example: 305 gives digits 3, 0 and 5, so three clones show coins[3], coins[0] and
			// coins[5]. A negative score would pass "-" to int.Parse, which throws.
			string str = score.ToString();
			for (int i = 0; i < str.Length; i++) {
				string subStr = str.Substring(i,1);
				int cut = int.Parse(subStr);
				GetCoin(cut);
			}

		}

		private void GetCoin(long score){

			GameObject chip = (GameObject)GameObject.Instantiate(num.gameObject);
			chip.gameObject.SetActive(true);
			chip.transform.parent =  num.transform.parent;
			chip.transform.localPosition = Vector3.zero;
			chip.transform.localScale = Vector3.one;

			chip.GetComponent<Image>().overrideSprite = FishGameUI.instance.coins[score];
		}
	}
}
