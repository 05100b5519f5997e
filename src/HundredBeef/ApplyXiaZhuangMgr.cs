/*
 * Decides whether this player sees the apply-for-banker button or the quit button, using the
 * current banker seat and the banker queue in GameConfig.
 */
using ShareData;
using Tools;

namespace HundredBeef
{
    /// <summary>
    /// 上庄/下庄按钮：自己在庄上或在上庄列表里时显示下庄
    /// </summary>
    public class ApplyXiaZhuangMgr : Singleton<ApplyXiaZhuangMgr>
    {
        public void SetApplayXiaZhuangUIData()
        {
            int self = HNSingleton<PersonalData>.Instance.UserInfo.LogicSeat;
            bool isIn = Singleton<GameConfig>.GetInstance.iNowZhuang == self;
            short[] zhuangList = Singleton<GameConfig>.GetInstance.ZhuangList;
            // The queue ends at the first negative seat, e.g. [2,5,-1,4] checks only seats 2 and
            // 5.
            for (int i = 0; i < zhuangList.Length && zhuangList[i] >= 0; i++)
            {
                if (zhuangList[i] == self)
                {
                    isIn = true;
                }
            }
            // The apply button shows only when the player neither holds the bank nor waits in the
            // queue.
            SingletonMono<ApplyXiaZhuangUI>.GetInstance.ShowApplyBtn(!isIn);
        }
    }
}
