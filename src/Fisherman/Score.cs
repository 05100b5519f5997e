/*
 * Shows a floating score under the UI score list as one coin-digit image per decimal digit, and
 * removes the whole object two seconds after it starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Fisherman
{
    public class Score : MonoBehaviour
    {
        public Image num;
        public static Score GetInstance(Vector3 pos, long score)
        {
            GameObject go = ResourcesLoader.instance.Load("Score",FishGameUI.instance.ScoreList, true);
            go.SetActive(true);
            go.transform.position = pos;
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0f);
            Score s = go.GetComponent<Score>();
            s.SetScore(score);
            return s;
        }
        IEnumerator Start()
        {
            yield return new WaitForSeconds(2f);
            Destroy(gameObject);
        }
        void SetScore(long score)
        {
            // Each character is parsed as a digit, so the score must be non-negative. For example,
            // 305 adds images for coins[3], coins[0] and coins[5].
            string s = score.ToString();
            for (int i = 0; i < s.Length; i++)
            {
                string c = s.Substring(i, 1);
                int c1 = int.Parse(c);
                GetCoin(c1);
            }
        }
        void GetCoin(long score)
        {

            // Copies the num template under the same parent, at local origin and unit scale, with
            // its sprite swapped for the digit.
            GameObject go = GameObject.Instantiate(num.gameObject);
            go.gameObject.SetActive(true);
            go.transform.parent = num.transform.parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.GetComponent<Image>().overrideSprite = FishGameUI.instance.coins[score];
        }
    }

}
