/*
 * Lists the identifiers for events around the hall, props, rooms and matches, the bank, VIP desks
 * and play inside a game, in the groups marked by the existing comments. Only the first member has
 * an explicit value, Int32.MinValue. Every later member is one more than the member before it, so
 * the whole set climbs upward from the most negative int.
 */
namespace HallEvent
{
    /// <summary>
    /// Values depend on position: Hall_LoginSever_Event is Int32.MinValue + 1, Hall_QuitGame_Event
    /// is Int32.MinValue + 3, and so on. Inserting, removing or reordering a member shifts the
    /// number of every member after it, so any code that stores or sends these numbers would map
    /// them to different events.
    /// </summary>
    public enum HNHallEventID
    {
        //大厅网络链接成功事件
        Hall_Connect_Event = System.Int32.MinValue,
        //大厅服务器登陆事件
        Hall_LoginSever_Event,
        //登陆中心服务器登陆结果
        Hall_LoginCenterSeverResult_Event,
        //登陆退出游戏事件
        Hall_QuitGame_Event,
        //登陆大厅结果事件
        Hall_LoginHall_Event,
        //注册结果事件
        Hall_Register_Event,
        //线上资源下载完成
        Hall_SeverAssetDownComplete_Event,
        //本地资源加载完成
        Hall_LocalAssetLoaded_Event,
        //签到结果事件
        Hall_SignResult_Event,
        //签到是否检测事件
        Hall_SignCheckResult_Event,
        //在线奖励是否检测事件
        Hall_OnLineAwardCheckResult_Event,
        //在线奖励事件
        Hall_OnLineAwardDoResult_Event,
        //抽奖检测事件
        Hall_AwardCheckResult_Event,
        //抽奖事件
        Hall_AwardDoResult_Event,
        //宝箱福利分享结果
        SharedResult_Event_Hall_Award,
        //宝箱福利破冰结果
        FirstRegResult_Event_Hall_Award,
        //宝箱福利破冰结果
        BPResult_Event_Hall_Award,
        //宝箱福利全部结果
        AllResult_Event_Hall_Award,
        SharedAwardComplete_Event_Hall_Award,
        OtherAwardComplete_Event_Hall_Award,
        //修改用户信息结果
        Hall_ModifyUserInfoResult_Event,
        //获取游戏列表
        Hall_RequestGameListFinished_Event,
        //获取房间列表
        Hall_RequestRoomListFinished_Event,
        //战绩查询结果
        Hall_RecordResult_Event,
        //道具数据初始化
        Prop_Init_Event,
        /// <summary>
        /// These two follow Prop_Init_Event directly, so the three prop members hold three
        /// consecutive values.
        /// </summary>
        Prop_BuyRes_Event,
        Prop_BigTrumpetChat_Event,


        //房间链接成功
        [System.Obsolete]
        Room_Connect_Event,
        //房间登陆成功
        Room_Login_Event,
        //房间信息
        Room_DeskInfoCome_Event,
        //客户端用户坐下
        Room_UserSit_Event,
        //坐下错误
        Room_UserSitError_Event,
        //用户同意
        Room_User_Agree_Event,
        //起立
        Room_User_Up_Event,
        //起立错误
        Room_UserUpError_Event,
        //断线续玩
        Room_User_Cut_Event,
        //进入排队
        Room_User_QueueSit_Event,
        //房间场景加载完毕
        Room_LoadGameSenceFinished_Event,
        //比赛场：参加比赛
        Room_JoinMatch_Event,
        //比赛场：个人比赛信息
        Room_MatchUserInfo_Event,
        Room_TimingMatchBeginTimeRes_Event,
        //比赛场：比赛开始
        Room_MatchInit_Event,
        //比赛场：比赛信息
        Room_MatchInfoBroadcast_Event,
        //比赛场：比赛结束
        Room_MatchOver_Event,
        Room_MatchKick_Event,
        //比赛场：用户结算界面，倒计时等待
        Room_MatchWaitOver_Event,
        Room_MatchChangeRoom_Event,
        //打开银行
        Bank_Open_Event,
        Brank_TransferResult_Event,
        Bank_MondifyPSD_Event,
        Bank_StoreAndDrawResult_Event,
        /// <summary>
        /// Hall_QueryNickOrUid has no _Event suffix, unlike its neighbours, but it sits in the same
        /// running sequence and is numbered like any other member.
        /// </summary>
        Hall_QueryNickOrUid,
        RankInfo_Event,
        AgencyRightful_Event,
        //资源网络更新完毕
        AssetManagerInitFinished_Event,
        //请求离开桌子
        HallCutRoom_Event,
        //请求创建房间
        HallCreateRoom_Event,
        //请求加入房间
        HallJoinRoom_Event,
        //钻石购买
        JewelToMoney_Event,
        //钻石出售
        MoneyToJewel_Event,
        //房主发起解散桌子
        RoomRequestDissolve_Event,
        //收到服务器桌子VIP信息
        RoomVipDeskInfo_Event,
        /// 解散同意结果
        RoomvVipDeskDismissAgreeRes_Event,
        /// 桌子解散
        RoomVipDeskDissolve_Event,





        //游戏开始事件
        Game_Start_Event,
        //游戏结束事件
        Game_End_Event,
        //游戏聊天事件
        Game_Chat_Event,
        //游戏语音事件
        Game_VoiceChat_Event,
        //VIP游戏剩余局数更新事件
        Game_UpdateVipRemainCount,
    }
}
