/*
 * Settlement panel for leaving a session. The instance property loads the CalcPanel prefab under
 * the game UI on first use. CalcFish writes each kill count from FishManager into the matching
 * fish row and shows the session total and this seat's score from GameConfig. It then starts a
 * countdown whose callback, Close, destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using ShareData;
using Tools;

namespace Fisherman
{
    public class CalcPanel : MonoBehaviour
    {
		public UITimeText timeCount;
        private static CalcPanel _instance;
		/// <summary>
		/// 地方呷用到的连赢分数
		/// </summary>
		int[] ratio = new int[] { 2, 2, 3, 4, 5, 6, 7, 8, 9, 9, 10, 12, 15, 18, 20, 25, 30, 40, 100, 45, 50, 200, 300, 20, 280, 250, 100, 204, 30, 60, 0, 0, 0 };

		const int ContinueCount = 15;

		void Start()
		{
			if (timeCount==null) {
				timeCount = transform.FindChild("Button/countTime").GetComponent<UITimeText>();
			}	
			
		}

        public static CalcPanel instance
        {
            get
            {
                if (_instance == null)
                {
                    var canvas = ResourcesLoader.instance.Load("CalcPanel", FishGameUI.instance.transform);
					canvas.SetActive(true);
                    _instance = canvas.GetComponent<CalcPanel>();
                }
                return _instance;
            }
        }

		/// <summary>
		/// 结算
		/// </summary>
		public void CalcFish()
		{
			int[] arr=FishManager.instance.killedFishList;
			for(int i=0;i<arr.Length;i++)
			{
				// Row i under FishList must exist for every index of killedFishList; otherwise
				// GetComponent is called on a null transform and throws.
				Text num=transform.FindChild("FishList/fish ("+i+")/num").GetComponent<Text>();
				num.text="x"+arr[i];
			}

			Text getMoney=transform.FindChild("GetMoney").GetComponent<Text>();
			if(getMoney!=null)
			getMoney.text=HNSingleton<GameConfig>.Instance.totalCount.ToString();

			Text totalMoney=transform.FindChild("TotalMoney").GetComponent<Text>();
			if(totalMoney!=null)
			totalMoney.text=HNSingleton<GameConfig>.Instance.fish_score[(GameLogicTable.Instance.myInfo.LogicSeat)].ToString();

			timeCount.StartTime (ContinueCount, Close);
		}
		/// <summary>
		/// 确定结算
		/// </summary>
		public void QucikFishGame()
		{
			UIShowBox.Instance.ShowBoxMsg("确定退出到大厅?",FishGameManager.instance.QuickGame);
		}
		public void Close()
		{
			// After Destroy, Unity's overloaded null check makes _instance compare equal to null,
			// so the next instance read loads a fresh panel.
			Destroy (this.gameObject);
		}
    }
}
