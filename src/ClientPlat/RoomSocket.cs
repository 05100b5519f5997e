/*
 * Room-server connection built on RoomSocketBase. OpenRoom stores the chosen room, sets the
 * address and connects. When the base reports login state true while a room is being opened,
 * LoginRoom sends MSG_GR_S_RoomLogon with the user's id and MD5 password. Replies under
 * MDM_GR_LOGON reach the handlers registered in the constructor, which update UserInfoModule and
 * PersonalData and push HNRoomLoginEvent results: success, an error text, then finished.
 * Connection state changes also go to EventCenter as an HNHallConnectEvent of type Room. CloseRoom
 * and Free clear the flag, close the socket and empty the user and desk modules.
 */
using System;
using System.Runtime.InteropServices;
using Common;
using HallEvent;
using ShareData;
using Tools;
using EventHandleModel;

namespace ClientPlat
{
    /// <summary>
    /// 房间登录请求
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class MSG_GR_S_RoomLogon
    {
        public uint uNameID;                //游戏ID号
        public int dwUserID;                //用户ID
        public uint uRoomVer;               //大厅版本
        public uint uGameVer;               //游戏版本
        /// <summary>
        /// Fixed 50-slot field; with Pack = 1 the marshalled struct is 4+4+4+4+50 = 66 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public sbyte[] szMD5Pass = new sbyte[50];   //加密密码
    }

    /// <summary>
    /// 房间网络（带大厅）：打开房间、登录房间、关闭房间
    /// </summary>
    public class RoomSocket : RoomSocketBase
    {
        /// <summary>
        /// Logon main id and ass ids. ASS_GR_LOGON_BY_ID is sent; the other three are replies wired
        /// in the constructor.
        /// </summary>
        public const uint MDM_GR_LOGON = 100;
        public const uint ASS_GR_LOGON_BY_ID = 5;
        public const uint ASS_GR_LOGON_SUCCESS = 2;
        public const uint ASS_GR_LOGON_ERROR = 3;
        public const uint ASS_GR_SEND_FINISH = 4;

        /// <summary>
        /// Created lazily by Instance and reset to null by Free.
        /// </summary>
        private static RoomSocket instance = null;

        /// <summary>
        /// 打开房间后连接成功自动登录
        /// </summary>
        private bool isOpenRoom = false;

        public static RoomSocket Instance
        {
            get
            {
                if (instance == null)
                {
                    // After the game has quit, Instance returns null instead of building a new
                    // socket, so callers must check for null.
                    if (UIQuitGameControl.IsQuitGame)
                    {
                        HNLogger.Log("程序已经退出，不再创建对象,返回 NULL!", "RoomSocket", "Instance");
                        return null;
                    }
                    instance = new RoomSocket();
                }
                return instance;
            }
        }

        /// <summary>
        /// 释放房间网络
        /// </summary>
        public static void Free()
        {
            if (instance != null)
            {
                // CloseRoom runs before DestroySelf, and the field is then cleared, so the next
                // Instance access builds a fresh socket.
                instance.CloseRoom();
                instance.DestroySelf();
                instance = null;
            }
        }

        private RoomSocket() : base(HNSocketType.Room)
        {
            // Every logon reply is routed to a handler here, so the handlers exist before any
            // connection is made.
            AddProcess(MDM_GR_LOGON, ASS_GR_LOGON_SUCCESS, new PrecessPackage(LogonSuccessListen));
            AddProcess(MDM_GR_LOGON, ASS_GR_LOGON_ERROR, new PrecessPackage(LogonErrorListen));
            AddProcess(MDM_GR_LOGON, ASS_GR_SEND_FINISH, new PrecessPackage(LogonFinishedListen));
        }

        #region 打开房间
        /// <summary>
        /// 打开房间：连接房间服务器，连接成功后登录
        /// </summary>
        public void OpenRoom(IRoomInfo room)
        {
            // SelectedRoom must be set before connecting, because LoginRoom, reached through
            // LoginSeverState, reads NameID from it.
            SelectedRoom = room;
            isOpenRoom = true;
            string t = string.Format("打开房间 room:{0},address:{1},port:{2}", room.RoomID, room.ServiceIP, room.ServicePort);
            HNLogger.Log(t, "RoomSocket", "OpenRoom");
            // ServicePort is a uint cast to int for the base's address setter.
            SetSeverAddress(room.ServiceIP, (int)room.ServicePort);
            ConnectSever();
        }

        /// <summary>
        /// 登录房间
        /// </summary>
        public void LoginRoom()
        {
            IUserInfo user = PersonalData.Instance.UserInfo;
            MSG_GR_S_RoomLogon logon = new MSG_GR_S_RoomLogon();
            logon.uNameID = SelectedRoom.NameID;
            logon.dwUserID = user.UserID;
            // The converted password must fit the 50-slot array or Array.Copy throws; a shorter
            // value leaves the remaining slots zero.
            sbyte[] pass = HNNetToolKit.Instance.StringToSbyteArray(user.MD5PassWord);
            Array.Copy(pass, logon.szMD5Pass, pass.Length);
            SendData(MDM_GR_LOGON, ASS_GR_LOGON_BY_ID, logon);
        }

        /// <summary>
        /// 关闭房间
        /// </summary>
        public override void CloseRoom()
        {
            // The flags are cleared first, so a late LoginSeverState callback does not send a
            // logon. Then the socket is closed and the cached users and desk states are dropped.
            isOpenRoom = false;
            LoginState = false;
            Close();
            UserInfoModule.Instance.ClearUser();
            DeskInfoModule.Instance.ClearDeskStatus();
        }

        /// <summary>
        /// 断线重连：重新连接当前房间并登录
        /// </summary>
        public override void ReConnect()
        {
            // Without a room from an earlier OpenRoom, ReConnect does nothing.
            if (SelectedRoom == null)
            {
                return;
            }
            // Set again because CloseRoom may have cleared it; this lets the reconnect log in
            // automatically.
            isOpenRoom = true;
            ConnectSever();
        }
        #endregion

        #region 重写
        protected override void ConnectedSeverState(bool State)
        {
            // The base update runs before the event is raised, so listeners see the socket's new
            // state.
            base.ConnectedSeverState(State);
            string t = "connect room sever state:" + State.ToString();
            HNLogger.Log(t, "RoomSocket", "ConnectedSeverState");

            HNHallConnectEvent connectEvent = new HNHallConnectEvent();
            connectEvent.ConnectState = State;
            connectEvent.Type = HNSocketType.Room;
            EventCenter.Instance.TriggerEvent(connectEvent);
        }

        protected override void LoginSeverState(bool State)
        {
            base.LoginSeverState(State);
            // Only when both are true is the room logon sent; a login state reached without
            // OpenRoom or ReConnect sends nothing.
            if (State && isOpenRoom)
            {
                LoginRoom();
            }
        }
        #endregion

        #region 登录结果
        void LogonSuccessListen(IProtocol package)
        {
            MSG_GR_R_LogonResult result = new MSG_GR_R_LogonResult();
            // A body whose size does not match MSG_GR_R_LogonResult is dropped, and no event is
            // pushed.
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), result.GetType()))
            {
                return;
            }
            result = (MSG_GR_R_LogonResult)HNNetToolKit.Instance.BytesToStruct(package.GetData(), result.GetType());
            IUserInfo user = new UserInfo(result.pUserInfoStruct);
            UserInfoModule.Instance.UpdateUser(user);

            // Only desk, seat and state are copied onto PersonalData's user; its other fields keep
            // their hall values.
            PersonalData.Instance.UserInfo.DeskNo = user.DeskNo;
            PersonalData.Instance.UserInfo.LogicSeat = user.LogicSeat;
            PersonalData.Instance.UserInfo.UserState = user.UserState;

            HNRoomLoginEvent evt = new HNRoomLoginEvent();
            evt.IsSuccess = true;
            // IsFinished stays false here; the finished event comes from ASS_GR_SEND_FINISH.
            evt.IsFinished = false;
            evt.CodeTip = "登录房间成功";
            PushEvent(evt);
        }

        void LogonErrorListen(IProtocol package)
        {
            // The reason comes in the head's HandleCode, not the body; for example, code 20 yields
            // the full-room text.
            uint handleCode = ((INetHead)package).HandleCode;
            HNRoomLoginEvent evt = new HNRoomLoginEvent();
            evt.IsSuccess = false;
            evt.IsFinished = false;
            evt.CodeTip = ParseErrorCode(handleCode);
            HNLogger.Log("登录房间失败:" + handleCode + "," + evt.CodeTip, "RoomSocket", "LogonErrorListen");
            PushEvent(evt);
        }

        void LogonFinishedListen(IProtocol package)
        {
            HNRoomLoginEvent evt = new HNRoomLoginEvent();
            evt.IsSuccess = true;
            evt.IsFinished = true;
            evt.CodeTip = "登录房间完成";
            PushEvent(evt);
        }

        private string ParseErrorCode(uint errorcode)
        {
            switch (errorcode)
            {
                case 3:
                    return "用户不存在或者密码错误，请查证后再次登录";
                case 4:
                    return "此帐号已被禁止登录";
                case 11:
                    return "此帐号已经登录！";
                case 20:
                    return "房间人数已满";
                case 21:
                    return "您的游戏币不足，不能进入此房间";
                // Codes without a case, for example 5, get the generic text with the number filled
                // in.
                default:
                    return string.Format("登录房间出现错误，错误码:{0}！请与管理员联系！", errorcode);
            }
        }
        #endregion
    }
}
