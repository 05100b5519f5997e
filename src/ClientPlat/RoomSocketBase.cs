/*
 * Client-side room connection that turns server packets about users, desks, chat, private desks,
 * banking and matches into updates of the shared user, desk and personal data, then passes each
 * change on either to one pluggable consumer or as an event on the EventCenter singleton. The
 * constructor registers one handler per main and assistant message id through AddProcess. Each
 * handler size-checks the packet body, decodes it into a fixed struct with HNNetToolKit, updates
 * UserInfoModule, DeskInfoModule or PersonalData, and then notifies listeners. Outgoing requests
 * fill a struct and call SendData. SelectedRoom must be set before rule checks, queue seating or
 * private-desk queries. Game-level messages reach the consumer only after SetConsumercs has been
 * called; without a consumer, AssetConsumer logs an error, the sit and stand handlers push events
 * instead, and the other consumer-only handlers drop the message.
 */
using System;
using System.Collections.Generic;
using Common;
using HallEvent;
using ShareData;
using Tools;
using EventHandleModel;
using GameAdapter;
using UnityEngine;

namespace ClientPlat
{

    /// <summary>
    /// 房间网络，承接游戏房间网络业务控制
    /// </summary>
    public abstract class RoomSocketBase : PlatSocketTemplate, ISocketSevice, IRoomType
    {

        /// <summary>
        /// 目标桌子
        /// </summary>
        protected IRoomInfo _SelectedRoom;

        /// <summary>
        /// 当前选择的房子信息是否已经选择了
        /// </summary>
        protected bool selected;

        /// <summary>
        /// 桌子请求id
        /// </summary>
        protected int DeskSitNo;

		/// <summary>
		/// 房间规则
		/// </summary>
		protected uint RoomRule;

        /// <summary>
        /// Vip桌子是否解散
        /// </summary>
        protected bool _IsDissolved;


        /// <summary>
        /// 网络数据的使用者逻辑
        /// </summary>
        protected ISocetConsumercs consumercs;

        /// <summary>
        /// Abstract teardown hook: each concrete room socket decides how to close its room, and
        /// nothing in this class calls it.
        /// </summary>
        public abstract void CloseRoom();

        /// <summary>
        /// The socket type goes straight to the base template. All packet handlers are registered
        /// here during construction, so every subclass instance starts with the same routing table.
        /// A subclass can add handlers but has no hook for skipping these.
        /// </summary>
        public RoomSocketBase(Common.HNSocketType name) : base(name)
        {
            // Priority is a base-class setting, fixed at 2 for every room socket before any
            // handler is registered.
            Priority = 2;

            AddRoomMessageListen();
            // Registers the user-action handlers: desk user lists and desk states, queued seating,
            // enter, leave, cut, stand up, sit down, and the two error replies.
            AddUserActionListen();
            AddRoomMessageListen();
            // Registers the game-frame handlers and a catch-all handler for every
            // MDM_GM_GAME_NOTIFY packet. Game code reaches the consumer through the catch-all.
            AddGameMessageListen();
            AddBankMessageListen();
            // Registers the match handlers. Most are under MDM_GR_ROOM, but the apply result is
            // under ASS_GR_USER_ACTION.
            AddContestListen();
            AddGameVipDeskListen();
            AddGameChatListen();
        }

        /// <summary>
        /// 目标房间
        /// </summary>
        public IRoomInfo SelectedRoom
        {
            // A non-null room also sets selected and caches its RoomRule. Assigning null clears
            // only _SelectedRoom, so selected and RoomRule keep the previous room's values. The
            // cached-rule properties (IsWatchEnable, IsMatchRoom and the others) go on answering
            // for the old room, while IsQueueGame and IsNoCheat return false.
            set
            {
                _SelectedRoom = value;
                if (value != null)
                {
                    selected = true;
					// The rule word is copied so that the rule properties below can answer without
					// dereferencing the room object.
					RoomRule = value.RoomRule;
                }
            }
            get
            {
                return _SelectedRoom;
            }
        }

		/// <summary>
		/// 房间规则：可以观看
		/// </summary>
		public bool IsWatchEnable
        {
            get
            {
                // Reads the cached RoomRule, not SelectedRoom, so it works after SelectedRoom is
                // set to null. SendGameInfo uses it to fill bEnableWatch.
                return HNRoomRuleUtis.IsWatchEnable(RoomRule);
            }
        }

		/// <summary>
		/// 房间规则：定时赛
		/// </summary>
		public bool IsTimingMatch
        {
            get
            {
                // Evaluated against the cached RoomRule; before any room has been selected,
                // RoomRule is the field default 0.
                return HNRoomRuleUtis.IsTimingContest(RoomRule);
            }
        }

        /// <summary>
        /// 房间规则：满员开
        /// </summary>
        public bool IsFullBegin
        {
            get
            {
                // Like the other rule flags, this is a pure read of the cached RoomRule with no
                // side effects.
                return HNRoomRuleUtis.IsFullBegin(RoomRule);
            }
        }

        /// <summary>
        /// 房间规则：比赛场
        /// </summary>
        public bool IsMatchRoom
        {
            get
            {
                // GameEndListen checks this to decide whether to unseat every user of a finished
                // desk.
                return HNRoomRuleUtis.IsMatchRoom(RoomRule);
            }
        }

        /// <summary>
        /// 是不是连接中
        /// </summary>
        public bool isConnecting
        {
            get
            {
                // Republishes the base template's isConnecting value under the same public name,
                // so callers holding this type read the base flag unchanged.
                return base.isConnecting;
            }
        }


        /// <summary>
        /// 是否需要排队游戏
        /// </summary>
        public bool IsQueueGame
        {
            get
            {
                // Unlike the cached-rule properties, this one reads SelectedRoom.RoomRule live.
                // That is why it needs the null guard, and why it reports false whenever no room
                // is selected.
                if (SelectedRoom == null)
                {
                    return false;
                }

                return HNRoomRuleUtis.IsQueueGame(SelectedRoom.RoomRule);
            }
        }

        /// <summary>
        /// 是否禁止作弊
        /// </summary>
        public bool IsNoCheat
        {
            get
            {
                // Same live read as IsQueueGame: with no room selected it answers false instead of
                // throwing.
                if (SelectedRoom == null)
                {
                    return false;
                }

                return HNRoomRuleUtis.IsNoCheat(SelectedRoom.RoomRule);
            }
        }

        /// <summary>
        /// vip桌子是否已解散
        /// </summary>
        public bool IsDissolved
        {
            get
            {
                // GameVipDeskDissmissListen sets this from the server's result, and
                // RequestQueryVipDeskInfo resets it to false.
                return _IsDissolved;
            }
        }

        /// <summary>
        /// Only one consumer is held at a time; a later call replaces the earlier one, and the
        /// object is stored by reference without any copy.
        /// </summary>
        public void SetConsumercs(ISocetConsumercs consumer)
        {
            this.consumercs = consumer;
        }

        /// <summary>
        /// After clearing, every AssetConsumer guard fails and logs an error. The sit and stand
        /// messages fall back to events, and the other consumer-only messages are dropped.
        /// </summary>
        public void ClearConsumercs()
        {
            consumercs = null;
        }

        public ISocetConsumercs GetConsumercs()
        {
            return consumercs;
        }

        /// <summary>
        /// This guard runs before every consumer call in this class. A missing consumer produces a
        /// logged error and a false result instead of a NullReferenceException inside a packet
        /// handler.
        /// </summary>
        protected bool AssetConsumer()
        {
            if (this.consumercs == null)
            {
                HNLogger.ErrorInfo(" no  set consumercs");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 用户发出排队请求
        /// </summary>
        public void RequestQueueSit()
        {
            // Sends assistant id 11 under ASS_GR_USER_ACTION with no body. Queued seating results
            // are handled separately, by UserQueueSitListen, which is registered under the same
            // main id.
            SendData(MainId.ASS_GR_USER_ACTION, 11u);
        }
        /// <summary>
        /// 快速开始
        /// </summary>
        /// <param name="LogicSeat"></param>
        public void RequestQuickSit(int LogicSeat = 255)
        {
            // LogicSeat defaults to 255 when the caller gives no seat, and the value goes into
            // DeskStation unchanged.
            MSG_GR_R_QuickSit quickSit = new MSG_GR_R_QuickSit();
            quickSit.DeskStation = LogicSeat;
            SendData(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_QUICK_SIT, quickSit);
        }

        /// <summary>
        /// 请求坐
        /// </summary>
        public void RequestSit(int bDeskIndex, int bDeskStation, string vipPassWord = "")
        {
            // Records the requested desk before sending; the value stays even if the server later
            // answers with a seat error.
            DeskSitNo = bDeskIndex;
            MSG_GR_S_UserSit _sit = new MSG_GR_S_UserSit();
            // The byte casts keep only the low 8 bits, so desk index 300 would go out as 44 and
            // station 257 as 1.
            _sit.bDeskIndex = (byte)bDeskIndex;
            _sit.bDeskStation = (byte)bDeskStation;
            sbyte[] pass = HNNetToolKit.Instance.StringToSbyteArray(vipPassWord);
            // Copies the password's bytes into the struct's szPassword array. An empty password
            // copies nothing. A password longer than that array makes Array.Copy throw, and then
            // nothing is sent.
            Array.Copy(pass, _sit.szPassword, pass.Length);
            SendData(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, _sit);
        }

        //起立
        public void RequestLeaveUp()
        {
            // Reads the local player's state from PersonalData, not from UserInfoModule, so that
            // copy must be current for the check to be right.
            UserState us = PersonalData.Instance.UserInfo.UserState;
            // Relies on the numeric order of UserState: only states declared after USER_LOOK_STATE
            // send a stand-up request. USER_LOOK_STATE itself and any lower state just log.
            if (us > UserState.USER_LOOK_STATE)
            {
                SendData(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_UP);
            }else
            {
                HNLogger.Log("自己的游戏状态是：" + us + ",无需再起立", "RoomSocketBase", "RequestLeaveUp");
            }

        }

        /// <summary>
        /// 准备
        /// </summary>
        public void RequestAgreeGame()
        {
            // Sends no body. Ready changes for any player are handled separately, by
            // UserAgreeListen under MDM_GR_ROOM, not under this main id.
            SendData(MainId.MDM_GM_GAME_NOTIFY, Cmd.ASS_GM_AGREE_GAME);
        }

        /// <summary>
        /// 添加用户行为监听
        /// </summary>
        void AddUserActionListen()
        {

            //桌子用户
            AddProcess(101u, 1u, new PrecessPackage(UserListListen));
            // Assistant ids 1 and 2 under main id 101 both go to UserListListen and so decode the
            // same way; assistant id 3 carries desk states.
            AddProcess(101u, 2u, new PrecessPackage(UserListListen));
            AddProcess(101u, 3u, new PrecessPackage(DeskStationListen));

            // 排队
            AddProcess(MainId.ASS_GR_USER_ACTION, 13u, new PrecessPackage(UserQueueSitListen));

            // 用户进入
            AddProcess(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_COME, new PrecessPackage(UserEnterListen));

            // 用户离开
            AddProcess(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_LEFT, new PrecessPackage(UserLeaveListen));

            //用户断线
            AddProcess(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_CUT, new PrecessPackage(UserCutListen));

            //用户起立
            AddProcess(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_UP, new PrecessPackage(UserUpListen));

            //用户坐下
            AddProcess(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, new PrecessPackage(UserSitListen));

            //座位错误
            AddProcess(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_ERROR_NO, new PrecessPackage(UserSitErorListen));

            //起立失败
            AddProcess(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_UP_ERROR, new PrecessPackage(UserUpErrorListen));
        }

        /// <summary>
        /// 用户列表
        /// </summary>
        /// <param name="?"></param>
        void UserListListen(IProtocol package)
        {
            // The whole raw package is checked before the body is read. A package of exactly 20
            // bytes is logged as empty and skipped, and a null or zero-length body also returns
            // early.
            byte[] buffer = package.Getpackage();
            if (buffer.Length == 20)
            {
                HNLogger.Log("UserActionLogic-->UserListListen==> package is empty!!!!");
                return;
            }
            byte[] data = package.GetData();
            if (data == null || data.Length == 0)
            {
                return;
            }
            UserInfoStruct user = new UserInfoStruct();
            // The body is split into consecutive UserInfoStruct records; the blank user instance
            // only supplies the record type.
            List<object> userList = HNNetToolKit.Instance.BytesToStructArray(data, user.GetType());
            if (userList != null)
            {
                for (int i = 0; i < userList.Count; i++)
                {
                    object objItem = userList[i];
                    // Each record that is a UserInfoStruct is wrapped in a new UserInfo and passed
                    // to UpdateUser; other entries are skipped. A null list does nothing.
                    if (objItem is UserInfoStruct)
                    {
                        UserInfoStruct userStruct = (UserInfoStruct)objItem;
                        IUserInfo userInfo = new UserInfo(userStruct);
                        UserInfoModule.Instance.UpdateUser(userInfo);
                    }
                }
            }

        }

        /// <summary>
        /// 同步行为
        /// </summary>
        void DeskStationListen(IProtocol package)
        {
            HNLogger.Log("下发桌子信息", "RoomSocketBase", "DeskStationListen");
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            byte[] data = package.GetData();
            int len = data.Length;

            // One status byte per desk, with the count capped by the bytes actually present. For
            // example, handle code 12 with 10 data bytes reads 10 statuses, and handle code 4 with
            // 10 bytes reads 4.
            int deskCount = (int)Math.Min(handleCode, (uint)len);
            // Stored statuses are cleared first, then re-added in byte order, so desk i takes the
            // status in byte i of this message.
            DeskInfoModule.Instance.ClearDeskStatus();
            for (int i = 0; i < deskCount; i++)
            {
                byte state = data[i];
                E_DeskStation ds = (E_DeskStation)state;
                DeskInfoModule.Instance.AddDeskStatus(ds);
            }

            //通知桌子信息全部下发完成
            HNRoomDeskInfoComeEvent evt = new HNRoomDeskInfoComeEvent();
            evt.Result = true;
            evt.Tip = "桌子信息下发完成";
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
        }
        /// <summary>
        /// 用户排队坐下消息监听
        /// </summary>
        /// <param name="?"></param>
        void UserQueueSitListen(IProtocol package)
        {
            HNLogger.Log("排队用户坐下消息监听", "RoomSocketBase", "UserQueueSitListen");
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            byte[] data = package.GetData();

            try
            {
                // The body is read as a flat int array: first the desk number, then three ints per
                // seat (user id, rank, remaining players). With DeskUserCount 4 that is 1 + 3 × 4
                // = 13 ints, indices 0 to 12.
                List<object> slist = HNNetToolKit.Instance.BytesToStructArray(data, typeof(int));
                int index = 0;
                int deskNo = (int)slist[index];
                bool findSelfUser = false;
                // The seat count comes from SelectedRoom, so a room must be selected. A null room,
                // or data shorter than the layout needs, throws inside the try; it is only logged,
                // and no event is pushed.
                for (int i = 0; i < this.SelectedRoom.DeskUserCount; i++)
                {
                    int UserId = (int)slist[++index];
                    // The seat number is the loop position, so seats are taken to arrive in order
                    // 0, 1, 2 and so on.
                    int LogicSeat = i;
                    int MatchRankNum = (int)slist[++index];
                    int MatchRemainpeople = (int)slist[++index];
                    // All three ints for a seat are consumed by the pre-increments before the
                    // lookup, so a user unknown locally is skipped without shifting the next
                    // seat's fields.
                    IUserInfo user = UserInfoModule.Instance.FindUser(UserId);
                    if (user != null)
                    {
                        user.DeskNo = deskNo;
                        user.LogicSeat = LogicSeat;
                        user.UserState = UserState.USER_SITTING;
                        user.MatchRankNum = MatchRankNum;
                        user.MatchRemainpeople = MatchRemainpeople;
                        string info = String.Format("排队坐下用户 ,DeskNo:{0},LogicSeat:{1},UserId:{2}", deskNo, LogicSeat, UserId);
                        HNLogger.Log(info, "RoomSocketBase", "UserQueueSitListen");

                        // For the local player, the PersonalData copy is updated as well, because
                        // it is a separate record from the UserInfoModule entry.
                        if (PersonalData.Instance.UserInfo.UserID == UserId)
                        {
                            PersonalData.Instance.UserInfo.DeskNo = deskNo;
                            PersonalData.Instance.UserInfo.LogicSeat = LogicSeat;
                            PersonalData.Instance.UserInfo.MatchRankNum = MatchRankNum;
                            PersonalData.Instance.UserInfo.MatchRemainpeople = MatchRemainpeople;
                            findSelfUser = true;
                        }
                    }
                }

                // Pushed for every decoded packet. FindSelf tells listeners whether the local
                // player was among the users found at this desk.
                HNRoomUserQueueSitEvent evt = new HNRoomUserQueueSitEvent();
                evt.DeskNo = deskNo;
                evt.FindSelf = findSelfUser;
                PushEvent(evt);

            }
            catch (Exception e)
            {
                HNLogger.Log(e.Message);
            }

        }

        /// <summary>
        /// 用户进入
        /// </summary>
        /// <param name="?"></param>
        void UserEnterListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            byte[] data = package.GetData();
            int len = data.Length;
            MSG_GR_R_UserCome userInfo = new MSG_GR_R_UserCome();
            //大小断言
            if (!HNNetToolKit.Instance.AssertSize(data.Length, userInfo.GetType()))
            {
                return;
            }
            userInfo = (MSG_GR_R_UserCome)HNNetToolKit.Instance.BytesToStruct(data, userInfo.GetType());
            // The embedded user record is wrapped as a UserInfo and passed to UpdateUser; no event
            // or consumer call follows.
            UserInfoStruct userStruct = userInfo.pUserInfoStruct;
            IUserInfo user = new UserInfo(userStruct);
            UserInfoModule.Instance.UpdateUser(user);

        }

        /// <summary>
        /// 自己离开
        /// </summary>
        /// <param name="?"></param>
        void UserLeaveListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            byte[] data = package.GetData();
            int len = data.Length;
            MSG_GR_R_UserLeft userInfo = new MSG_GR_R_UserLeft();
            //大小断言
            if (!HNNetToolKit.Instance.AssertSize(len, userInfo.GetType()))
            {
                return;
            }
            userInfo = (MSG_GR_R_UserLeft)HNNetToolKit.Instance.BytesToStruct(data, userInfo.GetType());
            int uid = userInfo.dwUserID;
            // Only users already known locally are removed; a leave for an unknown id changes
            // nothing.
            IUserInfo user = UserInfoModule.Instance.FindUser(uid);
            if (user != null)
            {
                UserInfoModule.Instance.RemoveUser(user);
            }
        }

        /// <summary>
        /// 用户断线
        /// </summary>
        /// <param name="?"></param>
        void UserCutListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            byte[] data = package.GetData();
            int len = data.Length;
            MSG_GR_R_UserCut userInfo = new MSG_GR_R_UserCut();
            //大小断言
            if (!HNNetToolKit.Instance.AssertSize(len, userInfo.GetType()))
            {
                return;
            }
            userInfo = (MSG_GR_R_UserCut)HNNetToolKit.Instance.BytesToStruct(data, userInfo.GetType());
            int uid = userInfo.dwUserID;
            IUserInfo user = UserInfoModule.Instance.FindUser(uid);
            if (user != null)
            {
                // Any known user is marked USER_CUT_GAME, but the consumer hears about it only
                // when that user's DeskNo equals the local player's DeskNo.
                user.UserState = UserState.USER_CUT_GAME;
                if(user.DeskNo == PersonalData.Instance.UserInfo.DeskNo)
                {
                    if(AssetConsumer())
                    {
                        consumercs.OnUserCutMessage(user.UserID);
                    }
                }

            }
        }

        /// <summary>
        /// 用户起立
        /// </summary>
        /// <param name="?"></param>
        void UserUpListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            byte[] data = package.GetData();
            int len = data.Length;

            // Only handle code 50 is processed; a stand-up packet with any other handle code is
            // ignored completely.
            if (handleCode == 50u)
            {
                //起立
                MSG_GR_R_UserSit userInfo = new MSG_GR_R_UserSit();
                //大小断言
                if (!HNNetToolKit.Instance.AssertSize(len, userInfo.GetType()))
                {
                    return;
                }
                userInfo = (MSG_GR_R_UserSit)HNNetToolKit.Instance.BytesToStruct(data, userInfo.GetType());

                //刷新自己的桌子信息
                if (userInfo.dwUserID == PersonalData.Instance.UserInfo.UserID)
                {
                    PersonalData.Instance.UserInfo.DeskNo = userInfo.bDeskIndex;
                    PersonalData.Instance.UserInfo.LogicSeat = userInfo.bDeskStation;
                    PersonalData.Instance.UserInfo.UserState = (UserState)userInfo.bUserState;
                }

                IUserInfo user = UserInfoModule.Instance.FindUser(userInfo.dwUserID);
                if (user != null)
                {
                    // The module's copy of the user is always reset to desk 255, seat 255 and
                    // USER_LOOK_STATE, whatever desk and seat the packet carried.
                    user.DeskNo = 255;
                    user.LogicSeat = 255;
                    user.UserState = ShareData.UserState.USER_LOOK_STATE;
                    // Broadcast before the consumer or event is notified, so UserInfoModule
                    // listeners see the removal first.
                    UserInfoModule.Instance.UserChangeBroadcast(UserInfoCommand.Remove, user);
                    UserState userState = (UserState)userInfo.bUserState;

                    // Exactly one notification path runs: the consumer if set, otherwise an event.
                    // Neither runs when the user is unknown locally.
                    if (AssetConsumer())
                    {
                        consumercs.OnUserUpMessage(userInfo.dwUserID, userInfo.bDeskIndex, userInfo.bDeskStation, userState);
                    }
                    else
                    {
                        HNRoomUserUpEvent evt = new HNRoomUserUpEvent(userInfo.dwUserID, userInfo.bDeskIndex, userInfo.bDeskStation, userState);
                        PushEvent(evt);
                    }
                }

            }

        }

        /// <summary>
        /// 用户坐下
        /// </summary>
        /// <param name="?"></param>
        void UserSitListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            byte[] data = package.GetData();
            int len = data.Length;
            // Handle codes 50 and 69 are both treated as a successful sit; all other codes are
            // ignored.
            if (handleCode == 50u || handleCode == 69u)
            {
                //坐下
                MSG_GR_R_UserSit userInfo = new MSG_GR_R_UserSit();
                //大小断言
                if (!HNNetToolKit.Instance.AssertSize(len, userInfo.GetType()))
                {
                    return;
                }
                userInfo = (MSG_GR_R_UserSit)HNNetToolKit.Instance.BytesToStruct(data, userInfo.GetType());
                int uId = userInfo.dwUserID;
                if (uId == PersonalData.Instance.UserInfo.UserID)
                {
                    PersonalData.Instance.UserInfo.DeskNo = userInfo.bDeskIndex;
                    PersonalData.Instance.UserInfo.LogicSeat = userInfo.bDeskStation;
                    PersonalData.Instance.UserInfo.UserState = (UserState)userInfo.bUserState;

                }
                // The module's user takes the packet's desk, seat and state, and an Add broadcast
                // follows.
                IUserInfo user = UserInfoModule.Instance.FindUser(uId);
                if (user != null)
                {
                    user.DeskNo = userInfo.bDeskIndex;
                    user.LogicSeat = userInfo.bDeskStation;
                    user.UserState = (UserState)userInfo.bUserState;
                    UserInfoModule.Instance.UserChangeBroadcast(UserInfoCommand.Add, user);
                }

                HNLogger.Log(userInfo.ToString());
                // Unlike UserUpListen, the consumer or event is notified even when the sitting
                // user is not known locally.
                if (AssetConsumer())
                {
                    consumercs.OnUserSitMessage(userInfo.dwUserID, userInfo.bDeskIndex, userInfo.bDeskStation, (UserState)userInfo.bUserState);
                }
                else
                {
                    HNRoomUserSitEvent evt = new HNRoomUserSitEvent(userInfo.dwUserID, userInfo.bDeskIndex, userInfo.bDeskStation, (UserState)userInfo.bUserState);
                    PushEvent(evt);
                }
            }
        }

        /// <summary>
        /// 座位错误
        /// </summary>
        /// <param name="?"></param>
        void UserSitErorListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            // The handle code is cast straight to UserSitError. C# allows the cast even when no
            // enum member has that value, and the description text then comes from
            // HNPropertiesUtils.
            UserSitError error = (UserSitError)handleCode;
            string msg = HNPropertiesUtils.GetDescByProperties(error);

            HNRoomUserSitErrorEvent evt = new HNRoomUserSitErrorEvent();
            evt.Tip = msg;
            PushEvent(evt);


        }

        /// <summary>
        /// 断线重起
        /// </summary>
        /// <param name="?"></param>
        public virtual void ReConnect()
        {
        }

        /// <summary>
        /// 起立失败（正在游戏中）
        /// </summary>
        /// <param name="?"></param>
        void UserUpErrorListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
        }

        /// <summary>
        /// 发送游戏准备信息
        /// </summary>
        public void SendGameInfo()
        {
            MSG_GM_S_ClientInfo clientInfo = new MSG_GM_S_ClientInfo();
            // Watch permission comes from the cached room rule and is sent as 1 or 0. The
            // ASS_GM_GAME_INFO packets under the same main id are handled by FrameGameInfoListem.
            if (IsWatchEnable)
            {
                clientInfo.bEnableWatch = 1;
            }
            else
            {
                clientInfo.bEnableWatch = 0;
            }
            SendData(MainId.MDM_GM_GAME_FRAME, Cmd.ASS_GM_GAME_INFO, clientInfo);
            HNLogger.Log("坐下后，发送Gameinfo，游戏开始, ClientInfo.bEnableWatch:" + clientInfo.bEnableWatch);
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="AssID"></param>
        public void SendGameData(uint AssID)
        {
            // Shorthand for an MDM_GM_GAME_NOTIFY message with no body; incoming packets under
            // that main id reach GameNotifyListen.
            SendData(MainId.MDM_GM_GAME_NOTIFY, AssID);
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="AssID"></param>
        /// <param name="structobject"></param>
        public void SendGameData(uint AssID, object structobject)
        {
            // The struct is passed to SendData unchanged, and SendData serializes it.
            SendData(MainId.MDM_GM_GAME_NOTIFY, AssID, structobject);
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="MainID"></param>
        /// <param name="AssID"></param>
        /// <param name="structobject"></param>
        public void SendGameData(uint MainID, uint AssID, object structobject)
        {
            // This overload lets game code pick any main id, not only MDM_GM_GAME_NOTIFY.
            SendData(MainID, AssID, structobject);
        }

        /// <summary>
        /// 游戏中强制用户退出
        /// </summary>
        public void RequestForceQuit()
        {
            SendData(MainId.MDM_GM_GAME_FRAME, Cmd.ASS_GM_FORCE_QUIT);
        }

        void AddGameMessageListen()
        {
            //框架
            AddProcess(MainId.MDM_GM_GAME_FRAME, Cmd.ASS_GM_GAME_INFO, new PrecessPackage(FrameGameInfoListem));
            AddProcess(MainId.MDM_GM_GAME_FRAME, Cmd.ASS_GM_GAME_STATION, new PrecessPackage(FrameGameStationListen));

            //框架数据
            AddProcess(MainId.MDM_GM_GAME_NOTIFY, new PrecessPackage(GameNotifyListen));
        }

        /// <summary>
        /// 获取游戏基本信息消息
        /// </summary>
        /// <param name="info"></param>
        void FrameGameInfoListem(IProtocol package)
        {
            byte[] data = package.GetData();
            MSG_GM_S_GameInfo obj2 = new MSG_GM_S_GameInfo();
            // The body is a fixed MSG_GM_S_GameInfo header followed by free text. Data shorter
            // than the header is dropped.
            int objSize = HNNetToolKit.Instance.ObjectSize(obj2.GetType());
            if (data == null || data.Length < objSize)
            {
                return;
            }
            byte[] objInfo = new byte[objSize];
            // Only the header's bytes are handed to BytesToStruct, so trailing text cannot disturb
            // the struct decode.
            Array.Copy(data, objInfo, objSize);
            obj2 = (MSG_GM_S_GameInfo)HNNetToolKit.Instance.BytesToStruct(objInfo, obj2.GetType());


            byte bGameStation = obj2.bGameStation;

            byte bWaitTime = obj2.bWaitTime;

            byte bWatchOther = obj2.bWatchOther;

            // The rest becomes the message. For example, with an 8-byte header and 30 data bytes,
            // the last 22 bytes are decoded with the toolkit's Gb2312 encoding; an exact-size body
            // gives an empty string.
            int len = data.Length - objSize;
            byte[] msgInfo = new byte[len];
            Array.Copy(data, objSize, msgInfo, 0, len);

            string message = HNNetToolKit.Instance.Gb2312.GetString(msgInfo);

            string msg = string.Format("bGameState:{0},bWaitTime:{1},bWatchOther:{2},message:{3}", bGameStation, bWaitTime, bWatchOther,message);
            HNLogger.Log(msg, "RoomSocketBase", "FrameGameInfoListem");
            // The decoded values are always logged; the consumer receives them only when one is
            // set.
            if (AssetConsumer())
            {
                consumercs.OnGameInfoMessage(bGameStation, bWaitTime, bWatchOther, message);
            }
        }

        /// <summary>
        /// 获取当前游戏状态消息的监听
        /// </summary>
        /// <param name="?"></param>
        void FrameGameStationListen(IProtocol package)
        {
            byte[] data = package.GetData();
            if (AssetConsumer())
            {
                // The game-station body is passed raw; interpreting it is entirely the consumer's
                // job.
                consumercs.OnGameStationMessage(data);
            }
        }

        /// <summary>
        /// 游戏内提示消息监听
        /// </summary>
        /// <param name="?"></param>
        void GameNotifyListen(IProtocol package)
        {
            uint AssID = ((INetHead)package).AssID;
            switch (AssID)
            {
                //玩家被踢
                case 1u:
                case 2u:
                    if (AssetConsumer())
                    {
                        consumercs.OnKickPlayerMessage(package);
                    }
                    break;
                case 200u:
                    // Voice chat turns into an event, so it still reaches listeners when no
                    // consumer is set.
                    GameVoiceChatListen(package);
                    break;
                default:
                    if (AssetConsumer())
                    {
                        consumercs.OnGameNotifyMessage(package);
                    }
                    break;
            }
            
        }

        /// <summary>
        /// 发送聊天信息
        /// 注意是以byte发出去的
        /// </summary>
        /// <param name="msg"></param>
        public void SendChatMessage(string msg, int TargetId = -1, int DefaultIndex = 0, bool inGame = true)
        {
            sbyte[] sBuff = HNNetToolKit.Instance.StringToSbyteArray(msg);
            MSG_GR_RS_NormalTalk normalTalk = new MSG_GR_RS_NormalTalk();
            // Init runs before any field is filled or copied, so the struct's arrays are prepared
            // before Array.Copy writes into szMessage.
            normalTalk.Init();
            normalTalk.dwSendID = PersonalData.Instance.UserInfo.UserID;
            normalTalk.dwTargetID = TargetId;
            // iLength is the encoded byte count, not the character count, narrowed to short.
            normalTalk.iLength = (short)sBuff.Length;
            normalTalk.nDefaultIndex = DefaultIndex;
            // A message whose bytes do not fit in szMessage makes Array.Copy throw, and then
            // nothing is sent.
            Array.Copy(sBuff, normalTalk.szMessage, sBuff.Length);

            // The inGame flag chooses the channel. Game-frame talk is handled by
            // GameNormalChatListen, which pushes events with InGame true; room chat is handled by
            // RoomChatListen, which pushes them with InGame false.
            if (inGame)
            {
                SendData(MainId.MDM_GM_GAME_FRAME, Cmd.ASS_GM_NORMAL_TALK, normalTalk);
            }
            else
            {
               this.SendData(MainId.MDM_GR_ROOM, Cmd.ASS_GR_ROOM_CHAT, normalTalk);
            }
        }
        /// <summary>
        /// 发送语音聊天
        /// </summary>
        public void SendVoiceChatMessage(int userID ,int voiceID)
        {
            ASS_GR_Voice voice = new ASS_GR_Voice();
            // The int to uint casts reinterpret the bits, so userID -1 goes out as 4294967295.
            voice.uUserID = (uint)userID;
            voice.uVoiceID = (uint)voiceID;

            SendData(MainId.MDM_GM_GAME_NOTIFY, Cmd.ASS_SC_VOICE, voice);
            Debug.Log("............SendVoiceChatMessage");
        }



        #region 监听聊天信息

        void  AddGameChatListen()
        {
            //一般聊天
            AddProcess(MainId.MDM_GM_GAME_FRAME, Cmd.ASS_GM_NORMAL_TALK,new PrecessPackage(GameNormalChatListen));
        }
        void GameNormalChatListen(IProtocol package)
        {
            byte[] data = package.GetData();
            int len = data.Length;
            MSG_GR_RS_NormalTalk norTalk = new MSG_GR_RS_NormalTalk();
            // Unlike RoomChatListen, the data goes to BytesToStruct without an AssertSize check.
            norTalk = (MSG_GR_RS_NormalTalk)HNNetToolKit.Instance.BytesToStruct(data, norTalk.GetType());
            string msg = HNNetToolKit.Instance.SbyteArrayToString(norTalk.szMessage);

            HNRoomChatEvent evt = new HNRoomChatEvent();
            evt.SendUid = norTalk.dwSendID;
            evt.TargetId = norTalk.dwTargetID;
            evt.defaultIndex = norTalk.nDefaultIndex;
            evt.msg = msg;
            // InGame is fixed to true, so listeners can tell game-frame talk from room chat.
            evt.InGame = true;
            PushEvent(evt);


        }

        void GameVoiceChatListen(IProtocol package)
        {
            Debug.Log("............GameVoiceChatListen");
            byte[] data = package.GetData();
            int len = data.Length;
            ASS_GR_Voice voice = new ASS_GR_Voice();
            // Reached only through GameNotifyListen's AssID 200 case, because voice has no
            // registration of its own.
            voice = (ASS_GR_Voice)HNNetToolKit.Instance.BytesToStruct(data, voice.GetType());

            Debug.Log("............GameVoiceChatListen"+voice.uUserID+"   "+voice.uVoiceID);

            HNRoomVoiceChatEvent evt = new HNRoomVoiceChatEvent();
            // The uint to int casts reinterpret the bits, so 4294967295 arrives as -1.
            evt.userID = (int)voice.uUserID;
            evt.voiceID = (int)voice.uVoiceID;
            PushEvent(evt);


        }
        #endregion

        #region VIP功能

        /// <summary>
        /// 请求查询桌子信息
        /// </summary>
        /// <param name="deskNo"></param>
        public void RequestQueryVipDeskInfo(int deskNo)
        {
            // The dissolved flag is reset before the room check, so even rooms that are not buy
            // rooms clear it.
            _IsDissolved = false;
            // SelectedRoom must be set, or this line throws. Rooms that are not buy rooms send
            // nothing.
            if (!SelectedRoom.IsBuyRoom)
            {
                return;
            }
            VipDeskInfo vipDesk = new VipDeskInfo();
            // The desk number is narrowed to a byte, like the other desk indices sent by this
            // class.
            vipDesk.byDeskIndex = (byte)deskNo;
            HNLogger.Log("查询vip桌子信息,deskno:" + deskNo, "GameLogicBase", "SendGameInfo");
            SendData(MainId.MDM_GM_GAME_VIDEO, Cmd.ASS_GR_REQ_VIDEO_INFO, vipDesk);
        }

        /// <summary>
        /// vip解散（第一次请求）
        /// 
        /// </summary>
        public void RequestDissolve(int deskNo,int Uid)
        {
            // Sends under ASS_GR_REQ_VIDEO_FINISH. Packets arriving under that same command are
            // the dissolve result handled by GameVipDeskDissmissListen.
            VipDeskRunOut vipDesk = new VipDeskRunOut();
            vipDesk.byDeskIndex = (byte)deskNo;
            vipDesk.iUserID = Uid;
            SendData(MainId.MDM_GM_GAME_VIDEO, Cmd.ASS_GR_REQ_VIDEO_FINISH, vipDesk);
        }

        /// <summary>
        /// vip解散请求回复
        /// </summary>
        /// <param name="isAgree"></param>
        public void RequestAgreeDissolve(bool isAgree)
        {
            VipDeskDismissAgree t = new VipDeskDismissAgree();
            // The vote is encoded as 1 for agree and 0 for refuse.
            if (isAgree)
            {
                t.bAgree = 1;
            }
            else
            {
                t.bAgree = 0;
            }
            SendData(MainId.MDM_GM_GAME_VIDEO, Cmd.ASS_REQ_FINISH_AGIEE, t);
        }



        void AddGameVipDeskListen()
        {
            //游戏解散
            AddProcess(MainId.MDM_GM_GAME_VIDEO, Cmd.ASS_GR_REQ_VIDEO_FINISH, new PrecessPackage(GameVipDeskDissmissListen));
            //解散请求
            AddProcess(MainId.MDM_GM_GAME_VIDEO, Cmd.ASS_GR_CHECK_VIDEO_FINISH, new PrecessPackage(GameVipDeskReqDismissListen));
            //桌子信息
            AddProcess(MainId.MDM_GM_GAME_VIDEO, Cmd.ASS_GR_REQ_VIDEO_INFO, new PrecessPackage(GameVipDeskInfoListen));
            //解散回应广播
            AddProcess(MainId.MDM_GM_GAME_VIDEO, Cmd.ASS_GR_RESULT_VIDEO_FINISH_AGREE, new PrecessPackage(GameVipDeskDismissAgreeResListen));
        }


        /// <summary>
        /// 桌子信息
        /// </summary>
        /// <param name="?"></param>
        void GameVipDeskInfoListen(IProtocol package)
        {

            VipDeskInfoResult vip = new VipDeskInfoResult();
            // The size check uses GetDataSize rather than a copied array length, as in the other
            // VIP and match handlers.
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), vip.GetType()))
            {
                return;
            }
            vip = (VipDeskInfoResult)HNNetToolKit.Instance.BytesToStruct(package.GetData(), vip.GetType());
            int masterId = vip.iMasterID;
            string passWord = HNNetToolKit.Instance.SbyteArrayToString(vip.szPassWord);
            int playCount = vip.iPlayCount;
            // Both paths run: the event is pushed first, then the consumer is told when set.
            HNRoomVipDeskInfoEvent evt = new HNRoomVipDeskInfoEvent();
            evt.MaskterId = vip.iMasterID;
            evt.passWord = passWord;
            evt.PlayCount = vip.iPlayCount;
            PushEvent(evt);

            // The consumer is cast to IVipDesk, so a consumer that does not implement that
            // interface throws InvalidCastException here.
            if (AssetConsumer())
            {
                ((IVipDesk)consumercs).OnVipDeskInfoMessage(masterId, passWord, playCount);
            }
        }

        /// <summary>
        /// 请求解散广播
        /// </summary>
        /// <param name="package"></param>
        void GameVipDeskReqDismissListen(IProtocol package)
        {
            VipDeskDismissNotify vip = new VipDeskDismissNotify();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), vip.GetType()))
            {
                return;
            }
            vip = (VipDeskDismissNotify)HNNetToolKit.Instance.BytesToStruct(package.GetData(), vip.GetType());
            // Only the requesting user's id is forwarded; nothing local changes until votes or the
            // final result arrive.
            int uid = (int)vip.iUserID;

            HNRoomRequestDissolveEvent _evt = new HNRoomRequestDissolveEvent();
            _evt.RequestUid = uid;
            PushEvent(_evt);
        }

        /// <summary>
        /// 请求解散的回应结果
        /// </summary>
        /// <param name="package"></param>
        void GameVipDeskDismissAgreeResListen(IProtocol package)
        {
            VipDeskDismissAgreeRes vip = new VipDeskDismissAgreeRes();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), vip.GetType()))
            {
                return;
            }
            vip = (VipDeskDismissAgreeRes)HNNetToolKit.Instance.BytesToStruct(package.GetData(), vip.GetType());
   
            HNRoomvVipDeskDismissAgreeResEvent evt = new HNRoomvVipDeskDismissAgreeResEvent();
            evt.UserId = vip.iUserID;
            // Only a value of exactly 1 counts as agreement; any other byte is reported as
            // refusal.
            evt.IsAgree = vip.bAgree == 1;
            PushEvent(evt);

        }

        /// <summary>
        /// 桌子解散
        /// </summary>
        /// <param name="package"></param>
        void GameVipDeskDissmissListen(IProtocol package)
        {
            VipDeskRunOut vip = new VipDeskRunOut();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), vip.GetType()))
            {
                return;
            }
            vip = (VipDeskRunOut)HNNetToolKit.Instance.BytesToStruct(package.GetData(), vip.GetType());

            // A failed result sets the flag back to false, so IsDissolved always reflects the
            // latest result message.
            _IsDissolved = vip.bSuccess == 1;

            HNRoomVipDeskDissolveEvent _evt = new HNRoomVipDeskDissolveEvent();
            _evt.IsSuccess = vip.bSuccess == 1;
            _evt.DeskNo = (int)vip.byDeskIndex;
            _evt.UserId = (int)vip.iUserID;
            PushEvent(_evt);
        }
        #endregion

        #region 银行

        void AddBankMessageListen()
        {
            //银行动作
            AddProcess(MainId.MDM_BANK, new PrecessPackage(BankMessageNotify));
        }
        void BankMessageNotify(IProtocol package)
        {
            uint AssID = ((INetHead)package).AssID;
            // AssID 107 goes to the bank callback; every other bank AssID goes to the generic game
            // notify callback.
            switch (AssID)
            {
                //银行消息
                case 107u:
                    if (AssetConsumer())
                    {
                        consumercs.OnGameBankMessage(package);
                    }
                    break;
                default:
                    if (AssetConsumer())
                    {
                        consumercs.OnGameNotifyMessage(package);
                    }
                    break;
            }
        }
        #endregion

        #region 监听房间消息
        void AddRoomMessageListen()
        {
            //准备
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_AGREE_GAME, new PrecessPackage(UserAgreeListen));
            //游戏开始
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_GAME_BEGIN, new PrecessPackage(GameBeginListen));
            //用户变化，撤离局部刷新
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_USER_POINT, new PrecessPackage(GameSettleAccountsListen));
            //魅力刷新
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_USER_CHARM, new PrecessPackage(RefalshCharmListen));

            //游戏结束
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_GAME_END, new PrecessPackage(GameEndListen));
            //即时更新金币++
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_UPDATE_MONEY, new PrecessPackage(InstantUpdateListen));
            //聊天
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_ROOM_CHAT, new PrecessPackage(RoomChatListen));
            //logo更换
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_USER_AVATAR, new PrecessPackage(LogoChangeListen));
            //踢人
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_CUT_USER, new PrecessPackage(KickingPlayerListen));
        }

        /// <summary>
        /// 监听用户准备消息消息
        /// </summary>
        /// <param name="?"></param>
        void UserAgreeListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            byte[] data = package.GetData();
            int len = data.Length;
            // Re-checks the ids the handler was registered under, then decodes only a body of the
            // expected size.
            if (mainID == MainId.MDM_GR_ROOM && assID == Cmd.ASS_GR_AGREE_GAME)
            {
                MSG_GR_R_UserAgree userInfo = new MSG_GR_R_UserAgree();
                //大小断言
                if (!HNNetToolKit.Instance.AssertSize(len, userInfo.GetType()))
                {
                    return;
                }
                userInfo = (MSG_GR_R_UserAgree)HNNetToolKit.Instance.BytesToStruct(data, userInfo.GetType());
                // The user is looked up by desk and station rather than by user id.
                IUserInfo user = UserInfoModule.Instance.FindUser(userInfo.bDeskNO, userInfo.bDeskStation);
                // A value of 1 marks the user ready; any other value returns them to USER_SITTING.
                bool isAgreeGame = userInfo.bAgreeGame == 1;

                if (user != null)
                {
                    if (isAgreeGame)
                    {
                        user.UserState = UserState.USER_ARGEE;
                    }
                    else
                    {
                        user.UserState = UserState.USER_SITTING;
                    }

                    // The consumer is told only when a matching seated user was found.
                    if (AssetConsumer())
                    {
                        consumercs.OnUserAgreeMessage(user.DeskNo, user.LogicSeat, isAgreeGame);
                    }
                }

            }
        }

        /// <summary>
        /// 游戏开始
        /// </summary>
        /// <param name="package"></param>
        void GameBeginListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            // The desk number travels in the handle code and is narrowed to a byte, so handle code
            // 300 would mean desk 44.
            byte deskNo = (byte)handleCode;
            DeskInfoModule.Instance.SetDeskStatus(deskNo, E_DeskStation.DESK_PLAYING);

            // Every user currently listed at that desk is switched to USER_PLAY_GAME before the
            // consumer is told.
            List<IUserInfo> userList = UserInfoModule.Instance.FindDeskUser(deskNo);
            for (int i = 0; i < userList.Count; i++)
            {
                userList[i].UserState = UserState.USER_PLAY_GAME;
            }
            if (AssetConsumer())
            {
                consumercs.OnGameStartMessage(deskNo);
            }
        }

        /// <summary>
        /// 用户变化
        /// </summary>
        /// <param name="package"></param>
        void GameSettleAccountsListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            byte[] data = package.GetData();
            int len = data.Length;
            // The handle code selects the payload. Code 10 sets Money outright, code 11 copies the
            // module's GamePoint into PersonalData, code 0 adds per-game deltas, and any other
            // code is ignored.
            if (handleCode == 10u)
            {

                MSG_GR_S_RefalshMoney usermoney = new MSG_GR_S_RefalshMoney();
                //大小断言
                if (!HNNetToolKit.Instance.AssertSize(len, usermoney.GetType()))
                {
                    return;
                }
                usermoney = (MSG_GR_S_RefalshMoney)HNNetToolKit.Instance.BytesToStruct(data, usermoney.GetType());
                IUserInfo user = UserInfoModule.Instance.FindUser(usermoney.dwUserID);

                if (user == null)
                {
                    return;
                }
                // An absolute value: the module user's Money is overwritten, not incremented.
                user.Money = usermoney.i64Money;
                if (usermoney.dwUserID == PersonalData.Instance.UserInfo.UserID)
                {
                    PersonalData.Instance.UserInfo.Money = usermoney.i64Money;
                }
            }
            else if (handleCode == 11u)
            {
                MSG_GR_S_RefalshMoney usermoney = new MSG_GR_S_RefalshMoney();
                //大小断言
                if (!HNNetToolKit.Instance.AssertSize(len, usermoney.GetType()))
                {
                    return;
                }
                usermoney = (MSG_GR_S_RefalshMoney)HNNetToolKit.Instance.BytesToStruct(data, usermoney.GetType());
                IUserInfo user = UserInfoModule.Instance.FindUser(usermoney.dwUserID);

                if (user == null)
                {
                    return;
                }
                if (usermoney.dwUserID == PersonalData.Instance.UserInfo.UserID)
                {
                    // No packet value except the user id is used here; PersonalData takes whatever
                    // GamePoint the module's user already holds.
                    PersonalData.Instance.UserInfo.GamePoint = user.GamePoint;

                }
            }
            else if (handleCode == 0)
            {
                //返回玩家分数,同userlist方法
                MSG_GR_R_UserPoint rPoint = new MSG_GR_R_UserPoint();
                //大小断言
                if (!HNNetToolKit.Instance.AssertSize(len, rPoint.GetType()))
                {
                    return;
                }
                rPoint = (MSG_GR_R_UserPoint)HNNetToolKit.Instance.BytesToStruct(data, rPoint.GetType());
                IUserInfo user = UserInfoModule.Instance.FindUser(rPoint.dwUserID);


                if (user == null)
                {
                    return;
                }
                // The counters grow by deltas. For example, GamePoint 500 with dwPoint 30 becomes
                // 530, and WinCount 3 with bWinCount 1 becomes 4.
                user.GamePoint += (int)rPoint.dwPoint;
                user.Money += rPoint.dwMoney;

                user.WinCount += rPoint.bWinCount;
                user.LostCount += rPoint.bLostCount;
                user.DrawCount += rPoint.bMidCount;
                user.ForcedCutCount += rPoint.bCutCount;

                int NowPlayUID = PersonalData.Instance.UserInfo.UserID;
                if (user.UserID == NowPlayUID)
                {
                    // PersonalData copies the already-updated module totals instead of adding the
                    // deltas a second time.
                    PersonalData.Instance.UserInfo.GamePoint = user.GamePoint;
                    PersonalData.Instance.UserInfo.Money = user.Money;

                    PersonalData.Instance.UserInfo.WinCount = user.WinCount;
                    PersonalData.Instance.UserInfo.LostCount = user.LostCount;
                    PersonalData.Instance.UserInfo.DrawCount = user.DrawCount;
                    PersonalData.Instance.UserInfo.ForcedCutCount = user.ForcedCutCount;
                }
            }
        }

        /// <summary>
        /// 局部刷新魅力
        /// </summary>
        /// <param name="package"></param>
        void RefalshCharmListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            byte[] data = package.GetData();
            int len = data.Length;
            MSG_GR_Charm_Struct mLi = new MSG_GR_Charm_Struct();
            //大小断言
            if (!HNNetToolKit.Instance.AssertSize(len, mLi.GetType()))
            {
                return;
            }
            mLi = (MSG_GR_Charm_Struct)HNNetToolKit.Instance.BytesToStruct(data, mLi.GetType());
            IUserInfo user = UserInfoModule.Instance.FindUser(mLi.dwUserID);


            if (user == null)
            {
                return;
            }
            // iCharmValue is added as a delta to the module user and separately to PersonalData's
            // Fascination, rather than copied across as the point handlers do.
            user.Fascination += mLi.iCharmValue;

            if (mLi.dwUserID == PersonalData.Instance.UserInfo.UserID)
            {
                PersonalData.Instance.UserInfo.Fascination += mLi.iCharmValue;
            }
        }

        /// <summary>
        /// 游戏结束
        /// </summary>
        void GameEndListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            // The desk number again comes from the handle code; that desk's status goes back to
            // DESK_NORMAL.
            byte deskNo = (byte)handleCode;
            DeskInfoModule.Instance.SetDeskStatus(deskNo, E_DeskStation.DESK_NORMAL);
            // The consumer is told before match-room users are unseated, so during the callback
            // the desk's players still show their seats.
            if (AssetConsumer())
            {
                consumercs.OnGameEndMessage(deskNo);
            }

            //比赛场
            if (IsMatchRoom)
            {
                // In match rooms every user of the finished desk is reset to desk 255, seat 255
                // and USER_LOOK_STATE.
                List<IUserInfo> userList = UserInfoModule.Instance.FindDeskUser(deskNo);
                for (int i = 0; i < userList.Count; i++)
                {
                    IUserInfo user = userList[i];
                    user.LogicSeat = 255;
                    user.DeskNo = 255;
                    user.UserState = ShareData.UserState.USER_LOOK_STATE;
                }
            }
        }

        /// <summary>
        /// 及时更新（暂时不知道有什么用）
        /// </summary>
        /// <param name="package"></param>
        void InstantUpdateListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            byte[] data = package.GetData();
            int len = data.Length;
            MSG_GR_R_InstantUpdate rInstant = new MSG_GR_R_InstantUpdate();
            //大小断言
            if (!HNNetToolKit.Instance.AssertSize(len, rInstant.GetType()))
            {
                return;
            }
            rInstant = (MSG_GR_R_InstantUpdate)HNNetToolKit.Instance.BytesToStruct(data, rInstant.GetType());

            IUserInfo user = UserInfoModule.Instance.FindUser(rInstant.dwUserID);

            if (user != null)
            {
                // Money and points grow by the packet's deltas, and only users already known
                // locally are changed.
                user.Money += rInstant.dwMoney;
                user.GamePoint += rInstant.dwPoint;
            }

            // The local player's PersonalData copies the new totals from the module's user.
            if (user != null && user.UserID == PersonalData.Instance.UserInfo.UserID)
            {
                PersonalData.Instance.UserInfo.Money = user.Money;
                PersonalData.Instance.UserInfo.GamePoint = user.GamePoint;
            }
        }


        /// <summary>
        /// 大厅聊天监听
        /// </summary>
        /// <param name="package"></param>
        void RoomChatListen(IProtocol package)
        {
            MSG_GR_RS_NormalTalk msg = new MSG_GR_RS_NormalTalk();
            // The body must match MSG_GR_RS_NormalTalk's size, or the message is dropped.
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), msg.GetType()))
            {
                return;
            }
            msg = (MSG_GR_RS_NormalTalk)HNNetToolKit.Instance.BytesToStruct(package.GetData(), msg.GetType());
            string txt = HNNetToolKit.Instance.SbyteArrayToString(msg.szMessage);

            HNRoomChatEvent evt = new HNRoomChatEvent();
            evt.SendUid = msg.dwSendID;
            evt.TargetId = msg.dwTargetID;
            evt.defaultIndex = msg.nDefaultIndex;
            evt.msg = txt;
            // InGame false marks room-level chat, while GameNormalChatListen marks game-frame chat
            // as true.
            evt.InGame = false;
            PushEvent(evt);

        }

        /// <summary>
        /// logo更换监听
        /// </summary>
        /// <param name="package"></param>
        void LogoChangeListen(IProtocol package)
        {
            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            byte[] data = package.GetData();
            int len = data.Length;
            MSG_GR_AvatarChange avator = new MSG_GR_AvatarChange();
            //大小断言
            if (!HNNetToolKit.Instance.AssertSize(len, avator.GetType()))
            {
                return;
            }
            avator = (MSG_GR_AvatarChange)HNNetToolKit.Instance.BytesToStruct(data, avator.GetType());
            IUserInfo user = UserInfoModule.Instance.FindUser(avator.dwUserID);
            if (user == null)
            {
                return;
            }
            // Only the logo id changes, and no event or broadcast announces it.
            user.LogoID = (int)avator.nNewLogoID;
        }


        /// <summary>
        /// 踢人监听
        /// </summary>
        /// <param name="package"></param>
        void KickingPlayerListen(IProtocol package)
        {

            uint mainID = ((INetHead)package).MainID;
            uint assID = ((INetHead)package).AssID;
            uint handleCode = ((INetHead)package).HandleCode;
            byte[] data = package.GetData();
            int len = data.Length;
            MSG_GR_S_CutUser cutUser = new MSG_GR_S_CutUser();
            //大小断言
            if (!HNNetToolKit.Instance.AssertSize(len, cutUser.GetType()))
            {
                return;
            }
            cutUser = (MSG_GR_S_CutUser)HNNetToolKit.Instance.BytesToStruct(data, cutUser.GetType());
            IUserInfo user = UserInfoModule.Instance.FindUser(cutUser.dwTargetID);
            if (user == null)
            {
                return;
            }
        }

        #endregion

        #region 比赛场
        /// <summary>
        /// 用户请求加入比赛
        /// </summary>
        public void RequestJoinMatch()
        {
            MSG_GR_ContestApply apply = new MSG_GR_ContestApply();
            apply.iUserID = PersonalData.Instance.UserInfo.UserID;
            // Sends the same message as RequestCancleMatch, differing only in iTypeID: 0 here, 1
            // there. JoinMatchListen receives the reply to either request.
            apply.iTypeID = 0;
            SendData(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_CONTEST_APPLY, apply);
            HNLogger.Log("请求加入比赛", "RoomSocketBase", "RequestJoinMatch");

        }
        /// <summary>
        /// 用户请求取消加入比赛
        /// </summary>
        public void RequestCancleMatch()
        {
            MSG_GR_ContestApply apply = new MSG_GR_ContestApply();
            apply.iUserID = PersonalData.Instance.UserInfo.UserID;
            apply.iTypeID = 1;
            SendData(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_CONTEST_APPLY, apply);
            HNLogger.Log("请求退出比赛", "RoomSocketBase", "RequestCancleMatch");
        }

        public void RequestMatchInfo()
        {

        }


        void AddContestListen()
        {
            //用户比赛消息
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_CONTEST_CHANGE,new PrecessPackage(UserContest));
            //换桌通知
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_CONTEST_NOTE, new PrecessPackage(ContestChangeRoom));
            //结算消息
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_CONTEST_OVER, new PrecessPackage(ContestOver));
            //踢出消息
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_CONTEST_KICK, new PrecessPackage(ContestKick));
            //结束等待消息
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_CONTEST_WAITOVER, new PrecessPackage(ContestWaitOver));
            //下发比赛信息
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_CONTEST_INIT, new PrecessPackage(ContestInit));

            // The apply result is registered under ASS_GR_USER_ACTION, the same main id the apply
            // request is sent on.
            AddProcess(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_CONTEST_APPLY, new PrecessPackage(JoinMatchListen));
            AddProcess(MainId.MDM_GR_ROOM, Cmd.ASS_GR_CONTEST_INFO, new PrecessPackage(ContestNotice));
        }

        /// <summary>
        /// 加入比赛或取消结果回复
        /// </summary>
        /// <param name="?"></param>
        void JoinMatchListen(IProtocol package)
        {
            MSG_GR_ContestApplyResult result = new MSG_GR_ContestApplyResult();

            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), result.GetType()))
            {
                return;
            }


            result = (MSG_GR_ContestApplyResult)HNNetToolKit.Instance.BytesToStruct(package.GetData(), result.GetType());

            HNRoomJoinMatchEvent evt = new HNRoomJoinMatchEvent();
            // The whole decoded result struct goes into the event; listeners read its fields
            // themselves.
            evt.res = result;
            PushEvent(evt);


        }

        /// <summary>
        /// 用户比赛【返回100名用户比赛】(里面会使消息号混乱)
        /// </summary>
        /// <param name="package"></param>
        void UserContest(IProtocol package)
        {
            MSG_GR_ContestChange contestChange = new MSG_GR_ContestChange();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), contestChange.GetType()))
            {
                return;
            }
            contestChange = (MSG_GR_ContestChange)HNNetToolKit.Instance.BytesToStruct(package.GetData(), contestChange.GetType());
            IUserInfo user = UserInfoModule.Instance.FindUser(contestChange.dwUserID);
            if (user != null)
            {
                user.MatchRankNum = contestChange.iRankNum;
                user.MatchRemainpeople = contestChange.iRemainPeople;
                user.MatchScore = contestChange.i64ContestScore;
                // The count shown is one more than the server's iContestCount, so 2 becomes 3.
                user.MatchCount = contestChange.iContestCount + 1;

            }
            // Compared with dwUserID cast to int. The user variable is reused to point at
            // PersonalData's record, so the module copy and the personal copy are updated
            // separately.
            if (PersonalData.Instance.UserInfo.UserID == (int)contestChange.dwUserID)
            {
                user = PersonalData.Instance.UserInfo;
                user.MatchRankNum = contestChange.iRankNum;
                user.MatchRemainpeople = contestChange.iRemainPeople;
                user.MatchScore = contestChange.i64ContestScore;
                user.MatchCount = contestChange.iContestCount + 1;
            }

            string txt = HNNetToolKit.Instance.SbyteArrayToString(contestChange.szAward);

            // The event is pushed even when the user is not known locally; it carries the decoded
            // award text.
            HNRoomMatchUserInfoEvent evt = new HNRoomMatchUserInfoEvent();
            evt.UserId = (int)contestChange.dwUserID;
            evt.MatchCount = contestChange.iContestCount + 1;
            evt.MatchScore = (long)contestChange.i64ContestScore;
            evt.MatchRankNum = contestChange.iRankNum;
            evt.MatchRemainPeople = contestChange.iRemainPeople;
            evt.MatchAward = txt;
            PushEvent(evt);

        }

        /// <summary>
        /// 比赛换桌通知
        /// </summary>
        /// <param name="package"></param>
        void ContestChangeRoom(IProtocol package)
        {
            // A payload-free event; the package content is not read.
            HNRoomMatchChangeRoomEvent evt = new HNRoomMatchChangeRoomEvent();
            PushEvent(evt);
        }

        /// <summary>
        /// 消息广播(比赛开始或者结束)
        /// </summary>
        /// <param name="package"></param>
        void ContestNotice(IProtocol package)
        {
            MSG_GR_I_ContestInfo info = new MSG_GR_I_ContestInfo();
            if(!HNNetToolKit.Instance.AssertSize(package.GetDataSize(),info.GetType()))
            {
                return;
            }
            info = (MSG_GR_I_ContestInfo)HNNetToolKit.Instance.BytesToStruct(package.GetData(), info.GetType());
            // Only iContestBegin equal to 1 counts as a start; any other value is reported as not
            // begun.
            bool isBegin = info.iContestBegin == 1;
            HNRoomMatchInfoBroadcastEvent evt = new HNRoomMatchInfoBroadcastEvent();
            evt.isBegin = isBegin;
            evt.PeopleNum = info.iContestNum;
            PushEvent(evt);
        }


        /// <summary>
        /// 结算消息
        /// </summary>
        /// <param name="package"></param>
        void ContestOver(IProtocol package)
        {
            MSG_GR_ContestAward award = new MSG_GR_ContestAward();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), award.GetType()))
            {
                return;
            }
            award = (MSG_GR_ContestAward)HNNetToolKit.Instance.BytesToStruct(package.GetData(), award.GetType());
            IUserInfo user = UserInfoModule.Instance.FindUser(award.dwUserID);
            if (user != null)
            {
                // The award fields change on the module user and on PersonalData independently;
                // the event follows either way.
                user.MatchAward = award.iAward;
                user.MatchAwardType = award.iAwardType;
            }
            if (PersonalData.Instance.UserInfo.UserID == (int)award.dwUserID)
            {

                PersonalData.Instance.UserInfo.MatchAward = award.iAward;
                PersonalData.Instance.UserInfo.MatchAwardType = award.iAwardType;
            }
            HNRoomMatchOverEvent evt = new HNRoomMatchOverEvent();
            evt.UserId = (int)award.dwUserID;
            evt.Award = award.iAward;
            evt.AwardType = award.iAwardType;
            PushEvent(evt);
        }

        

        /// <summary>
        /// 踢人消息
        /// </summary>
        /// <param name="package"></param>
        void ContestKick(IProtocol package)
        {
            // Like the change-desk and wait-over notices, this pushes an empty event without
            // reading the package.
            HNRoomMatchKickEvent evt = new HNRoomMatchKickEvent();
            PushEvent(evt);
        }

        /// <summary>
        /// 等待结束
        /// </summary>
        /// <param name="package"></param>
        void ContestWaitOver(IProtocol package)
        {
            HNRoomMatchWaitOverEvent evt = new HNRoomMatchWaitOverEvent();
            PushEvent(evt);
        }

        /// <summary>
        /// 下发比赛信息
        /// </summary>
        /// <param name="package"></param>
        void ContestInit(IProtocol package)
        {
            MSG_GR_ContestChange contestChange = new MSG_GR_ContestChange();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), contestChange.GetType()))
            {
                return;
            }
            contestChange = (MSG_GR_ContestChange)HNNetToolKit.Instance.BytesToStruct(package.GetData(), contestChange.GetType());
            // Same layout and updates as UserContest, except that MatchScore is left alone and no
            // event is pushed.
            IUserInfo user = UserInfoModule.Instance.FindUser(contestChange.dwUserID);
            if (user != null)
            {
                user.MatchRankNum = contestChange.iRankNum;
                user.MatchRemainpeople = contestChange.iRemainPeople;
                user.MatchCount = contestChange.iContestCount + 1;

            }
            if (PersonalData.Instance.UserInfo.UserID == (int)contestChange.dwUserID)
            {
                user = PersonalData.Instance.UserInfo;
                user.MatchRankNum = contestChange.iRankNum;
                user.MatchRemainpeople = contestChange.iRemainPeople;
                user.MatchCount = contestChange.iContestCount + 1;
            }

        }

        void ContestPeople(IProtocol package)
        {
            NET_ROOM_CONTEST_PEOPLE_RESULT result = new NET_ROOM_CONTEST_PEOPLE_RESULT();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), result.GetType()))
            {
                return;
            }
            result = (NET_ROOM_CONTEST_PEOPLE_RESULT)HNNetToolKit.Instance.BytesToStruct(package.GetData(), result.GetType());

        }
        /// <summary>
        /// 下发战绩
        /// </summary>
        /// <param name="package"></param>
        void ContestRecord(IProtocol package)
        {
            if (package.GetDataSize() > 0)
            {
                List<object> list = HNNetToolKit.Instance.BytesToStructArray(package.GetData(), typeof(NET_ROOM_CONTEST_AWARD_RESULT));
            }
        }
        /// <summary>
        /// 下发奖励
        /// </summary>
        /// <param name="package"></param>
        void ContestAward(IProtocol package)
        {
            if (package.GetDataSize() > 0)
            {
                List<object> list = HNNetToolKit.Instance.BytesToStructArray(package.GetData(), typeof(NET_ROOM_CONTEST_AWARD_RESULT));
            }
        }

        void TimingInfoListen(IProtocol package)
        {

        }

        void ChangeRoomListen(IProtocol package)
        {
        }



        #endregion

        /// <summary>
        /// All events from this class go through this call to the EventCenter singleton, except
        /// DeskStationListen's, which calls it directly.
        /// </summary>
        public void PushEvent(IEvent evt)
        {
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
        }

        /// <summary>
        /// An explicit interface implementation: it is visible only through an ISocketSevice
        /// reference and forwards the base connection flag.
        /// </summary>
        bool ISocketSevice.isConnected
        {
            get
            {
                return base.isConnected;
            }
        }
    }

}
