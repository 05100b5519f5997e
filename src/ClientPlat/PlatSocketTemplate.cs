/*
 * Socket base for the platform connection. Init adds heartbeat registration and a handler for the
 * server's connect-success message to the base template's setup. CheckLogin decodes that message
 * and derives CheckCode from the received value and PlatFormConfig's SecretKey. It then sets
 * LoginState and reports through LoginSeverFinishedBroadcast, which logs the result and calls the
 * overridable LoginSeverState hook.
 */
using System;
using UnityEngine;
using Sockets;
using Common;
using Tools;
using ShareData;

namespace ClientPlat
{
    public class PlatSocketTemplate : HNSocketTemplate
    { 
        private const uint MAIN_ROOM_SOCKET_CONNECT = 1;
        private const uint ASS_ROOM_SOCKET_HEART_LINK = 1;
        private const uint ASS_ROOM_SOCKET_CONNECTED_SERVER_OK = 3;
        /// <summary>
        /// Divisor applied to the received check value after the key is subtracted.
        /// </summary>
        private const uint RandomFactor = 23;

        /// <summary>
        /// Set to true by CheckLogin once a valid connect-success message is decoded.
        /// </summary>
        public bool LoginState = false;

        public PlatSocketTemplate(HNSocketType name) :base(name)
        {

        }
        protected override void Init()
        {
            // base.Init runs first; then the heartbeat registration (main 1, sub 1) and the
            // connect-success handler (main 1, sub 3) are added.
            base.Init();
            RegisterHeatBeat(MAIN_ROOM_SOCKET_CONNECT, ASS_ROOM_SOCKET_HEART_LINK); 
            AddProcess(MAIN_ROOM_SOCKET_CONNECT, ASS_ROOM_SOCKET_CONNECTED_SERVER_OK, CheckLogin);
        }
        /// <summary>
        /// 连接大厅服务器状况
        /// </summary>
        protected virtual void LoginSeverState(bool State)
        {
           
        }
        /// <summary>
        ///  登陆大厅完成广播
        /// </summary>
        protected void LoginSeverFinishedBroadcast(bool state)
        {
            string InfoString = string.Format("name:{0},SeverAddress:{1},SeverPort:{2},connect state:{3}", Type, SeverAddress, SeverPort, state);
            HNLogger.Log(InfoString, "PlatSocketTemplate", "LoginSeverFinishedBroadcast");
            LoginSeverState(state);

        }
        /// <summary>
        /// 校验登陆
        /// </summary>
        private void CheckLogin(IProtocol package)
        {
            uint mainID = package.MainID;
            uint assID = package.AssID;
            if (mainID ==MAIN_ROOM_SOCKET_CONNECT && assID == ASS_ROOM_SOCKET_CONNECTED_SERVER_OK)
            {
                byte[] bytes = package.GetData();
                int rev = bytes.Length;
                var struPackage = new MSG_S_ConnectSuccess();
                // A connect-success payload of the wrong size returns early, leaving LoginState
                // unchanged and skipping the broadcast.
                if (!HNNetToolKit.Instance.AssertSize(rev, struPackage.GetType()))
                    return;
                struPackage = (MSG_S_ConnectSuccess)HNNetToolKit.Instance.BytesToStruct(bytes, struPackage.GetType());
                // CheckCode = (i64CheckCode − SecretKey) / 23; for example, a difference of 230
                // gives 10.
                CheckCode = (struPackage.i64CheckCode - PlatFormConfig.Instance.SecretKey) / RandomFactor;
				string stringFormat = string.Format("i64CheckCode:{0},CheckCode:{1}",struPackage.i64CheckCode,CheckCode);
                HNLogger.Log(stringFormat, "PlatSocketTemplate", "CheckLogin");
                LoginState = true;
                // Subclasses learn of the login through their LoginSeverState override.
                LoginSeverFinishedBroadcast(LoginState);
            }
        }
        /// <summary>
        /// 销毁自己
        /// </summary>
        public override void DestroySelf()
        {
            base.DestroySelf();
        }
    }
}
