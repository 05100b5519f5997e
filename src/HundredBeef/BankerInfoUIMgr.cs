/*
 * Feeds the banker panel from a seat number looked up through GameLogicTable. A negative seat, or
 * a seat with no user, means system banker.
 */
using ShareData;

namespace HundredBeef
{
    /// <summary>
    /// 庄家信息：座位上没有玩家时是系统坐庄，面板清空
    /// </summary>
    public class BankerInfoUIMgr : Singleton<BankerInfoUIMgr>
    {
        /// <summary>
        /// ntMoney为0时显示庄家当前的金币
        /// </summary>
        public void SetBankerInfoUIData(int station, long ntWin, int zhuangBaShu, int ntMoney)
        {
            IUserInfo userInfo = station < 0 ? null : GameLogicTable.Instance.GetUserByDeskStation(station);
            if (userInfo == null)
            {
                SingletonMono<BankerInfoUI>.GetInstance.SetBackerInfoUI();
                return;
            }
            // A nonzero ntMoney takes priority, e.g. 5000 is shown even if the user's Money
            // differs; 0 falls back to Money.
            long money = ntMoney != 0 ? ntMoney : userInfo.Money;
            SingletonMono<BankerInfoUI>.GetInstance.SetBackerInfoUI(userInfo.NickName, ntWin.ToString(), money.ToString(), zhuangBaShu);
        }

        /// <summary>
        /// 结算后只更新庄家成绩
        /// </summary>
        public void SetBankerInfoUIData(int station, long ntWin)
        {
            // With no player banker, this overload leaves the panel untouched instead of clearing
            // it.
            if (station < 0 || GameLogicTable.Instance.GetUserByDeskStation(station) == null)
            {
                return;
            }
            SingletonMono<BankerInfoUI>.GetInstance.SetBackerInfoUI(ntWin.ToString());
        }
    }
}
