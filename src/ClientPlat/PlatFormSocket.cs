/*
 * Runs the client's hall connection as a lazily created singleton on top of PlatSocketTemplate. It
 * first asks a LoginCenterSever for the hall address, connects there, and then builds requests and
 * decodes replies for login, registration, game and room lists, sign-in, ranking, agents, matches
 * and VIP desks. Every reply handler is either bound to a main/assistant ID pair in BindListen
 * during construction or passed to SendData with its request, so handlers exist before any packet
 * arrives. Handlers turn payload bytes into structs through HNNetToolKit, most after an AssertSize
 * check that silently drops mismatched packets. They then update shared state in PersonalData,
 * GameInfoModule and RoomInfoModule and publish HallEvent objects through EventCenter, while room
 * population changes and system notices also go to two local delegate events. Free destroys the
 * instance and clears those events, and once UIQuitGameControl.IsQuitGame is set, Instance returns
 * null instead of building a new socket.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Common;
using Tools;
using ShareData;
using EventHandleModel;
using DataModel;
using AssetsManager;
/// <summary>
/// 平台登录
/// </summary>
namespace ClientPlat
{
    /// <summary>
    /// Constructed with HNSocketType.HALL, so connecting, SendData, AddProcess and dispatch of
    /// incoming packets come from PlatSocketTemplate. This class supplies the hall's message
    /// handlers, the request builders and the events they publish.
    /// </summary>
    public class PlatFormSocket : PlatSocketTemplate
    {
        /// <summary>
        /// Backing field for Instance. Instance sets it lazily on first access and Free resets it
        /// to null.
        /// </summary>
        private static PlatFormSocket instance = null;

        /// <summary>
        /// 在线人数改变委托
        /// </summary>
        public delegate void RoomPeopleChange(uint roomID, uint OnlineCount);
        /// <summary>
        /// Multicast delegate fed only by RoomPopulationListen through OnRoomPeopleChangeMessage.
        /// It stays null while nobody is subscribed, which is why every invocation checks it first.
        /// </summary>
        private event RoomPeopleChange peoplechange = null;
        /// <summary>
        /// 系统信息改变委托
        /// </summary>
        /// <param name="notice"></param>
        public delegate void SysNotice(string notice);
        /// <summary>
        /// Receives the decoded notice text from SystemNoticeListen. ClearSysNoticeEvent and
        /// DestroySelf reset it to null.
        /// </summary>
        private event SysNotice SysNoticeProcess = null;

        /// <summary>
        /// 添加游戏中房间人数变化事件
        /// </summary>
        /// <param name="e"></param>
        public void AddRoomPeopleChangeEvent(RoomPeopleChange e)
        {
            this.peoplechange += e;
        }
        /// <summary>
        /// 移除游戏中房间人数变化事件
        /// </summary>
        /// <param name="e"></param>
        public void RemoveRoomPeopleChangeEvent(RoomPeopleChange e)
        {
            this.peoplechange -= e;
        }
        /// <summary>
        /// 清除游戏中房间人数变化事件
        /// </summary>
        public void ClearRoomPeopleChangeEvent()
        {
            // Drops every subscriber at once rather than one by one. DestroySelf calls this so
            // handlers do not outlive the socket.
            this.peoplechange = null;
        }

        /// <summary>
        /// Called only for rooms already present in RoomInfoModule, and only after their
        /// OnlineCount and VirtualUserCount have been written. Subscribers can therefore read the
        /// new values from the room object as well as from the arguments.
        /// </summary>
        private void OnRoomPeopleChangeMessage(uint roomID, uint OnlineCount)
        {
            if (this.peoplechange != null)
            {
                this.peoplechange(roomID,OnlineCount);
            }
        }

        /// <summary>
        /// 添加系统通知事件
        /// </summary>
        /// <param name="e"></param>
        public void AddSysNoticeEvent(SysNotice e)
        {
            // The argument is logged through ToString before it is added, so passing null throws
            // here instead of being ignored.
            HNLogger.Log("PlatFormSocket-->OnSysNoticeMessage-->AddSysNoticeEvent==>" + e.ToString());
            this.SysNoticeProcess += e;
        }
        /// <summary>
        /// 移除系统通知事件
        /// </summary>
        /// <param name="e"></param>
        public void RemoveSysNoticeEvent(SysNotice e)
        {
            this.SysNoticeProcess -= e;
        }
        /// <summary>
        /// 清除系统通知事件
        /// </summary>
        public void ClearSysNoticeEvent()
        {
            this.SysNoticeProcess = null;
        }

        /// <summary>
        /// 系统通知事件响应
        /// </summary>
        /// <param name="notice"></param>
        private void OnSysNoticeMessage(string notice)
        {
            // With no subscriber, the notice is only logged and then dropped. It is not kept for
            // subscribers that register later.
            if (this.SysNoticeProcess != null)
            {
                this.SysNoticeProcess(notice);
            }
            else
            {
                HNLogger.Log("PlatFormSocket-->OnSysNoticeMessage-->SysNoticeProcess==null");
            }
        }

        #region  实例
        /// <summary>
        /// 单例
        /// </summary>
        public static PlatFormSocket Instance
        {
            get
            {
                // The socket is created on first access. After Free has nulled the field, the next
                // access builds a fresh socket with a new login center and new handler bindings.
                if (instance == null)
                {
                    // Once quitting has begun, no new socket is made, so any caller of Instance
                    // must handle null during shutdown.
                    if (UIQuitGameControl.IsQuitGame)
                    {
                        HNLogger.Log("程序已经退出，不再创建对象,返回 NULL!", "PlatFormSocket", "Instance");
                        return null;
                    }
                    instance = new PlatFormSocket();
                }
                return instance;
            }
        }

        private LoginCenterSever loginCenter;

        /// <summary>
        /// Registers LoginCenterSeverState as the login center's finished callback, then binds all
        /// fixed reply handlers through BindListen. This happens before any connection is opened,
        /// so no hall reply can arrive without a handler.
        /// </summary>
        private PlatFormSocket() : base(HNSocketType.HALL)
        {
            this.loginCenter = new LoginCenterSever();
            this.loginCenter.AddFinishedMission(this.LoginCenterSeverState);
            this.BindListen();
            this.Priority = 1;
        }
        #endregion

        #region 登录中心
        /// <summary>
        /// 连接登录中心服务器
        /// </summary>
        public void StartConnectCenterSever()
        {
            // Clearing before adding keeps exactly one callback registered, so repeated calls do
            // not stack handlers and fire LoginCenterSeverState several times. This relies on
            // loginCenter still existing, and it becomes null after a successful lookup.
            this.loginCenter.ClearFinishedMission();
            this.loginCenter.AddFinishedMission(this.LoginCenterSeverState);
            this.loginCenter.ConnectSever();
        }

        /// <summary>
        /// 登录中心服务器状态
        /// </summary>
        /// <param name="state"></param>
        private void LoginCenterSeverState(bool state,string address=null ,int port=0)
        {
            // The callback is removed first, so this result is handled once even if the login
            // center reports again.
            this.loginCenter.ClearFinishedMission();
            string t = string.Format("login center sever finished ->state:{0},address:{1},port:{2}",state,address,port);
            HNLogger.Log(t,"PlatFormSocket","LoginCenterSeverState");

            // The lookup result is published for both success and failure, and before any hall
            // connection is started, so listeners learn the outcome first.
            HallEvent.HNHallLoginCenterResultEvent result = new HallEvent.HNHallLoginCenterResultEvent();
            result.Result = state;
            result.Tip = "登录中心服务器结果回调";
            EventCenter.Instance.TriggerEvent(result);

            // Only a successful lookup sets the hall address, connects to it and destroys the
            // login center; on failure the center is kept, so StartConnectCenterSever can try again.
            if (state)
            {
                this.SetSeverAddress(address,port);
                this.ConnectSever();
                // By this point SetSeverAddress has copied the address and ConnectSever has been
                // started, so the hall connection no longer needs the login center.
                DestroyLoginCenter();  
            }
        }

        /// <summary>
        /// The null check makes a second call harmless. After it, loginCenter stays null for the
        /// rest of this instance's life.
        /// </summary>
        private void DestroyLoginCenter()
        {
            if (this.loginCenter != null)
            {
                this.loginCenter.DestroySelf();
                this.loginCenter = null;
            }
        }
        #endregion

        #region 重写
        /// <summary>
        /// 连接大厅状态
        /// </summary>
        /// <param name="State"></param>
        protected override void ConnectedSeverState(bool State)
        {
            // Base handling runs before the hall event is published, so listeners see the socket's
            // connection state already updated.
            base.ConnectedSeverState(State);
            this.ConnectPlatCallback(State);
        }

        /// <summary>
        /// Publishes HNHallConnectEvent tagged HALL with the raw connect result. Login also
        /// publishes this event with false when it finds the socket disconnected.
        /// </summary>
        private void ConnectPlatCallback(bool State)
        {
            string cb_str = "connect plat sever state:" + State.ToString();
            HNLogger.Log(cb_str,"PlatFormSocket","ConnectPlatCallback");

            HallEvent.HNHallConnectEvent connectEvent = new HallEvent.HNHallConnectEvent();
            connectEvent.ConnectState = State;
            connectEvent.Type = HNSocketType.HALL;
            EventHandleModel.EventCenter.Instance.TriggerEvent(connectEvent);
        }

        protected override void LoginSeverState(bool State)
        {
            // Base state handling comes first, then LoginPlatCallback publishes
            // HNHallLoginSeverEvent with the same flag.
            base.LoginSeverState(State);
            this.LoginPlatCallback(State);
        }

        private void LoginPlatCallback(bool State)
        {
            string cb_str = "login plat sever state:" + State.ToString();
            HNLogger.Log(cb_str);

            HallEvent.HNHallLoginSeverEvent loginEvent = new HallEvent.HNHallLoginSeverEvent();
            loginEvent.LoginState = State;
            loginEvent.Type = HNSocketType.HALL;

            EventCenter.Instance.TriggerEvent(loginEvent);
        }
        #endregion

        #region 签到
        /// <summary>
        /// Sends a sign-in request with no body. The reply arrives at SignListen, which
        /// AddSignListen bound during construction.
        /// </summary>
        public void Sign()
        {
            this.SendData(PLATFORM_TYPES.MAIN_PLAZZ_SIGN, PLATFORM_TYPES.ASS_C_S_DOSIGN__);
        }

        /// <summary>
        /// Queries the sign-in status without a body. The reply is decoded by
        /// checkSignDataListener.
        /// </summary>
        public void CheckSignData()
        {
            this.SendData(PLATFORM_TYPES.MAIN_PLAZZ_SIGN, PLATFORM_TYPES.ASS_C_S_DOSIGN_CHECK__);
        }
        #endregion
        #region 请求游戏类型列表 游戏名称列表
        /// <summary>
        /// 请求游戏类型
        /// </summary>
        public void RequestGameListInfo()
        {
            if (GameConfig.DebugModule)
            {
                HNLogger.Log("请求游戏列表信息","PlatFormSocket","RequestGameListInfo");
            }
            // Kind lists come back under ASS_GP_LIST_KIND to GameKindListListen. Name lists come
            // back under ASS_GP_LIST_NAME to GameNameListListen, which publishes the finished
            // event.
            this.SendData(PLATFORM_TYPES.MAIN_GP_LIST, PLATFORM_TYPES.ASS_GP_LIST_KIND);//请求游戏类型
        }

        /// <summary>
        /// 请求游戏房间列表
        /// </summary>
        /// <param name="uKindID"></param>
        /// <param name="uNameID"></param>
        public void RequestRoomListInfo(uint uKindID ,uint uNameID )
        {
            if (GameConfig.DebugModule)
            {
                string t = string.Format("请求房间列表：[uKindID:{0},uNameID:{1}]",uKindID,uNameID);
                HNLogger.Log(t,"PlatFormSocket","RequestRoomListInfo");
            }
            // The room cache is emptied before asking, because GameRoomListListen only appends. A
            // reply may also span several packets before the finish handle code arrives.
            RoomInfoModule.Instance.Clear();

            MSG_GP_SR_GetRoomStruct roomStruc;
            roomStruc = new MSG_GP_SR_GetRoomStruct();
            roomStruc.uKindID = uKindID;
            roomStruc.uNameID = uNameID;
            // The same struct type is what GameRoomListListen skips at the start of each reply
            // before the room records.
            this.SendData(PLATFORM_TYPES.MAIN_GP_LIST, PLATFORM_TYPES.ASS_GP_LIST_SERVER, roomStruc);
        }

        /// <summary>
        /// 请求游戏房间列表
        /// </summary>
        /// <param name="uNameID"></param>
        public void RequestRoomListInfo(uint uNameID)
        {
            // The kind ID is taken from the cached game name, so GameNameListListen must already
            // have stored this name ID. An unknown ID is only logged and nothing is sent.
            INameInfo nameinfo = GameInfoModule.Instance.FindGameNameByNameID(uNameID);
            if (nameinfo == null)
            {
                string t = string.Format("no find  NameInfo:{0}",uNameID);
                HNLogger.Log(t,"PlatFormSocket","RequestRoomListInfo");
                return;
            }
            this.RequestRoomListInfo(nameinfo.KindID, nameinfo.NameID);
        }
        #endregion

        #region 排行榜
        public void RequestRankListInfo()
        {
            MSG_GP_PaiHangBang_In rankIn;
            rankIn = new MSG_GP_PaiHangBang_In();
            rankIn.count = 20;//请求数量top20
            rankIn.type = 0;//0为财富榜, 1为武力榜 
            // Sent with numeric main and assistant IDs, with RankListlisten as the reply handler
            // for this request rather than a binding in BindListen.
            this.SendData(133u, 0u, rankIn, this.RankListlisten);
        }
        #endregion

        #region 消息监听
        /// <summary>
        /// Called once, from the constructor. Each AddProcess pairs a main ID and an assistant ID
        /// with the handler that the base class calls for matching packets. The helper calls at the
        /// end add the sign-in, login, registration and VIP desk bindings.
        /// </summary>
        private void BindListen()
        {
            AddProcess(PLATFORM_TYPES.MAIN_GP_LIST, PLATFORM_TYPES.ASS_GP_LIST_KIND, this.GameKindListListen);
            AddProcess(PLATFORM_TYPES.MAIN_GP_LIST, PLATFORM_TYPES.ASS_GP_LIST_NAME, this.GameNameListListen);
            AddProcess(PLATFORM_TYPES.MAIN_GP_LIST, PLATFORM_TYPES.ASS_GP_LIST_CHANGE, this.RoomPopulationListen);
            AddProcess(PLATFORM_TYPES.MAIN_GP_LIST, PLATFORM_TYPES.ASS_GP_LIST_SERVER, this.GameRoomListListen);

            AddProcess(PLATFORM_TYPES.MAINU_MANAGE_NOTICE, PLATFORM_TYPES.ASS_GR_SYS_GG_RS, this.SystemNoticeListen);

            // Bound by numeric IDs. LoginPeopleCount only logs the count it decodes and publishes
            // nothing.
            AddProcess(119u, 1u, this.LoginPeopleCount);

            AddSignListen();

            ReadyToLogin();
            ReadyToRegister();
            AddCreateRoomListener();
        }

        #region 签到消息
        private void AddSignListen()
        {
            AddProcess(PLATFORM_TYPES.MAIN_PLAZZ_SIGN, PLATFORM_TYPES.ASS_C_S_DOSIGN__, this.SignListen);
            AddProcess(PLATFORM_TYPES.MAIN_PLAZZ_SIGN, PLATFORM_TYPES.ASS_C_S_DOSIGN_CHECK__, this.checkSignDataListener);
        }
        /// <summary>
        /// Undoes AddSignListen using the same two ID pairs.
        /// </summary>
        private void RemoveSignListen()
        {
            RemoveProcess(PLATFORM_TYPES.MAIN_PLAZZ_SIGN, PLATFORM_TYPES.ASS_C_S_DOSIGN__);
            RemoveProcess(PLATFORM_TYPES.MAIN_PLAZZ_SIGN, PLATFORM_TYPES.ASS_C_S_DOSIGN_CHECK__);
        }

        #endregion

        /// <summary>
        ///  排行榜
        /// </summary>
        /// <param name="package"></param>
        private void RankListlisten(IProtocol package)
        {
            // Only handle code 1 with a payload exactly the size of MSG_GP_MoneyPaiHangBang_Result
            // is parsed. Any other reply still publishes the event, but with no items and with
            // IsSuccess never set here.
            uint handleCode = package.HandleCode;
            bool IsEqual = false;
            HallEvent.HNRankInfoEvent Rankinfoevent = new HallEvent.HNRankInfoEvent();

            if (handleCode == 1u)
            {
                MSG_GP_MoneyPaiHangBang_Result rankout = new MSG_GP_MoneyPaiHangBang_Result();//排行榜返回
                if (HNNetToolKit.Instance.AssertSize(package.GetDataSize(), rankout.GetType()))
                {
                    IsEqual = true;
                    rankout = (MSG_GP_MoneyPaiHangBang_Result)HNNetToolKit.Instance.BytesToStruct(package.GetData(), rankout.GetType());
                    string userID = PersonalData.Instance.UserInfo.NickName;
                    Rankinfoevent.IsSuccess = IsEqual;
                    // Reads 20 entries, the same count RequestRankListInfo asks for. The loop
                    // index becomes each entry's rank position, starting at 0 for the first item.
                    for (int i = 0; i < 20; i++)
                    {
                        MSG_GP_MoneyPaiHangBang_Item aa = rankout.items[i];
                        // Nicknames arrive as sbyte arrays and are converted with the same toolkit
                        // helper used for other fixed string fields.
                        string nickName = HNNetToolKit.Instance.SbyteArrayToString(aa.nickName);
                        long money = aa.i64Money;
                        HallEvent.RankItemInfo iteminfo = new HallEvent.RankItemInfo(nickName,money,i);
                        Rankinfoevent.RankItems.Add(iteminfo);

                    }
                }
            }

            // Reached on every path through this method, so listeners always get one
            // HNRankInfoEvent per reply.
            this.PushEvent(Rankinfoevent);
        }


        /// <summary>
        /// 游戏类型列表监听
        /// </summary>
        /// <param name="package"></param>
        private void GameKindListListen(IProtocol package)
        {
            uint mainID = package.MainID;
            uint assID = package.AssID;
            uint handleCode = package.HandleCode;
            byte[] userdata = package.GetData();
            int userdatasize = userdata.Length;


            // The payload is a packed array of ComKindInfo, and count covers whole records only.
            // For example, a 100-byte payload with a 24-byte record gives count 4, and the last 4
            // bytes are ignored.
            ComKindInfo port = new ComKindInfo();
			int onekind = HNNetToolKit.Instance.ObjectSize(port.GetType());
			int count = userdatasize / onekind;

            if (count > 0)
            {
                List<object> kindlist = HNNetToolKit.Instance.BytesToStructArray(userdata, port.GetType());
                for (int i = 0; i < count; i++)
                {
                    object item = kindlist[i];
                    // Items of any other type are skipped. Each kind is wrapped in KindInfo before
                    // GameInfoModule stores it.
                    if (item is ComKindInfo)
                    {
                        ComKindInfo com = (ComKindInfo)item;
                        IKindInfo info = new KindInfo(com);
                        GameInfoModule.Instance.AddGameKind(info);
                    }
                }
            }
            else
            {
                HNLogger.Log("游戏类型列表为空", "PlatFormSocket", "GameKindListListen");
            }
        }

        /// <summary>
        /// 游戏名称列表监听
        /// </summary>
        /// <param name="package"></param>
        private void GameNameListListen(IProtocol package)
        {
            uint mainID = package.MainID;
            uint assID = package.AssID;
            uint handleCode = package.HandleCode;
            byte[] userdata = package.GetData();
            int userdatasize = userdata.Length;

            ComNameInfo port = new ComNameInfo();
			int onekindsize = HNNetToolKit.Instance.ObjectSize(port.GetType());
			// Uses the same whole-record division as GameKindListListen, applied to ComNameInfo.
			int count = userdatasize / onekindsize;

            if (count > 0)
            {
                List<object> kindlist = HNNetToolKit.Instance.BytesToStructArray(userdata, port.GetType());
                for (int i = 0; i < count; i++)
                {
                    object item = kindlist[i];
                    if (item is ComNameInfo)
                    {
                        ComNameInfo com = (ComNameInfo)item;
                        INameInfo info = new NameInfo(com);
                        //只添加本地已经下载的游戏

						if (GameManager.Instance.IsFinishedGame((int)info.NameID))
						{
							GameInfoModule.Instance.AddGameName(info);
						}
                    }
                }
            }
            else
            {
                HNLogger.Log("游戏名字列表为空", "PlatFormSocket", "GameNameListListen");
            }
            // Handle code 10 marks the end of the name list. The finished event is published even
            // when this packet held no names or none of them were stored.
            if (handleCode == 10u)
            {
                HallEvent.HNHallRequestGameListFinishedEvent e = new HallEvent.HNHallRequestGameListFinishedEvent();
                this.PushEvent(e);
            }
        }
        /// <summary>
        /// 请求房间在线人数
        /// </summary>
        /// <param name="package"></param>
        private void RoomPopulationListen(IProtocol package)
        {
            uint handleCode = package.HandleCode;
            uint mainID = package.MainID;
            uint assID = package.AssID;
            byte[] userdata = package.GetData();
            int userdatasize = userdata.Length;

            // Repeats the binding's IDs as a check, so a packet with other IDs routed here changes
            // nothing.
            if (mainID == PLATFORM_TYPES.MAIN_GP_LIST && assID == PLATFORM_TYPES.ASS_GP_LIST_CHANGE)
            {
                DL_GP_RoomListPeoCountStruct port;

                port = new DL_GP_RoomListPeoCountStruct();

                int roomsize = HNNetToolKit.Instance.ObjectSize(port.GetType());

                // A payload shorter than one record is dropped without touching any room.
                if (userdatasize < roomsize)
                {
                    return;
                }

                List<object> roomlist = HNNetToolKit.Instance.BytesToStructArray(userdata, port.GetType());
                for (int i = 0; i < roomlist.Count; i++)
                {
                    object item = roomlist[i];
                    if (item is DL_GP_RoomListPeoCountStruct)
                    {

                        DL_GP_RoomListPeoCountStruct list = (DL_GP_RoomListPeoCountStruct)item;

                        // Counts for rooms not yet in RoomInfoModule are ignored. A population
                        // update that arrives before the room list is loaded therefore changes
                        // nothing.
                        IRoomInfo info = RoomInfoModule.Instance.FindRoomByRoomID(list.uID);
                        if (info != null)
                        {
							info.OnlineCount = list.uOnLineCount;
							info.VirtualUserCount =(uint)list.uVirtualUser;
                            // Subscribers receive only the room ID and online count. The virtual
                            // user count is available only on the room object.
                            OnRoomPeopleChangeMessage(list.uID,list.uOnLineCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 登录人数监听
        /// </summary>
        /// <param name="package"></param>
        private void LoginPeopleCount(IProtocol package)
        {
            int datasize = package.GetDataSize();
            ONLINEUSERSCOUNT peopleport;
            peopleport = new ONLINEUSERSCOUNT();
            // The payload must match ONLINEUSERSCOUNT exactly, otherwise nothing is logged.
            if (HNNetToolKit.Instance.AssertSize(datasize, peopleport.GetType()))
            {
                peopleport = (ONLINEUSERSCOUNT)HNNetToolKit.Instance.BytesToStruct(package.GetData(), peopleport.GetType());
                uint LogOnPeople = peopleport.uiLogonPeopCount;

                HNLogger.Log("onLinePeople:"+LogOnPeople,"PlatFormSocket","LoginPeopleCount");
            }
        }

        /// <summary>
        /// 请求游戏房间列表监听
        /// </summary>
        /// <param name="package"></param>
        private void GameRoomListListen(IProtocol package)
        {
            uint handleCode = package.HandleCode;
            uint mainID = package.MainID;
            uint assID = package.AssID;
            byte[] userdata = package.GetData();
            int userdatasize = userdata.Length;

            if (mainID == PLATFORM_TYPES.MAIN_GP_LIST && assID == PLATFORM_TYPES.ASS_GP_LIST_SERVER)
            {
                // The reply starts with a block the size of MSG_GP_SR_GetRoomStruct, the struct
                // RequestRoomListInfo sends, followed by packed ComRoomInfo records.
                MSG_GP_SR_GetRoomStruct checkstruct = new MSG_GP_SR_GetRoomStruct();
                int checksize = HNNetToolKit.Instance.ObjectSize(checkstruct.GetType());

                // Only the bytes after the header are room data. For example, a 208-byte payload
                // with an 8-byte header leaves 200 room bytes. A payload no larger than the header
                // has no rooms and is only logged.
                int roomsize = userdatasize - checksize;
                if (roomsize <= 0)
                {
                    string debug_str = string.Format("userdataszie <= 0;datasize:{0},structsize:{1}",userdatasize,checksize);
                    Debug.Log(debug_str);
                    return;
                }

                byte[] roomdata = new byte[roomsize];
                // Copies just the room records into their own buffer, so BytesToStructArray starts
                // at the first record.
                Array.Copy(userdata, checksize, roomdata, 0, roomsize);

                //room
                ComRoomInfo comRoomInfo = new ComRoomInfo();
                // A null result drops the whole packet, including any finish signal it carried.
                List<object> roomlist = HNNetToolKit.Instance.BytesToStructArray(roomdata, comRoomInfo.GetType());
                if (roomlist == null)
                {
                    return;
                }
                for (int i = 0; i < roomlist.Count; i++)
                {
                    object item = roomlist[i];
                    // Every item is cast straight to ComRoomInfo, unlike the kind and name
                    // handlers, which test the type first.
                    ComRoomInfo roomInfo = (ComRoomInfo)item;
                    IRoomInfo info = new RoomInfo(roomInfo);
                    // Rooms are appended to whatever earlier packets stored since
                    // RequestRoomListInfo cleared the module.
                    RoomInfoModule.Instance.Add(info);
                }
                // Only the packet carrying this handle code publishes the finished event, so
                // listeners act once, after all packets are stored.
                if (handleCode == PLATFORM_TYPES.ASS_GP_LIST_SERVER_FINISH)
                {
                    HallEvent.HNHallRequestRoomListFinishedEvent Finished = new HallEvent.HNHallRequestRoomListFinishedEvent();
                    this.PushEvent(Finished);
                }
            }
        }
        /// <summary>
        /// 系统公告监听
        /// </summary>
        /// <param name="package"></param>
        private void SystemNoticeListen(IProtocol package)
        {
            uint handleCode = package.HandleCode;
            uint mainID = package.MainID;
            uint assID = package.AssID;
            byte[] userdata = package.GetData();
            int userdatasize = userdata.Length;



            MSG_GR_RS_NormalTalk tak;
            tak = new MSG_GR_RS_NormalTalk();
            // Works like the room list: a header the size of MSG_GR_RS_NormalTalk is skipped and
            // the rest is the notice text.
            int structsize = HNNetToolKit.Instance.ObjectSize(tak.GetType());
            int datasize = userdatasize - structsize;
            // Only a negative length bails out. A payload exactly the header's size yields an
            // empty notice that is still dispatched.
            if (datasize < 0)
            {
                string debug_str = string.Format("SystemNoticeListen datasize < 0;datasize:{0},structsize:{1}", userdatasize, structsize);
                HNLogger.Log(debug_str, "PlatFormSocket", "SystemNoticeListen");
                return;
            }
            byte[] talkdata = new byte[datasize];
            Array.Copy(userdata, structsize, talkdata, 0, datasize);

            // Code page 936 is the Simplified Chinese GBK encoding, so every remaining byte is
            // decoded as GBK text.
            string notice = System.Text.Encoding.GetEncoding(936).GetString(talkdata);
            HNLogger.Log("SystemNoticeListen:" + notice);
            this.OnSysNoticeMessage(notice);
        }

        /// <summary>
        /// 签到数据查询
        /// </summary>
        /// <param name="package"></param>
        private void checkSignDataListener(IProtocol package)
        {
            uint mainID = package.MainID;
            uint assID = package.AssID;
            uint handleCode = package.HandleCode;

            MSG_GP_S_SIGN_CHECK_RESULT checkdata;
            checkdata = new MSG_GP_S_SIGN_CHECK_RESULT();

            byte[] userdata = package.GetData();
            // A payload that is not exactly one MSG_GP_S_SIGN_CHECK_RESULT is dropped without
            // publishing anything.
            if (!HNNetToolKit.Instance.AssertSize(userdata.Length, checkdata.GetType()))
            {
                return;
            }
            checkdata = (MSG_GP_S_SIGN_CHECK_RESULT)HNNetToolKit.Instance.BytesToStruct(userdata, checkdata.GetType());

            HallEvent.HallSignCheckResultEvent e = new HallEvent.HallSignCheckResultEvent();

            // Only iRs equal to 1 counts as already signed. Every other value gives false.
            e.isSigned = checkdata.iRs == 1;
            e.iGetMoney = checkdata.iGetMoney;
            e.byCountDay = checkdata.byCountDay;
            this.PushEvent(e); 
        }

        /// <summary>
        /// 签到监听
        /// </summary>
        /// <param name="package"></param>
        private void SignListen(IProtocol package)
        {
            uint mainID = package.MainID;
            uint assID = package.AssID;
            uint handleCode = package.HandleCode;

            MSG_GP_S_SIGN_DO_RESULT signResult;
            signResult = new MSG_GP_S_SIGN_DO_RESULT();

            byte[] userdata = package.GetData();
            // A size mismatch returns without an event, the same as the sign check.
            if (!HNNetToolKit.Instance.AssertSize(userdata.Length, signResult.GetType()))
            {
                return;
            }
            signResult = (MSG_GP_S_SIGN_DO_RESULT)HNNetToolKit.Instance.BytesToStruct(userdata, signResult.GetType());

            HallEvent.HNHallSignResultEvent e = new HallEvent.HNHallSignResultEvent();
            // iRs is passed through unchanged for listeners to interpret.
            e.iRs = signResult.iRs;
            e.iGetMoney = signResult.iGetMoney;

            this.PushEvent(e);    
        }
        #endregion

        #region 用户登录
        /// <summary>
        /// Both login handlers report through this one event, so UI code needs only
        /// HNLoginHallNoticeEvent for every login outcome.
        /// </summary>
        private void OnLoginMessage(bool IsSuccess,string tip)
        {
            HallEvent.HNLoginHallNoticeEvent notice = new HallEvent.HNLoginHallNoticeEvent();
            notice.IsSuccess = IsSuccess;
            notice.CodeTip = tip;
            EventHandleModel.EventCenter.Instance.TriggerEvent(notice);
        }

        /// <summary>
        /// Success and error replies share LoginMessageListen, which tells them apart by handle
        /// code. ASS_GP_LOGON_OTHER gets its own handler.
        /// </summary>
        private void ReadyToLogin()
        {
            this.AddProcess(PLATFORM_TYPES.MAIN_GP_LOGON, PLATFORM_TYPES.ASS_GP_LOGON_SUCCESS, LoginMessageListen);
            this.AddProcess(PLATFORM_TYPES.MAIN_GP_LOGON, PLATFORM_TYPES.ASS_GP_LOGON_ERROR, LoginMessageListen);
            this.AddProcess(PLATFORM_TYPES.MAIN_GP_LOGON, PLATFORM_TYPES.ASS_GP_LOGON_OTHER, AccountLockListen);
        }

        /// <summary>
        /// Removes the three login bindings using the same IDs ReadyToLogin added.
        /// </summary>
        private void RemoveLoginLister()
        {
            this.RemoveProcess(PLATFORM_TYPES.MAIN_GP_LOGON, PLATFORM_TYPES.ASS_GP_LOGON_SUCCESS);
            this.RemoveProcess(PLATFORM_TYPES.MAIN_GP_LOGON, PLATFORM_TYPES.ASS_GP_LOGON_ERROR);
            this.RemoveProcess(PLATFORM_TYPES.MAIN_GP_LOGON, PLATFORM_TYPES.ASS_GP_LOGON_OTHER);
        }

        public void Login(string name, string MD5psd)
        {
            // When the hall socket is not connected, this publishes a failed HNHallConnectEvent
            // and returns without building or sending anything.
            if (!PlatFormSocket.Instance.isConnected)
            {
                HNLogger.WarningInfo("PlatFormSocket.Instance.isConnected =false!!!!","LoginHall","Login");
                HallEvent.HNHallConnectEvent connectEvent = new HallEvent.HNHallConnectEvent();
                connectEvent.ConnectState = false;
                connectEvent.Type = HNSocketType.HALL;
                EventHandleModel.EventCenter.Instance.TriggerEvent(connectEvent);
                return;
            }
        
            // Strings go into fixed-size sbyte fields through Array.Copy. Each field must be at
            // least as long as the converted bytes, and any bytes of the field past the copied
            // length stay as they were.
            MSG_GP_S_LogonByNameStruct rt = new MSG_GP_S_LogonByNameStruct();//登录去；真正发送的结构体
            
            rt.uRoomVer =  (uint)4 ;//预留
			// The digital signature comes from PlatFormConfig, while name and MD5psd come from the
			// caller. The other identity fields below get fixed literal values.
			sbyte[] ssa = HNNetToolKit.Instance.StringToSbyteArray(PlatFormConfig.Instance.DigitalSignature);
			Array.Copy (ssa, rt.TML_SN, ssa.Length);
			sbyte[] ssb = HNNetToolKit.Instance.StringToSbyteArray (name);
            Array.Copy(ssb, rt.szName, ssb.Length);
            sbyte[] ssc = HNNetToolKit.Instance.StringToSbyteArray(MD5psd);
            Array.Copy(ssc, rt.szMD5Pass, ssc.Length);
            rt.gsqPs = 0x154F;
            string mathinecode = "000266-703028-103FA5-C05024-006BBE-007F50";
            sbyte[] mathine = HNNetToolKit.Instance.StringToSbyteArray(mathinecode);
            Array.Copy(mathine, rt.szMathineCode, mathine.Length);
            string cpuid = "612826255";
            sbyte[] szCpu = HNNetToolKit.Instance.StringToSbyteArray(cpuid);
            Array.Copy(szCpu, rt.szCPUID, szCpu.Length);
            string hardid = "2222222";
            sbyte[] szhar = HNNetToolKit.Instance.StringToSbyteArray(hardid);
            Array.Copy(szhar, rt.szHardID, szhar.Length);
            string card = "*";
            sbyte[] szcar = HNNetToolKit.Instance.StringToSbyteArray(card);
            Array.Copy(szcar, rt.szIDcardNo, szcar.Length);
            // iUserID of -1 is sent, since the user ID is not known until the login result is
            // parsed.
            rt.iUserID = -1;
            string vcode = "*";
            sbyte[] szvcar = HNNetToolKit.Instance.StringToSbyteArray(vcode);
            Array.Copy(szvcar, rt.szMobileVCode, szvcar.Length);
            // structsize is computed only for the log line below.
            int structsize = HNNetToolKit.Instance.ObjectSize(rt.GetType());
            string log_str = string.Format("name:{0},structSzie:{1}",name,structsize);
            HNLogger.Log(log_str, "LoginHall", "loginPlatform");

            // A second check, on ConnectState, guards the send. When it fails, only a warning is
            // logged and no login event is published.
            if (PlatFormSocket.Instance.ConnectState)
            {
                PlatFormSocket.Instance.SendData(PLATFORM_TYPES.MAIN_GP_LOGON, PLATFORM_TYPES.ASS_GP_LOGON_BY_NAME, rt);
            }
            else
            {
                HNLogger.WarningInfo(" PlatFormSocket.ConnectState=false");
            }
        }

        private void LoginMessageListen(IProtocol package)
        {

            uint mainID = package.MainID;
            uint assID = package.AssID;
            uint handleCode = package.HandleCode;
            // Only success replies carry a MSG_GP_R_LogonResult body. Error replies are reported
            // from the handle code alone.
            if (handleCode == PLATFORM_TYPES.HC_GP_LOGON_SUCCESS)
            {
                MSG_GP_R_LogonResult logonRet;
                logonRet = new MSG_GP_R_LogonResult();
                // A success reply of the wrong size returns before any notice is published, so the
                // UI gets no login event for it.
                if (!HNNetToolKit.Instance.AssertSize(package.GetData().Length, logonRet.GetType()))
                {
                    return;
                }

                logonRet = (MSG_GP_R_LogonResult)HNNetToolKit.Instance.BytesToStruct(package.GetData(), logonRet.GetType());
                // PersonalData is filled and marked connected before the notice fires, so
                // listeners can read the user's data as soon as they receive it.
                PersonalData.Instance.Init(logonRet);
                PersonalData.Instance.HallConnectState = true;
            }
            HNLogger.Log("handlecode:" + handleCode,"LoginHallLogic","LoginMessageListen");
            string log = this.ParseErrorCode(handleCode);
            string logDebug = string.Format("code:{0},text:{1}",handleCode.ToString(),log);
            HNLogger.Log(logDebug, "LoginHall", "LoginMessageListen");
            // The same handle code decides both the success flag and, through ParseErrorCode, the
            // tip text. For example, code 3 gives false with the not-found-or-wrong-password
            // message.
            this.OnLoginMessage((handleCode == PLATFORM_TYPES.HC_GP_LOGON_SUCCESS) ? true : false, log);

        }


        /// <summary>
        /// The payload is ignored. This always reports a failed login with a fixed account-lock
        /// message.
        /// </summary>
        private void AccountLockListen(IProtocol package)
        {
            string resultTip = "您好，本帐号已经在其他机器上锁机！请使用正确的机器来登录。";
            OnLoginMessage(false, resultTip);
        }

        /// <summary>
        /// Maps login handle codes to display text. Code 1 yields the success text, and unlisted
        /// codes such as 9 fall to the default, which embeds the number.
        /// </summary>
        private string ParseErrorCode(uint errorcode)
        {
            string output = "未知错误";
            switch (errorcode)
            {
                case 0:
                    output = "未知错误";
                    break;
                case 1:
                    output = "登录成功";
                    break;
                case 6:
                    output = "很抱歉，这个用户名已经有人注册了！";
                    break;
                case 5:
                    output = "您所在的 IP 地址被禁止登陆！";
                    break;
                case 2:
                    output = "登录名字错误";
                    break;
                case 3:
                    output = "用户不存在或者密码错误，请查证后再次登录";
                    break;
                case 4:
                    output = "此帐号已被禁止登录";
                    break;
                case 7:
                    output = "输入的密码错误！";
                    break;
                case 8:
                    output = "您需要在指定的 IP 地址的系统登陆";
                    break;
                case 11:
                    output = "此帐号已经登录！";
                    break;
                case 12:
                    output = "此昵称已经存在！";
                    break;
                case 13:
                    output = "内含有非法字符！";
                    break;
                case 14:
                    output = "同一IP每天只能注册20个帐号！";
                    break;
                case 20:
                    output = "您好，本帐号已经在其他机器上锁机！@请使用正确的机器来登录。";
                    break;
                case 21:
                    output = "您的电脑已经被禁止游戏,请您联系管理员！";
                    break;
                case 30:
                    output = "用户不存在";
                    break;
                case 31:
                    output = "用户已过期";
                    break;
                case 32:
                    output = "数据库操作失败";
                    break;
                case 33:
                    output = "数据库返回执行错误结果";
                    break;
                default:
                    output = string.Format("系统登录出现错误，错误码:{0}！请与管理员联系！",errorcode);
                    break;
            }
            return output;
        }


        #endregion

        #region 用户注册
        /// <summary>
        /// Registers one handler under MAIN_GP_REGISTER using the main-ID-only AddProcess overload,
        /// with no assistant ID given.
        /// </summary>
        private void ReadyToRegister()
        {
            this.AddProcess(PLATFORM_TYPES.MAIN_GP_REGISTER, RegisterListen);
        }

        private void RemoveRegisterLister()
        {
            this.RemoveProcess(PLATFORM_TYPES.MAIN_GP_REGISTER);
        }

        /// <summary>
        /// Null or empty strings leave their fields untouched. PromoterID is written only when
        /// above zero, so the default -1 and a 0 both leave iTGUserID at its initial value. The
        /// message goes out on the singleton, and the reply reaches RegisterListen.
        /// </summary>
        public void AccountRegister(string name,string md5psd,RegisterType registerType = RegisterType.NORMAL,
                                    string agency = null,int PromoterID = -1,string mobileNo = null, string szWeiXinName = null , byte  sex = 0,string szHeadUrl = null,string szUionID = null)
        {
            if (GameConfig.DebugModule)
            {
                string t = string.Format("name:{0}",name);
                HNLogger.Log(t, "RegisterLogic", "AccountRegister");
            }
                
            MSG_GP_S_Register registerMsg = new MSG_GP_S_Register();
            registerMsg.byFromPhone = 1;
            // The hardware ID always comes from Unity's SystemInfo.deviceUniqueIdentifier, not
            // from any parameter.
            String id = SystemInfo.deviceUniqueIdentifier;
			Debug.Log("hardid:"+id);
            sbyte[] sby_hardid = HNNetToolKit.Instance.StringToSbyteArray(id);
            Array.Copy(sby_hardid, registerMsg.szHardID, sby_hardid.Length);
            // The RegisterType value is written into byFastRegister as a byte.
            registerMsg.byFastRegister = (byte)registerType;
            if (!string.IsNullOrEmpty(name))
            {
    			sbyte[] sbyname = HNNetToolKit.Instance.StringToSbyteArray(name);
                Array.Copy(sbyname, registerMsg.szUserName, sbyname.Length);
            }

            if (!string.IsNullOrEmpty(mobileNo))
            {
                sbyte[] sbymobe = HNNetToolKit.Instance.StringToSbyteArray(mobileNo);
                Array.Copy(sbymobe, registerMsg.szMobileNo, sbymobe.Length);
            }

            if (!string.IsNullOrEmpty(md5psd) )
            {
                sbyte[] sbymd5 = HNNetToolKit.Instance.StringToSbyteArray(md5psd);
                Array.Copy(sbymd5, registerMsg.szPass, sbymd5.Length);
            }

			//游戏跳转微信的情况,为通用接口添加的属性
			if(registerType == RegisterType.WEIXIN || registerType == RegisterType.QQ)
			{
                // Nickname, sex, head URL and union ID are written only for WEIXIN and QQ
                // registrations. For any other type, sex is not sent even if it is passed.
                Debug.LogError("...此部分内容用于微信登录......registerType...........registerType..................registerType" + registerType);
				if(!string.IsNullOrEmpty(szWeiXinName))
				{
					sbyte[] sbyNickName = HNNetToolKit.Instance.StringToSbyteArray(szWeiXinName);
					Array.Copy(sbyNickName,registerMsg.szWeiXinName,sbyNickName.Length);
				}

				registerMsg.bBoy = sex;

				if(!string.IsNullOrEmpty(szHeadUrl))
				{
					sbyte[] sbyHeadUrl = HNNetToolKit.Instance.StringToSbyteArray(szHeadUrl);
					Array.Copy(sbyHeadUrl,registerMsg.szHeadUrl,sbyHeadUrl.Length);
				}

				if(!string.IsNullOrEmpty(szUionID))
				{
					sbyte[] sbyuionid = HNNetToolKit.Instance.StringToSbyteArray(szUionID);
					Array.Copy(sbyuionid,registerMsg.szUionID,sbyuionid.Length);
				}
			}
            
            if (!string.IsNullOrEmpty(agency))
            {
                sbyte[] sbyAgent = HNNetToolKit.Instance.StringToSbyteArray(agency);
				// The agent name goes through memcpy rather than Array.Copy like the other fields.
				HNNetToolKit.Instance.memcpy<sbyte>(registerMsg.szAgentName, sbyAgent);
            }

            if (PromoterID > 0)
            {
                registerMsg.iTGUserID = PromoterID;
            }
            PlatFormSocket.Instance.SendData(PLATFORM_TYPES.MAIN_GP_REGISTER, PLATFORM_TYPES.ASS_GP_REGISTER_ACCOUNTS, registerMsg);
        }

        private void RegisterListen(IProtocol package)
        {
            uint mainID = package.MainID;
            uint assID = package.AssID;
            uint handleCode = package.HandleCode;
            byte[] userdata = package.GetData();

            string tip = string.Empty;
            bool IsSuccess = false;
            //注册码
            string username = string.Empty;
            string password = string.Empty;

            // The handle code carries the result. Only rs_hall_register_ok has a body, which is
            // parsed back into MSG_GP_S_Register to read the user name and password.
            RegisterCode code = (RegisterCode)handleCode;
            switch (code)
            {
                case RegisterCode.rs_hall_register_ok:
                    MSG_GP_S_Register ret = new MSG_GP_S_Register();
                    // A success body of the wrong size returns without publishing any notice.
                    if (!HNNetToolKit.Instance.AssertSize(userdata.Length, ret.GetType()))
                    {
                        return;
                    }
                    ret = (MSG_GP_S_Register)HNNetToolKit.Instance.BytesToStruct(userdata, ret.GetType());
                    username = HNNetToolKit.Instance.SbyteArrayToString(ret.szUserName);
                    password = HNNetToolKit.Instance.SbyteArrayToString(ret.szPass);
                    tip = "注册成功";
                    IsSuccess = true;
                    break;
                case RegisterCode.rs_hall_register_error:
                    tip = "注册失败";
                    break;
                case RegisterCode.rs_hall_register_name_exist:
                    tip = "用户名已存在";
                    break;
                case RegisterCode.res_hall_register_promoter_error:
                    tip = "推广员id 填写错误,请重新输入";
                    break;
                case RegisterCode.res_hall_register_agency_error:
                    tip = "代理商账号填写错误,请重新输入";
                    break;
                // Unlisted codes publish a failure with an empty tip and empty credentials.
                default:
                    break;
            }

            this.OnRegisterMessage(IsSuccess, username, password, tip);
        }

        /// <summary>
        /// Forwards the credentials read from a successful reply. On failure they are empty
        /// strings.
        /// </summary>
        private void OnRegisterMessage(bool isSuccess,string username,string psd,string tip)
        {
            HallEvent.HNRegisterHallNoticeEvent notice = new HallEvent.HNRegisterHallNoticeEvent();
            notice.IsSuccess = isSuccess;
            notice.UserName = username;
            notice.PassWord = psd;
            notice.tip = tip;
            EventHandleModel.EventCenter.Instance.TriggerEvent(notice);
        }
        #endregion

		#region 代理商
		/// <summary>
		/// 请求是否存在该代理商
		/// </summary>
		/// <param name="agency">Agency.</param>
		public void RequestMakeSureAgency(string agency)
		{

			HNLogger.Log("查询代理商是否合法:" + agency,"RegisterLogic","RequestMakeSureAgency");
			MSG_GP_SC_Agent msg;
			msg = new MSG_GP_SC_Agent();
			msg.init();
			// iOperaType 1 only asks whether the agent exists. RequestBindAgency sends the same
			// IDs with iOperaType 2 plus a user name, and both replies go to AgencyRightfulListen.
			msg.iOperaType = 1;
			sbyte[] sby = HNNetToolKit.Instance.StringToSbyteArray(agency);
			Array.Copy(sby, msg.szAgentName, sby.Length);
			PlatFormSocket.Instance.SendData(PLATFORM_TYPES.MAIN_AGENT,PLATFORM_TYPES.ASS_AGENT_RIGHTFUL,msg, AgencyRightfulListen);
		}

		/// <summary>
		/// 请求是否该注册该账户绑定是否代理商账户
		/// </summary>
		/// <param name="UserName">User name.</param>
		/// <param name="agency">Agency.</param>
		public void RequestBindAgency(string UserName,string agency)
		{
			string t = string.Format("请求绑定代理商,UserName:{0},agency:{1}",UserName,agency);
			HNLogger.Log(t,"RegisterLogic","RequestBindAgency");
			
			MSG_GP_SC_Agent msg;
			msg = new MSG_GP_SC_Agent();
			msg.init();
			msg.iOperaType = 2;
			sbyte[] sby = HNNetToolKit.Instance.StringToSbyteArray(UserName);
			Array.Copy(sby, msg.UserName, sby.Length);

			sbyte[] sby2 = HNNetToolKit.Instance.StringToSbyteArray(agency);
			Array.Copy(sby2, msg.szAgentName, sby2.Length);

			// Uses the same IDs and reply handler as RequestMakeSureAgency. Only iOperaType and
			// the user name tell the two requests apart.
			PlatFormSocket.Instance.SendData(PLATFORM_TYPES.MAIN_AGENT,PLATFORM_TYPES.ASS_AGENT_RIGHTFUL,msg,AgencyRightfulListen);
		}

		/// <summary>
		/// 代理商接口监听
		/// </summary>
		/// <param name="package">Package.</param>
		private void AgencyRightfulListen(IProtocol package)
		{
			uint handleCode = package.HandleCode;

			HallEvent.HNAgencyRightfulEvent e = new HallEvent.HNAgencyRightfulEvent();

			// Handle code 0 is success and 1 to 3 are failures with specific tips. Any other code
			// still publishes the event, with Result and Tip left at their defaults.
			switch (handleCode)
			{
			case 0:
				e.Result = true;
				e.Tip = "成功";
				break;
			case 1:
				e.Result = false;
				e.Tip = "代理商不存在";
				break;
			case 2:
				e.Result = false;
				e.Tip = "用户不存在";
				break;
			case 3:
				e.Result = false;
				e.Tip = "操作类型错误";
				break;
			default:
				break;
			}
			EventHandleModel.EventCenter.Instance.TriggerEvent(e);
		}
		#endregion

		#region 定时赛



		/// <summary>
		/// 请求定时赛开始时间
		/// </summary>
		/// <param name="roomInfo">Room info.</param>
		public void RequestTimingMatchBeginTime(IRoomInfo roomInfo)
		{
			// Only rooms whose rule marks a timing contest send the request; any other room is
			// only logged. The reply is decoded by TimingMatchBeginTimeListen.
			if (HNRoomRuleUtis.IsTimingContest(roomInfo.RoomRule))
			{
				MSG_GP_GetContestRoomID msg;
				msg = new MSG_GP_GetContestRoomID();
				// The game, contest and start-size fields come from the room, and the user ID from
				// PersonalData, so login must have filled UserInfo.
				msg.iGameID = roomInfo.NameID;
				msg.iUserID = PersonalData.Instance.UserInfo.UserID;
				msg.iContestID = roomInfo.MatchId;
				msg.iUpPeople = roomInfo.MatchBeginPeopleCount;

				HNLogger.Log("请求定时赛开始时间:" + roomInfo.RoomName, "PlatFormSocket", "RequestTimingMatchBeginTime");
				this.SendData(PLATFORM_TYPES.MAIN_GP_TIMING_CONTEST, PLATFORM_TYPES.ASS_GP_TIMING_BEGINTIME,
                    msg, this.TimingMatchBeginTimeListen);
			}
			else
			{
				HNLogger.Log("该房间不是定时赛场", "PlatFormSocket", "RequestTimingMatchBeginTime");
			}
		}


		#endregion


		#region 比赛开始时间


		/// <summary>
		/// 请求比赛场初始化信息
		/// </summary>
		/// <param name="roomInfo">Room info.</param>
        public void RequestMatchInit(IRoomInfo roomInfo)
        {
            // Uses the broader IsMatchRoom test and the same MSG_GP_GetContestRoomID body as the
            // timing request, but sends under the contest IDs with MatchInitListen as the handler.
            if (HNRoomRuleUtis.IsMatchRoom(roomInfo.RoomRule))
            {
                MSG_GP_GetContestRoomID msg;
                msg = new MSG_GP_GetContestRoomID();

                msg.iGameID = roomInfo.NameID;
                msg.iUserID = PersonalData.Instance.UserInfo.UserID;
                msg.iContestID = roomInfo.MatchId;
                msg.iUpPeople = roomInfo.MatchBeginPeopleCount;
                this.SendData(PLATFORM_TYPES.MAIN_GP_CONTEST, PLATFORM_TYPES.ASS_GP_CONTEST_INIT, msg, this.MatchInitListen);
                HNLogger.Log("请求比赛场初始化信息:" + roomInfo.RoomName, "PlatFormSocket", "RequestMatchInit");
            }
            else
            {
                HNLogger.Log("该房间不是比赛场", "PlatFormSocket", "RequestMatchInit");
            }
        }




        /// <summary>
        /// 定时赛监听
        /// </summary>
        /// <param name="package"></param>
        private void TimingMatchBeginTimeListen(IProtocol package)
        {
            MSG_GP_GETMatchBeginTime timeData;
            timeData = new MSG_GP_GETMatchBeginTime();
            // A reply not exactly the size of MSG_GP_GETMatchBeginTime is dropped.
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), timeData.GetType())) return;

            timeData = (MSG_GP_GETMatchBeginTime)HNNetToolKit.Instance.BytesToStruct(package.GetData(),
                            timeData.GetType());

            long beginTimelong = timeData.I64BeginTime;
            Debug.Log("I64BeginTime:" + timeData.I64BeginTime);

            // I64BeginTime is read as seconds added to the epoch, which is built here and
            // converted to local time. For example, 86400 gives one day after that instant.
            System.DateTime currentTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            currentTime = currentTime.AddSeconds(beginTimelong);
            Debug.Log("beginTime:" + currentTime.ToString("yyyy-MM-dd HH:mm:ss"));

            HallEvent.HNRoomTimingMatchBeginTimeResEvent beginTimeEvent = new HallEvent.HNRoomTimingMatchBeginTimeResEvent();
            beginTimeEvent.GameId = timeData.iGameID;
            beginTimeEvent.MatchId = timeData.iContestID;
            beginTimeEvent.BeginTime = currentTime;
            this.PushEvent(beginTimeEvent);
        }

        /// <summary>
        /// 比赛场监听
        /// </summary>
        /// <param name="package"></param>
        private void MatchInitListen(IProtocol package)
        {
            DL_GetContestRoomID MatchIninitData;
            MatchIninitData = new DL_GetContestRoomID();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), MatchIninitData.GetType()))
            {
                return;
            }

            MatchIninitData = (DL_GetContestRoomID)HNNetToolKit.Instance.BytesToStruct(package.GetData(), MatchIninitData.GetType());
            HallEvent.HNRoomMatchInitEvent matchInitevent = new HallEvent.HNRoomMatchInitEvent();
            // The switch has only a default branch, so every handle code publishes the event with
            // all fields copied.
            switch ((RoomMatchInitCode)package.HandleCode)
            {
                default:
                    matchInitevent.iGameID = MatchIninitData.iGameID;
                    matchInitevent.iRoomID = MatchIninitData.iRoomID;
                    matchInitevent.iContestID = MatchIninitData.iContestID;
                    matchInitevent.iConstestNum = MatchIninitData.iConstestNum;
                    matchInitevent.iChampionCount = MatchIninitData.iChampionCount;
                    matchInitevent.iBestRank = MatchIninitData.iBestRank;
                    matchInitevent.iJoinCount = MatchIninitData.iJoinCount;
                    matchInitevent.iEntryFee = MatchIninitData.iEntryFee;
                    // The award arrays are copied element by element into the event's own arrays
                    // through memcpy.
                    HNNetToolKit.Instance.memcpy<int>(matchInitevent.iRankAward,MatchIninitData.iRankAward);
                    HNNetToolKit.Instance.memcpy<int>(matchInitevent.iAwardType,MatchIninitData.iAwardType);
                    this.PushEvent(matchInitevent);

                    break;
            }
        }
        #endregion

        #region 创建房间监听

        private void AddCreateRoomListener()
        {
            AddProcess(PLATFORM_TYPES.MAIN_VIP_DESK, PLATFORM_TYPES.ASS_C_S_VIP_DESK_CONFIG_RES, RoomConfigListenter);
            AddProcess(PLATFORM_TYPES.MAIN_VIP_DESK, PLATFORM_TYPES.ASS_C_S_BUY_DESK_RES, CreateRoomListenter);
            AddProcess(PLATFORM_TYPES.MAIN_VIP_DESK, PLATFORM_TYPES.ASS_C_S_VIPDESK_ENTER_RES, JoinRoomListener);

            AddProcess(PLATFORM_TYPES.MAIN_VIP_DESK, PLATFORM_TYPES.ASS_C_S_MONEY_TO_JEWEL_RES, MoneyToJewListener);
            AddProcess(PLATFORM_TYPES.MAIN_VIP_DESK, PLATFORM_TYPES.ASS_C_S_JEWEL_TO_MONEY_RES, JewToMoneyListener);
        }

        /// <summary>
        /// Handles the money-to-jewel conversion reply bound in AddCreateRoomListener. The parsed
        /// struct is handed to listeners whole.
        /// </summary>
        private void MoneyToJewListener(IProtocol package)
        {
            MSG_GP_S_MONEY_To_JEWEL_RES jewel = new MSG_GP_S_MONEY_To_JEWEL_RES();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), jewel.GetType()))
            {
                return;
            }
            jewel = (MSG_GP_S_MONEY_To_JEWEL_RES)HNNetToolKit.Instance.BytesToStruct(package.GetData(), jewel.GetType());
            // Balances change only when iResult is 1. The event is published for every correctly
            // sized reply, so listeners must check iResult themselves.
            if (jewel.iResult == 1)
            {
                PersonalData.Instance.UserInfo.Money = jewel.i64Money;
                PersonalData.Instance.UserInfo.Jewels = jewel.iJewels;
            }

            HallEvent.MoneyToJewelEvent jeweEvent = new HallEvent.MoneyToJewelEvent();
            jeweEvent.MoneyRes = jewel;
            EventHandleModel.EventCenter.Instance.TriggerEvent(jeweEvent);
        }

        private void JewToMoneyListener(IProtocol package)
        {
            MSG_GP_S_JEWEL_TO_MONEY_RES jewel = new MSG_GP_S_JEWEL_TO_MONEY_RES();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), jewel.GetType()))
            {
                return;
            }
            jewel = (MSG_GP_S_JEWEL_TO_MONEY_RES)HNNetToolKit.Instance.BytesToStruct(package.GetData(), jewel.GetType());
            // This reply updates both balances without checking a result field, and i64Jewels is
            // narrowed to int for storage.
            PersonalData.Instance.UserInfo.Money = jewel.i64MoneyEx;
            PersonalData.Instance.UserInfo.Jewels = (int)jewel.i64Jewels;

            HallEvent.JewelToMoneyEvent jeweEvent = new HallEvent.JewelToMoneyEvent();
            jeweEvent.MoneyRes = jewel;
            EventHandleModel.EventCenter.Instance.TriggerEvent(jeweEvent);
        }

        /// <summary>
        /// The reply arrives at RoomConfigListenter through the AddCreateRoomListener binding.
        /// </summary>
        public void RequestRoomConfig()
        {
            MSG_GP_S_VIP_DESK_CONFIG config = new MSG_GP_S_VIP_DESK_CONFIG();
            config.iUserID = PersonalData.Instance.UserInfo.UserID;
            this.SendData(PLATFORM_TYPES.MAIN_VIP_DESK, PLATFORM_TYPES.ASS_C_S_VIP_DESK_CONFIG, config);
            HNLogger.Log("请求游戏房间房卡配置信息","PlatFormSocket","RequestRoomConfig");
        }

        private void RoomConfigListenter(IProtocol package)
        {
            MSG_GP_S_VIP_DESK_CONFIG_RES configRes = new MSG_GP_S_VIP_DESK_CONFIG_RES();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), configRes.GetType()))
            {
                return;
            }
            configRes = (MSG_GP_S_VIP_DESK_CONFIG_RES)HNNetToolKit.Instance.BytesToStruct(package.GetData(), configRes.GetType());

            // Configs for any other user ID are ignored. A matching one stores the game counts and
            // jewel prices in GameInfoModule.
            if (configRes.iUserID == PersonalData.Instance.UserInfo.UserID)
            {
                GameInfoModule.Instance.AddVipRoomConfig(configRes.iGameCount, configRes.iJewels);
            }
        }

        /// <summary>
        /// 请求创建房间
        /// </summary>
        /// <param name="jewelCost"></param>
        public void RequestCreateRoom(int jewelCost,uint NameId)
        {
			// NameId must already be cached in GameInfoModule, since name.GameName is read without
			// a null check.
			INameInfo name = GameInfoModule.Instance.FindGameNameByNameID(NameId);
            MSG_GP_S_BUY_DESK buyDesk = new MSG_GP_S_BUY_DESK();
            buyDesk.Init();
            buyDesk.iUserID = PersonalData.Instance.UserInfo.UserID;
            buyDesk.iJewels = jewelCost;
			sbyte[] sbytename = HNNetToolKit.Instance.StringToSbyteArray(name.GameName);
			HNNetToolKit.Instance.memcpy<sbyte>(buyDesk.szGameName, sbytename);

			HNLogger.Log( string.Format ("请求创建房间,GameName:{0},iJewels:{1},游戏名：{2}", name.GameName, jewelCost, buyDesk.szGameName), "PlatFormSocket", "RequestCreateRoom");
            this.SendData(PLATFORM_TYPES.MAIN_VIP_DESK, PLATFORM_TYPES.ASS_C_S_BUY_DESK, buyDesk);
        }

        private void CreateRoomListenter(IProtocol package)
        {
            //创建房间回调
			HNLogger.Log("创建房间回调", "PlatFormSocket" ,"CreateRoomListenter");

            MSG_GP_S_BUY_DESK_RES DeskReslut = new MSG_GP_S_BUY_DESK_RES();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), DeskReslut.GetType()))
            {
                return;
            }
            DeskReslut = (MSG_GP_S_BUY_DESK_RES)HNNetToolKit.Instance.BytesToStruct(package.GetData(), DeskReslut.GetType());
			HNLogger.Log("MSG_GP_S_BUY_DESK_RES.iResult:" + DeskReslut.iResult);
            HallEvent.HNHallCreateRoomResEvent createRoomEvent = new HallEvent.HNHallCreateRoomResEvent();

            // iResult is read as a BuyVipDeskCode, and that code is passed on even when no other
            // field is filled.
            BuyVipDeskCode code = (BuyVipDeskCode)DeskReslut.iResult;
            createRoomEvent.RespondCode = code;
            switch (code)
            {
                // For a desk that already exists, its details are reported but no jewels are
                // deducted.
                case BuyVipDeskCode.AlreadyCreate:
                    createRoomEvent.NameId = DeskReslut.iGameNameID;
                    createRoomEvent.RoomId = DeskReslut.iRoomID;
                    createRoomEvent.DeskId = DeskReslut.iDeskID;
                    createRoomEvent.PassWord = HNNetToolKit.Instance.SbyteArrayToString(DeskReslut.szPassWord);
                    createRoomEvent.JewelCost = DeskReslut.iJewels;
                    break;
                case BuyVipDeskCode.Success:
                    createRoomEvent.NameId = DeskReslut.iGameNameID;
                    createRoomEvent.RoomId = DeskReslut.iRoomID;
                    createRoomEvent.DeskId = DeskReslut.iDeskID;
                    createRoomEvent.PassWord = HNNetToolKit.Instance.SbyteArrayToString(DeskReslut.szPassWord);
                    createRoomEvent.JewelCost = DeskReslut.iJewels;
					HNLogger.Log("减去消耗钻石：" +DeskReslut.iJewels, "PlatFormSocket", "CreateRoomListenter");
                    // Success deducts the cost locally, without waiting for a balance from the
                    // server. For example, 10 jewels with iJewels 3 leaves 7.
                    PersonalData.Instance.UserInfo.Jewels -= DeskReslut.iJewels;
                    break;
                // Any other code publishes the event with only RespondCode set.
                default:
                    break;
            }
            EventHandleModel.EventCenter.Instance.TriggerEvent(createRoomEvent);
        }
        #endregion

        #region 进入已有房间监听

        public void RequestJoinRoom(string password)
        {
            MSG_GP_S_ENTER_VIPDESK joinDesk = new MSG_GP_S_ENTER_VIPDESK();
            joinDesk.Init();
            joinDesk.iUserID = PersonalData.Instance.UserInfo.UserID;
            sbyte[] sbytpassword = HNNetToolKit.Instance.StringToSbyteArray(password);
            // The length sent is the byte count after conversion, not the string's character
            // count.
            joinDesk.iPassWordLen = sbytpassword.Length;
            HNNetToolKit.Instance.memcpy<sbyte>(joinDesk.szInputPassWord, sbytpassword);
            HNLogger.Log(string.Format("请求进入vip房间,userid:{0},password:{1}", joinDesk.iUserID, password));
            this.SendData(PLATFORM_TYPES.MAIN_VIP_DESK, PLATFORM_TYPES.ASS_C_S_VIPDESK_ENTER, joinDesk);
        }

        private void JoinRoomListener(IProtocol package)
        {
            MSG_GP_S_ENTER_VIPDESK_RES joinRet = new MSG_GP_S_ENTER_VIPDESK_RES();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), joinRet.GetType()))
            {
                return;
            }
            joinRet = (MSG_GP_S_ENTER_VIPDESK_RES)HNNetToolKit.Instance.BytesToStruct(package.GetData(), joinRet.GetType());
            HallEvent.HNHallJoinRoomResEvent jionRoomEvent = new HallEvent.HNHallJoinRoomResEvent();
            // 0 means no such room, 1 is success with room and desk IDs, and 2 means the user is
            // missing. Any other value publishes the event with IsSuccess never set here.
            switch (joinRet.iResult)
            {
                case 0:
                    jionRoomEvent.IsSuccess = false;
                    jionRoomEvent.ErrorTip = "没有这个房间";
                    break;
                case 1:
                    jionRoomEvent.IsSuccess = true;
                    jionRoomEvent.RoomId = joinRet.iRoomID;
                    jionRoomEvent.DeskId = joinRet.iDeskID;
                    break;
                case 2:
                    jionRoomEvent.IsSuccess = false;
                    jionRoomEvent.ErrorTip = "用户不存在";
                    break;
                default:
                    break;
            }
            EventHandleModel.EventCenter.Instance.TriggerEvent(jionRoomEvent);
        }
        #endregion

        #region 断线房间信息请求
        public void RequestCutVipRoomInfo(int CutRoomId)
        {
            // Negative room IDs send nothing, while zero is still sent.
            if (CutRoomId < 0)
            {
                return;
            }
            MSG_GP_S_GET_CUTNETROOMINFO cutVipRoomInfo = new MSG_GP_S_GET_CUTNETROOMINFO();
            cutVipRoomInfo.iUserID = PersonalData.Instance.UserInfo.UserID;
            cutVipRoomInfo.iRoomID = CutRoomId;
            // Sent with numeric IDs, with CutVipRoomInfoListen as the reply handler for this
            // request.
            this.SendData(139u, 0u, cutVipRoomInfo, this.CutVipRoomInfoListen);


        }
        private void CutVipRoomInfoListen(IProtocol package)
        {
            MSG_GP_S_GET_CUTNETROOMINFO_RES cutResult = new MSG_GP_S_GET_CUTNETROOMINFO_RES();
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), cutResult.GetType()))
            {
                return;
            }
            cutResult = (MSG_GP_S_GET_CUTNETROOMINFO_RES)HNNetToolKit.Instance.BytesToStruct(package.GetData(), cutResult.GetType());
            // Only bSuccess equal to 1 counts. The room is added to RoomInfoModule before the
            // event, so listeners can already find it there.
            if (cutResult.bSuccess == 1)
            {
                string vipRoomPassword = HNNetToolKit.Instance.SbyteArrayToString(cutResult.szPassWord);
                IRoomInfo info = new RoomInfo(cutResult.tCutNetRoomInfo);
                RoomInfoModule.Instance.Add(info);
                HallEvent.HNHallCutVipRoomEvent cutVipRoomEvent = new HallEvent.HNHallCutVipRoomEvent();
                cutVipRoomEvent.VipRoomPassWord = vipRoomPassword;
                cutVipRoomEvent.NameId = (int)info.NameID;
                cutVipRoomEvent.room = info;
                this.PushEvent(cutVipRoomEvent);
            }
            else
            {
                HNLogger.Log(" 请求断线vip房间信息失败", "PlatFormSocket", "CutVipRoomInfoListen");
            }
        }
        #endregion

        #region DESTROY 销毁
        /// <summary>
        /// Both local events are cleared before the base teardown, so no subscriber is called
        /// during or after destruction.
        /// </summary>
        public override void DestroySelf()
        {
            this.ClearRoomPeopleChangeEvent();
            this.ClearSysNoticeEvent();
            base.DestroySelf();
        }

        /// <summary>
        /// Static teardown point. The field is nulled after DestroySelf, so the next Instance
        /// access builds a new socket unless quitting has begun.
        /// </summary>
        public static void Free()
        {
            if (instance != null)
            {
                HNLogger.Log("清理大厅连接", "PlatFormSocket", "Free");
                instance.DestroySelf();
                instance = null;
            }
        }
        #endregion

        #region 事件调度中心

        /// <summary>
        /// Checks EventCenter.Instance before triggering. Several other methods in this class call
        /// EventCenter.Instance.TriggerEvent directly.
        /// </summary>
        private void PushEvent(EventHandleModel.IEvent evt)
        {
            if (EventCenter.Instance != null)
            {
                EventCenter.Instance.TriggerEvent(evt);
            }
        }
        #endregion
    }

}
