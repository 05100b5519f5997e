/*
 * Connects this client to the hall platform as the component wakes, then waits for platform
 * events. In Awake it starts the socket connection, touches FeatureConfig, and subscribes to the
 * connect and login events. A successful hall connection triggers a feature-config request, and a
 * successful hall login invokes the public Callback. Events from other socket types are ignored.
 * OnDestroy clears Callback, requests service info and unsubscribes both handlers.
 */
using UnityEngine;
using Tools;
using GameAdapter;
using EventHandleModel;
using ClientPlat;
using Common;
using HallEvent;

namespace GameAdapter
{
    public class ClientControl : MonoBehaviour
    {

        #region 变量声明
        /// <summary>
        /// Invoked on each successful hall login event that arrives while subscribed; OnDestroy
        /// sets it to null.
        /// </summary>
        public CallBack Callback;
        #endregion

        void Awake()
        {
            //启动连接
            StartConnect();
            //预加载游戏配置信息
            FeatureConfig.Instance.ToString();
            //添加平台事件监听
            AddListen();
        }

        /// <summary>
        /// 启动平台连接
        /// </summary>
        private void StartConnect()
        {
            ConnectPlatformSelf();
        }

        /// <summary>
        /// 连接平台
        /// </summary>
        private void ConnectPlatformSelf()
        {
            // Nothing happens when the socket is already connected, so a repeated call opens no
            // second connection.
            if (!PlatFormSocket.Instance.isConnected)
            {
                // When Ready is false the center server is contacted first; otherwise ConnectSever
                // is called directly, each path with its own tip.
                if (!PlatFormSocket.Instance.Ready)
                {
                    TextTip.Instance.ShowTip("正在为您选择最优服务器...", true, true, 3.0f,false);
                    PlatFormSocket.Instance.StartConnectCenterSever();
                }
                else
                {
                    TextTip.Instance.ShowTip("正在连接大厅服务器...", true, true, 3.0f,false);
                    PlatFormSocket.Instance.ConnectSever();
                }
            }
        }

        #region 事件响应

        /// <summary>
        /// 添加平台事件监听
        /// </summary>
        private void AddListen()
        {
            // These handler pairs must match the ones removed in RemoveListen, which OnDestroy
            // calls.
            EventCenter.Instance.AddEventListener(HNHallEventID.Hall_Connect_Event, HandlerPlatConnectEvent, false);
            EventCenter.Instance.AddEventListener(HNHallEventID.Hall_LoginSever_Event, HandlerPlatLoginSeverEvent, false);
        }

        /// <summary>
        /// 移除平台事件监听
        /// </summary>
        private void RemoveListen()
        {
            // Removal is skipped when the EventCenter instance is null.
            if (EventCenter.Instance != null)
            {
                EventCenter.Instance.RemoveEventListener(HNHallEventID.Hall_Connect_Event, HandlerPlatConnectEvent);
                EventCenter.Instance.RemoveEventListener(HNHallEventID.Hall_LoginSever_Event, HandlerPlatLoginSeverEvent);
            }
        }

        /// <summary>
        /// 连接事件回调
        /// </summary>
        void HandlerPlatConnectEvent(IEvent evt)
        {
            HNHallConnectEvent hnE = evt as HNHallConnectEvent;
            // Connect events for any socket type other than HallSocket are ignored.
            if (hnE.Type != HNSocketType.HallSocket) return;
            ConnectStateCallBack(hnE.ConnectState);
        }

        /// <summary>
        /// 用户登录事件回调
        /// </summary>
        void HandlerPlatLoginSeverEvent(IEvent evt)
        {
            HNHallLoginSeverEvent hnE = evt as HNHallLoginSeverEvent;
            if (hnE.Type != HNSocketType.HallSocket) return;
            LoginStateCallBack(hnE.LoginState);
        }
        #endregion

        #region  回调
        /// <summary>
		/// 连接状态回调
		/// </summary>
		/// <param name="state"></param>
		private void ConnectStateCallBack(bool state)
        {
            // A false state does nothing here, so a failed connection makes no request and no
            // retry.
            if (state)
            {
                FeatureConfig.Instance.RequestFeatureConfig();
            }
        }

        /// <summary>
        /// 登录状态回调
        /// </summary>
        /// <param name="State"></param>
        private void LoginStateCallBack(bool State)
        {
            if (State)
            {
                OnComplete();
            }
        }
        #endregion

        void OnComplete()
        {
            if (Callback != null)
            {
                Callback();
            }
        }
       public void OnDestroy()
        {
            Callback = null;
            // Callback is cleared before the listeners are removed.
            FeatureConfig.Instance.RequestServiceInfo();
            RemoveListen();
        }
    }
}
