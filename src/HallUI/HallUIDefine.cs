/*
 * Declares small enums for the hall interface: contact channels, payment methods labelled through
 * HNPropertiesDesc, share targets and where the game stands within the hall.
 */
namespace HallUI
{
    /// <summary>
    /// 消息渠道类型
    /// </summary>
    public enum CustomerType
    {
        phone = 0,
        note,
        email,
    }

    #region 支付类型

    public enum PayType
    {
        [HNPropertiesDesc("支付宝")]
        aliPay = 0,
        [HNPropertiesDesc("微信")]
        weiXinPay = 1,
        [HNPropertiesDesc("点卡")]
        cardPay = 2,
        [HNPropertiesDesc("智付")]
        dinPay = 3,
        [HNPropertiesDesc("苹果商店")]
        AppStore = 4
    }
    #endregion

    /// <summary>
    ///  分享模式
    /// </summary>
    public enum ShareType
    {
        /// <summary>
        /// ShareType starts at 1, so default(ShareType), which is 0, matches no named member.
        /// </summary>
        WeChat_Friend = 1,
        WeChat_Rails = 2
    }

    /// <summary>
    /// 游戏所在大厅中的状态类型
    /// </summary>
    public enum GameRunState
    {
        None = 0,		//本游戏运行时异常
        InLogin = 1,	//在登陆界面
        InGameList = 2,	//游戏列表界面
        InRoomList = 3,	//房间列表界面
        InDeskList = 4,	//桌子列表界面
        InMatchRoom = 5,//参加比赛界面
        InGame = 6,		//游戏中
    }
}
