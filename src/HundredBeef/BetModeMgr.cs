/*
 * Applies one bet result message. A capped bet stops early; otherwise the area totals and this
 * player's totals go to BetMoneyUI and a chip is added to the table.
 */
using ShareData;
using Tools;

namespace HundredBeef
{
    /// <summary>
    /// 下注结果：区域下注额、自己的下注总额和桌上的筹码
    /// </summary>
    public class BetModeMgr : Singleton<BetModeMgr>
    {
        public void SetBetModeData(TagXiaZhu xiaZhu)
        {
            bool isSelf = xiaZhu.byStation == HNSingleton<PersonalData>.Instance.UserInfo.LogicSeat;
            // 超过下注上限，这一注没有下成
            if (xiaZhu.bReachMax != 0)
            {
                if (isSelf)
                {
                    SingletonMono<NoteUI>.GetInstance.Note("已到最大下注数！");
                }
                return;
            }
            if (isSelf)
            {
                // This player's total is the sum of the four areas, e.g. 100+0+50+0 = 150.
                Singleton<GameConfig>.GetInstance.SelfZongXiaZhu = xiaZhu.iUserXiaZhu[0] + xiaZhu.iUserXiaZhu[1] + xiaZhu.iUserXiaZhu[2] + xiaZhu.iUserXiaZhu[3];
            }
            SingletonMono<BetMoneyUI>.GetInstance.SetBetMoneyUI(xiaZhu.iUserXiaZhu, xiaZhu.iQuYuZhu, isSelf);

            // 屏蔽机器人下注时不显示机器人的筹码
            if (xiaZhu.bIsAi != 0 && Singleton<GameConfig>.GetInstance.isShieldAiXiaZhu)
            {
                return;
            }
            SingletonMono<BetMode>.GetInstance.AddCoin(xiaZhu.iBetArea, xiaZhu.iChouMaType);
        }
    }
}
