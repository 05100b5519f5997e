/*
 * After settlement, shows the panel, redraws the player's name and money from PersonalData, then
 * clears SelfZongXiaZhu.
 */
namespace HundredBeef
{
    /// <summary>
    /// 结算面板：自己的输赢、自己的下注和庄家的输赢；结算后自己的金币已变，重新显示
    /// </summary>
    public class SettleMentUIMgr : Singleton<SettleMentUIMgr>
    {
        public void SetSettleMentUIData(long userFen, long selfXiaZhu, long zhuangFen, int reserve)
        {
            SingletonMono<SettleMentUI>.GetInstance.ShowSettleMentUI(userFen, selfXiaZhu, zhuangFen);
            Singleton<UserInfoUIMgr>.GetInstance.SetUserInfoData();
            // 这一局的下注已结算
            Singleton<GameConfig>.GetInstance.SelfZongXiaZhu = 0;
        }
    }
}
