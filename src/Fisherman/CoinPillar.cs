/*
 * Shows a score pillar under a platform's money label. It is placed by seat side, rises by y over
 * half a second, then drifts left every second and is destroyed four seconds after the rise.
 * GameConfig.pillarNumber counts live pillars, going up on spawn and down on destroy, never below
 * zero.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
namespace Fisherman
{
    public class CoinPillar : MonoBehaviour
    {
        public Text CoinText;
        public static CoinPillar GetInstance(int id,ShootPlatform plat,int y,long coin,int seat)
        {
            // Random.Range with int bounds excludes the top value, so the prefab is CoinPillar_1
            // or CoinPillar_2.
            GameObject obj = ResourcesLoader.instance.Load("CoinPillar_" + (UnityEngine.Random.Range(1,3)), plat.moneyLabel.transform, true);
            obj.SetActive(true);
            obj.name = "CoinPillar_" + id;

             
            int viewSeat = -1;
            if(GameLogicTable.Instance.IsViewTran())
            {
                viewSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish(seat);
            }
            else
            {
                viewSeat = seat;
            }
            // Seats in the first half of iMaxPlayers get the upper placement, turned 180 degrees,
            // and y is negated so the rise goes the other way in local space.
            if (viewSeat < GameConfig.Instance.iMaxPlayers/2)
            {
                obj.transform.localPosition = new Vector3(45f, 228f, 0);
                obj.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                y = -y;
            }
            else
            {
                obj.transform.localPosition = new Vector3(45f, -223f, 0);
                obj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            }

            
            CoinPillar p = obj.GetComponent<CoinPillar>();
            p.CoinText.text = coin.ToString();

            // OnComplete calls Fishish once when the tween ends.
            Tweener d = obj.transform.DOLocalMoveY(obj.transform.localPosition.y + y, .5f).OnComplete(p.Fishish);
            GameConfig.Instance.pillarNumber++;
            return p;
        }

        private void Fishish()
        {
            // Runs once when the rise tween completes, scheduling the destroy and move timers.
            Invoke("DestroyGameObject",4f);
            InvokeRepeating("ItemMove",0.8f,1f);
        }

        private void DestroyGameObject()
        {
            Destroy(this.gameObject);
            if(GameConfig.Instance.pillarNumber > 0)
            {
                GameConfig.Instance.pillarNumber--;
            }
        }

        private void ItemMove()
        {
            // Starting from x 45, the moves at 0.8, 1.8, 2.8 and 3.8 seconds reach 19, -7, -33 and
            // -59; after that the -52 check stops further moves, just before the 4-second destroy.
            if(transform.localPosition.x > -52f)
                transform.gameObject.transform.DOLocalMoveX(transform.localPosition.x- 26, .2f);
        }
    }
}
