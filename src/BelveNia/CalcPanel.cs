/*
 * Settlement panel, loaded lazily under FishGameUI the first time instance is read. CalcFish fills
 * per-kind kill counts and the total kill count, and shows the local player's money by reading it
 * back from their cannon's label. It then starts a 15-second countdown whose callback destroys the
 * panel. After the destroy, the Unity-overloaded == null check on _instance is true, so the next
 * read of instance loads a fresh copy.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;

namespace BelveNia
{
    public class CalcPanel : MonoBehaviour
    {
        /// <summary> 连续杀鱼计算时间  </summary>
        const int ContinueCount = 15;
        public UITimeText timeCount;
        static CalcPanel _instance;
        public static CalcPanel instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject obj = (GameObject)ResourcesLoader.instance.Load("CalcPanel", FishGameUI.instance.transform, true);
                    obj.SetActive(true);
                    _instance = obj.GetComponent<CalcPanel>();
                }
                return _instance;
            }
        }
        int[] ratio = new int[]
        {
            2,3,4,5,6,7,8,9,10,12,15,18,
            20,25,30,35,40,70,120,160,240,300,400,500,
            0, 0,0,0,0,0,0,0,0,
        };

        void Start()
        {
            if (timeCount == null)
            {
                // Looks up the countdown child by path only when timeCount was not assigned in the
                // inspector.
                timeCount = transform.FindChild("Button/countTime").GetComponent<UITimeText>();
            }
        }

        public void CalcFish()
        {
            int[] killList = FishManager.instance.killedFishList;
            // Index i of killedFishList writes to the label at FishList/fish (i)/num; for example,
            // a count of 4 at index 3 shows "x4" under fish (3).
            for (int i = 0; i < killList.Length; i++)
            {
                var num = transform.FindChild("FishList/fish (" + i + ")/num").GetComponent<Text>();
                num.text = "x" + killList[i];
            }

            var killTotal = transform.FindChild("killTotal").GetComponent<Text>();
            if (killTotal != null)
            {
                killTotal.text = HNSingleton<GameConfig>.Instance.totalCount.ToString();
            }
            var moneyTatal = transform.FindChild("moneyTatal").GetComponent<Text>();

            // The view seat that picks the local cannon comes from LogicToViewSeatNoForFish only
            // when the view is turned; otherwise the logic seat is used directly as the platforms
            // index.
            int viewSeat = -1;
            if (GameLogicTable.Instance.IsViewTran())
            {
                viewSeat = GameLogicTable.Instance.LogicToViewSeatNoForFish(GameLogicTable.Instance.myInfo.LogicSeat);
            }
            else
            {
                viewSeat = GameLogicTable.Instance.myInfo.LogicSeat;
            }
            ShootPlatform platform = FishGameUI.instance.platforms[viewSeat];
            long money = -1;
            // Money is parsed back from the label's text; if parsing fails, TryParse sets money to
            // 0, so the panel shows 0 rather than the initial -1.
            long.TryParse(platform.moneyLabel.text.ToString(), out money);

            if (moneyTatal != null)
            {
                moneyTatal.text = money.ToString();
            }
            // Close is passed as the callback for a countdown of ContinueCount (15) seconds.
            timeCount.StartTime(ContinueCount, Close);
        }

        /// <summary>  返回到大厅  </summary>
        public void QucikFishGame()
        {
            // QuickGame is handed to the confirmation box as its callback rather than called here.
            UIShowBox.Instance.ShowBoxMsg("确定退出到大厅?", FishGameManager.instance.QuickGame);
        }

        public void Close()
        {
            Destroy(this.gameObject);
        }
    }
}
