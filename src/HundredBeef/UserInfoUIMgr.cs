/*
 * Feeds the player info panel from two sources: the room's PersonalData for name and money, or a
 * money value passed in after a bank transaction.
 */
using ShareData;
using Tools;

namespace HundredBeef
{
    /// <summary>
    /// 自己的信息面板
    /// </summary>
    public class UserInfoUIMgr : Singleton<UserInfoUIMgr>
    {
        /// <summary>
        /// 昵称和当前金币（房间里的用户信息）
        /// </summary>
        public void SetUserInfoData()
        {
            IUserInfo userInfo = HNSingleton<PersonalData>.Instance.UserInfo;
            SingletonMono<UserInfoUI>.GetInstance.SetUserInfoUI(userInfo.NickName, userInfo.Money);
        }

        /// <summary>
        /// 银行存取后的房间金币
        /// </summary>
        public void SetUserInfoData(long money)
        {
            // Only the money label changes; the nickname stays as last set.
            SingletonMono<UserInfoUI>.GetInstance.SetUserInfoUI(money);
        }
    }
}
