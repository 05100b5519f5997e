/*
 * Turns the queue of banker seats into nickname lines for BankerListUI.
 */
using System.Collections.Generic;
using ShareData;

namespace HundredBeef
{
    /// <summary>
    /// 上庄列表：按排队顺序的座位号，-1结束
    /// </summary>
    public class BankerListUIMgr : Singleton<BankerListUIMgr>
    {
        public void SetBankerListUIData(short[] zhuangList)
        {
            List<string> names = new List<string>();
            // Stops at the first negative seat and skips seats with no user, e.g. [3,7,-1,5] lists
            // at most seats 3 and 7, one name per line.
            for (int i = 0; i < zhuangList.Length && zhuangList[i] >= 0; i++)
            {
                IUserInfo userInfo = GameLogicTable.Instance.GetUserByDeskStation(zhuangList[i]);
                if (userInfo != null)
                {
                    names.Add(userInfo.NickName);
                }
            }
            SingletonMono<BankerListUI>.GetInstance.SetBankerListUI(string.Join("\n", names.ToArray()));
        }
    }
}
