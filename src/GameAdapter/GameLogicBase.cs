using System.Collections.Generic;
using Common;
using ShareData;
using Tools;
using ClientPlat;
using HallEvent;
using EventHandleModel;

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
        public string passWord;
        public int PlayCount;

        public GameLogicBase()
        {
            socketSevice = HNSingleton<GameListAdapter>.Instance.GetSocketSevice();
            if (socketSevice != null)
            {
                if (socketSevice.SelectedRoom != null)
                {
                    maxPlayers = (int)socketSevice.SelectedRoom.DeskUserCount;
                }
                socketSevice.SetConsumercs(this);
            }
        }

        /// <summary>
        /// 自己的信息
        /// </summary>
        public IUserInfo myInfo
        {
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
                socketSevice.SetConsumercs(this);
            }
            dealPlayerDataSelf(myInfo);
        }

        #region 子类处理
        protected virtual void dealGameStationResp(byte[] data)
        {
            HNLogger.Log("游戏状态:" + GameStatus + ",数据长度:" + data.Length, "GameLogicBase", "dealGameStationResp");
        }

        protected virtual void dealGameMessage(IProtocol package)
        {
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
            return myInfo.LogicSeat >= maxPlayers / 2;
        }

        /// <summary>
        /// 捕鱼：逻辑座位转视图座位
        /// </summary>
        public int LogicToViewSeatNoForFish(int seat)
        {
            if (IsViewTran())
            {
                return (seat + maxPlayers / 2) % maxPlayers;
            }
            return seat;
        }

        public List<string> GetAllUserNick()
        {
            List<string> list = new List<string>();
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
            dealGameMessage(package);
        }

        public void OnGameInfoMessage(byte bGameStation, byte bWaitTime, byte bWatchOther, string noticeMessage)
        {
            GameStatus = bGameStation;
            dealPlayerDataSelf(myInfo);
            dealGameInfoResp(bGameStation, bWaitTime, bWatchOther, noticeMessage);
        }

        public void OnGameStationMessage(byte[] data)
        {
            dealGameStationResp(data);
        }

        public void OnGameNotifyMessage(IProtocol package)
        {
            dealGameMessage(package);
        }

        public void OnVipDeskMessage(IProtocol package)
        {
        }

        public void OnGameBankMessage(IProtocol package)
        {
            dealGameBankResp(package);
        }

        public void OnGameQuitMessage()
        {
        }

        public bool IsVipDesk
        {
            get
            {
                return socketSevice != null && socketSevice.SelectedRoom != null && socketSevice.SelectedRoom.IsBuyRoom;
            }
        }

        public void OnVipDeskInfoMessage(int MaskterId, string Passwrod, int PlayCount)
        {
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
            if (socketSevice != null && socketSevice.GetConsumercs() == this)
            {
                socketSevice.ClearConsumercs();
            }
        }

        void PushEvent(IEvent evt)
        {
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
        }
    }
}
