/*
 * Shows a coin amount pillar beside a platform's money label. GetInstance loads a random pillar
 * prefab, places it above or below the label by seat, writes the amount, slides it y units and
 * counts it in GameConfig.pillarNumber. When the slide ends, Fishish schedules destruction after 4
 * seconds and a leftward step each second. DestroyGameObject lowers the count but never below
 * zero.
 */
using System;
using DG.Tweening;
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace BelveNia
{
    public class CoinPillar :  MonoBehaviour {
        public static CoinPillar GetInstance(int id, ShootPlatform plat, int y,long coin,int seat)
        {
            // Random.Range with int bounds excludes the upper one, so this picks CoinPillar_1 or
            // CoinPillar_2.
            GameObject pillarObj = ResourcesLoader.instance.Load("CoinPillar_" + UnityEngine.Random.Range(1, 3), plat.moneyLabel.transform, true);
            pillarObj.SetActive(true);
            pillarObj.name = ("CoinPillar_" + id);
            //移动 
            int move = seat;
            // Seats in the first half are rotated 180 degrees and y is negated, so the slide runs
            // the other way. For example, y 40 moves it from 228 to 188.
            if (move < HNSingleton<GameConfig>.Instance.iMaxPlayers / 2)
            {
                pillarObj.transform.localPosition =new Vector3(45,228,0);
                pillarObj.transform.localEulerAngles = new Vector3(0,0,180);
                y = -y;
            }
            else
            {
                pillarObj.transform.localPosition =new Vector3(45,-223,0);
   pillarObj.transform.localEulerAngles = new Vector3(0,0,0);
            }

            CoinPillar Script = pillarObj.GetComponent<CoinPillar>();
            Script.CoinText.text = coin.ToString();
            Tweener tween=pillarObj.transform.DOLocalMoveY(pillarObj.transform.localPosition.y + y,0.5f);
            tween.OnComplete(Script.Fishish);
            HNSingleton<GameConfig>.Instance.pillarNumber++;
            return Script;
        }

        /// <summary>
        /// 金币柱移动结束的回调：延时销毁，并逐步左移
        /// </summary>
        void Fishish()
        {
            Invoke("DestroyGameObject", 4);
            InvokeRepeating("ItemMove" , 0.8f , 1);
        }

        private void DestroyGameObject()
        {
            Destroy(this.gameObject);
            if (HNSingleton<GameConfig>.Instance.pillarNumber > 0)
            {
                HNSingleton<GameConfig>.Instance.pillarNumber--;
            }
        }

        private void ItemMove()
        {
            // Steps 26 units left per call until x is -52 or less. From 45 that gives 19, -7, -33
            // and -59, four steps from 0.8 seconds, before the 4 second destroy.
            if (transform.localPosition.x > -52)
            {
                gameObject.transform.DOLocalMoveX(transform.localPosition.x - 26, 0.2f);
            }
        }

        //Text
        public Text CoinText;
    }
}
