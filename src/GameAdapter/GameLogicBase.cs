/*
 * Base class for a game table's client logic. It registers itself as the room socket's message
 * consumer and turns room messages into EventCenter events or calls to virtual deal* methods that
 * game subclasses override. It also wraps sending through the socket and answers seat and user
 * queries by looking up users on the player's own desk through UserInfoModule. It keeps VIP-table
 * data such as the owner id, password and game counts, and DestroySelf unregisters it, but only
 * while it is still the registered consumer.
 */
using System.Collections.Generic;
using Common;
using ShareData;
using Tools;
using ClientPlat;
using HallEvent;
using EventHandleModel;
using HNPlugin;

namespace GameAdapter
{
    /// <summary>
    /// 游戏桌子逻辑基类：注册为房间网络的消费者，接收游戏消息并转给子类
    /// </summary>
    public class GameLogicBase : ISocetConsumercs
    {
        /// <summary>
        /// 房间网络
        /// </summary>
        protected ISocketSevice socketSevice;

        /// <summary>
        /// 桌子人数
        /// </summary>
        public int maxPlayers;

        /// <summary>
        /// 游戏状态（游戏信息下发）
        /// </summary>
        public byte GameStatus;

        /// <summary>
        /// vip桌子信息
        /// </summary>
        public int MaskterId;
        /// <summary>
        /// Password of the VIP table, set by OnVipDeskInfoMessage and used by InviteJoinGame.
        /// </summary>
        public string passWord;
        /// <summary>
        /// Total games of the VIP table; UpdateRemainCount derives CurrentCount from it.
        /// </summary>
        public int PlayCount;

        public GameLogicBase()
        {
            // Without a socket service, maxPlayers stays 0 and every seat loop runs zero times.
            socketSevice = HNSingleton<GameListAdapter>.Instance.GetSocketSevice();
            if (socketSevice != null)
            {
                if (socketSevice.SelectedRoom != null)
                {
                    // The selected room's DeskUserCount becomes the seat count used by all seat
                    // loops.
                    maxPlayers = (int)socketSevice.SelectedRoom.DeskUserCount;
                }
                // Registering here lets room messages reach this object from construction on; Init
                // registers again.
                socketSevice.SetConsumercs(this);
            }
        }

        /// <summary>
        /// 自己的信息
        /// </summary>
        public IUserInfo myInfo
        {
            // Each access reads PersonalData again.
            get
            {
                return PersonalData.Instance.UserInfo;
            }
        }

        /// <summary>
        /// 初始化：注册为消费者并处理自己的信息
        /// </summary>
        public void Init()
        {
            if (socketSevice != null)
            {
                // Registering again makes this object the consumer even if another one registered
                // after it was built.
                socketSevice.SetConsumercs(this);
            }
            // myInfo must already hold the player's desk and seat.
            UpdateDeskSeat();
            // Runs after the seat update, so overrides see the current deskNo and mySeatNo.
            dealPlayerDataSelf(myInfo);
        }

        #region 子类处理
        /// <summary>
        /// The default deal* methods only log or do nothing; subclasses override them.
        /// </summary>
        protected virtual void dealGameStationResp(byte[] data)
        {
            HNLogger.Log("游戏状态:" + GameStatus + ",数据长度:" + data.Length, "GameLogicBase", "dealGameStationResp");
        }

        protected virtual void dealGameMessage(IProtocol package)
        {
            // The package must also implement INetHead, or the cast throws InvalidCastException.
            HNLogger.Log("游戏消息:" + ((INetHead)package).AssID, "GameLogicBase", "dealGameMessage");
        }

        protected virtual void dealPlayerDataSelf(IUserInfo user)
        {
        }

        protected virtual void dealGameBankResp(IProtocol package)
        {
            HNLogger.Log("银行消息:" + ((INetHead)package).AssID, "GameLogicBase", "dealGameBankResp");
        }

        protected virtual void dealGameInfoResp(byte bGameStation, byte bWaitTime, byte bWatchOther, string noticeMessage)
        {
        }
        #endregion

        #region 发送
        public void SendGameInfo()
        {
            // These send methods use socketSevice directly, so a socket service must have been
            // found at construction.
            socketSevice.SendGameInfo();
        }

        public void SendData(uint AssID)
        {
            socketSevice.SendGameData(AssID);
        }

        public void SendData(uint AssID, object structobject)
        {
            socketSevice.SendGameData(AssID, structobject);
        }

        public void SendData(uint MainID, uint AssID, object structobject)
        {
            socketSevice.SendGameData(MainID, AssID, structobject);
        }
        #endregion

        #region 用户和座位
        /// <summary>
        /// 进桌时的桌子号和自己的座位
        /// </summary>
        public int deskNo;
        public int mySeatNo;

        public void UpdateDeskSeat(int deskNo, int seat)
        {
            this.deskNo = deskNo;
            mySeatNo = seat;
        }

        /// <summary>
        /// 自己桌子上某座位的用户，没有返回null
        /// </summary>
        public IUserInfo GetUserByDeskStation(int seat)
        {
            // Uses the desk in myInfo, not the deskNo field.
            return UserInfoModule.Instance.FindUser(myInfo.DeskNo, seat);
        }

        public IUserInfo GetUserByUserID(int userId)
        {
            return UserInfoModule.Instance.FindUser(userId);
        }

        public bool PlayerIsExist(int seat)
        {
            return GetUserByDeskStation(seat) != null;
        }

        /// <summary>
        /// 每个座位是否有玩家
        /// </summary>
        public List<bool> GetExistPlayer()
        {
            List<bool> list = new List<bool>();
            // One entry for each seat from 0 to maxPlayers - 1, true where a user sits.
            for (int i = 0; i < maxPlayers; i++)
            {
                list.Add(PlayerIsExist(i));
            }
            return list;
        }

        /// <summary>
        /// 自己在上半桌时视图翻转
        /// </summary>
        public bool IsViewTran()
        {
            // Example: with 4 seats, seats 2 and 3 are in the upper half.
            return myInfo.LogicSeat >= maxPlayers / 2;
        }

        /// <summary>
        /// 捕鱼：逻辑座位转视图座位
        /// </summary>
        public int LogicToViewSeatNoForFish(int seat)
        {
            if (IsViewTran())
            {
                // Example: with 4 seats and the view flipped, seat 3 shows as (3 + 2) % 4 = 1, and
                // seat 0 as 2.
                return (seat + maxPlayers / 2) % maxPlayers;
            }
            return seat;
        }

        public List<string> GetAllUserNick()
        {
            List<string> list = new List<string>();
            // Empty seats are skipped, so list positions are not seat numbers.
            for (int i = 0; i < maxPlayers; i++)
            {
                IUserInfo user = GetUserByDeskStation(i);
                if (user != null)
                {
                    list.Add(user.NickName);
                }
            }
            return list;
        }

        /// <summary>
        /// 根据昵称取座位，没有返回-1
        /// </summary>
        public int GetLogicSeatByNickName(string nickName)
        {
            for (int i = 0; i < maxPlayers; i++)
            {
                IUserInfo user = GetUserByDeskStation(i);
                // The first matching seat wins if two users share a nickname.
                if (user != null && user.NickName == nickName)
                {
                    return i;
                }
            }
            return -1;
        }
        #endregion

        #region ISocetConsumercs
        public void OnGameStartMessage(byte DeskNo)
        {
            // Start and end messages for other desks are ignored; the sit, stand and agree
            // messages below are pushed for any desk.
            if (DeskNo == myInfo.DeskNo)
            {
                PushEvent(new HNGameStartEvent());
            }
        }

        public void OnGameEndMessage(byte DeskNo)
        {
            if (DeskNo == myInfo.DeskNo)
            {
                PushEvent(new HNGameEndEvent());
            }
        }

        public void OnUserAgreeMessage(int DeskNo, int LogicSeat, bool IsAgree)
        {
            HNRoomUserAgreeEvent evt = new HNRoomUserAgreeEvent();
            evt.DeskNo = DeskNo;
            evt.LogicSeat = LogicSeat;
            evt.IsAgree = IsAgree;
            PushEvent(evt);
        }

        public void OnUserSitMessage(int UserID, int DeskNo, int LogicSeat, UserState UserState)
        {
            PushEvent(new HNRoomUserSitEvent(UserID, DeskNo, LogicSeat, UserState));
        }

        /// <summary>
        /// This method, OnUserCutMessage, OnVipDeskMessage, OnGameQuitMessage and the match
        /// callbacks below are empty, so those messages go no further.
        /// </summary>
        public void OnQueueUserSitMessage(byte deskNo, int[] Users, int[] stations, int len)
        {
        }

        public void OnUserUpMessage(int UserID, int DeskNo, int LogicSeat, UserState UserState)
        {
            PushEvent(new HNRoomUserUpEvent(UserID, DeskNo, LogicSeat, UserState));
        }

        public void OnUserCutMessage(int dwUserID)
        {
        }

        public void OnKickPlayerMessage(IProtocol package)
        {
            // Kick messages take the same path as ordinary game messages.
            dealGameMessage(package);
        }

        public void OnGameInfoMessage(byte bGameStation, byte bWaitTime, byte bWatchOther, string noticeMessage)
        {
            // GameStatus is stored before the handlers run, so they and later station handling see
            // the new value.
            GameStatus = bGameStation;
            dealPlayerDataSelf(myInfo);
            dealGameInfoResp(bGameStation, bWaitTime, bWatchOther, noticeMessage);
        }

        public void OnGameStationMessage(byte[] data)
        {
            // The station bytes are passed on unparsed to the subclass.
            dealGameStationResp(data);
        }

        public void OnGameNotifyMessage(IProtocol package)
        {
            // 房间把银行主消息的其它回复也当作通知送来：它们是桌子银行的回复
            if (package.MainID == MainId.MDM_BANK)
            {
                // Returning here keeps bank packages out of dealGameMessage.
                dealGameBankResp(package);
                return;
            }
            dealGameMessage(package);
        }

        public void OnVipDeskMessage(IProtocol package)
        {
        }

        public void OnGameBankMessage(IProtocol package)
        {
            // Bank messages from this callback and bank-tagged notifications reach the same
            // handler.
            dealGameBankResp(package);
        }

        public void OnGameQuitMessage()
        {
        }

        public bool IsVipDesk
        {
            get
            {
                // False when there is no socket service or no selected room.
                return socketSevice != null && socketSevice.SelectedRoom != null && socketSevice.SelectedRoom.IsBuyRoom;
            }
        }

        public void OnVipDeskInfoMessage(int MaskterId, string Passwrod, int PlayCount)
        {
            // Stores the owner, password and total game count that IsMaskter, InviteJoinGame and
            // UpdateRemainCount read.
            this.MaskterId = MaskterId;
            this.passWord = Passwrod;
            this.PlayCount = PlayCount;
        }
        #endregion

        #region IGameMatch
        public bool IsMatchRoom
        {
            get
            {
                // False when no socket service was found.
                return socketSevice != null && socketSevice.IsMatchRoom;
            }
        }

        public void OnMatchNotice(bool isBegin, int MatchPeople)
        {
        }

        public void OnUserMatchInfo(int UserId, int MatchCount, long MatchScore, int RankNum, int RemainPeople, string Award)
        {
        }

        public void OnMatchOver(int UserId, int Award, int AwardType)
        {
        }

        public void OnMatchKick()
        {
        }

        public void OnMatchWaitOver()
        {
        }
        #endregion

        /// <summary>
        /// 销毁：不再接收房间消息
        /// </summary>
        public virtual void DestroySelf()
        {
            // Clears the consumer only when it is still this object, so a logic registered later
            // keeps receiving messages.
            if (socketSevice != null && socketSevice.GetConsumercs() == this)
            {
                socketSevice.ClearConsumercs();
            }
        }

        protected void PushEvent(IEvent evt)
        {
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
        }

        #region 桌子、昵称、vip局数、请求（斗地主用）
        /// <summary>
        /// vip桌子：剩余局数和当前第几局（收到剩余局数时更新）
        /// </summary>
        public int RemainCount;
        public int CurrentCount;

        /// <summary>
        /// 从自己的信息更新桌号和座位
        /// </summary>
        public void UpdateDeskSeat()
        {
            UpdateDeskSeat(myInfo.DeskNo, myInfo.LogicSeat);
        }

        public int GetMySeatNo()
        {
            return mySeatNo;
        }

        /// <summary>
        /// 座位上玩家的id，没有返回-1
        /// </summary>
        public int GetUserID(int seat)
        {
            IUserInfo user = GetUserByDeskStation(seat);
            return user == null ? -1 : user.UserID;
        }

        /// <summary>
        /// 本桌玩家的座位，没有返回-1
        /// </summary>
        public int GetLogicSeatByUserID(int userId)
        {
            for (int i = 0; i < maxPlayers; i++)
            {
                if (GetUserID(i) == userId)
                {
                    return i;
                }
            }
            return -1;
        }

        public string GetNickNamebyLogicSeat(int seat)
        {
            IUserInfo user = GetUserByDeskStation(seat);
            // Returns an empty string when no user sits there.
            return user == null ? string.Empty : user.NickName;
        }

        public string GetNickNameByUid(int userId)
        {
            IUserInfo user = GetUserByUserID(userId);
            // The lookup is by id alone, with no desk number.
            return user == null ? string.Empty : user.NickName;
        }

        public bool IsNoCheat
        {
            // Reads the socket's setting, and is false without a socket service.
            get { return socketSevice != null && socketSevice.IsNoCheat; }
        }

        public bool IsQueueGame
        {
            get { return socketSevice != null && socketSevice.IsQueueGame; }
        }

        public bool IsMaskter
        {
            // MaskterId keeps its default until OnVipDeskInfoMessage sets it.
            get { return MaskterId == myInfo.UserID; }
        }

        /// <summary>
        /// vip桌子已开始第一局
        /// </summary>
        public bool VipStart
        {
            // Example with UpdateRemainCount: a PlayCount of 8 with 5 remaining gives CurrentCount
            // 3, so the first game has begun.
            get { return CurrentCount > 0; }
        }

        public bool IsFullPeople
        {
            // True only when every seat is occupied; with maxPlayers 0 the list is empty, and
            // TrueForAll returns true.
            get { return GetExistPlayer().TrueForAll(exist => exist); }
        }

        public bool GameIsPlaying()
        {
            // Only the player's own state is checked, not the other players'.
            return myInfo.UserState == UserState.USER_PLAY_GAME;
        }

        public void UpdateRemainCount(int remainCount)
        {
            RemainCount = remainCount;
            // Example: a PlayCount of 8 with remainCount 8 gives CurrentCount 0, so VipStart stays
            // false until the count drops.
            CurrentCount = PlayCount - remainCount;
            HNGameUpdateVipRemainCountEvent evt = new HNGameUpdateVipRemainCountEvent();
            evt.RemainCount = remainCount;
            PushEvent(evt);
        }

        /// <summary>
        /// vip桌子打完所有局：不再有剩余局数
        /// </summary>
        public void OnVipEnd()
        {
            // Only RemainCount is reset; CurrentCount keeps its last value, and no event is
            // pushed.
            RemainCount = 0;
        }

        public void SendChatMessage(string msg, int defaultIndex, int targetId)
        {
            socketSevice.SendChatMessage(msg, targetId, defaultIndex);
        }

        public void RequestDissolve()
        {
            // Sends the player's own desk and user id taken from myInfo.
            socketSevice.RequestDissolve(myInfo.DeskNo, myInfo.UserID);
        }

        public void RequestAgreeDissolve(bool isAgree)
        {
            socketSevice.RequestAgreeDissolve(isAgree);
        }

        public void RequestNextGame()
        {
            // The next game is requested by sending the room's agree-game request.
            socketSevice.RequestAgreeGame();
        }

        /// <summary>
        /// 邀请好友：分享vip桌子的房间密码
        /// </summary>
        public void InviteJoinGame()
        {
            // The message is the configured share text followed by this table's password, and the
            // configured URL goes with it.
            string content = string.Format("{0} 房间密码:{1}", HNSingleton<FeatureConfig>.Instance.ShareContent, passWord);
            HNBehaviourSingleton<HNSocialManager>.Instance.OpenShare(content, HNSingleton<FeatureConfig>.Instance.ShareUrl);
        }
        #endregion
    }
}
