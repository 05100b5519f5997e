/*
 * Fetches and claims the online-time reward over main ID 135. RequestOnlineInfo and GetAward send
 * bodiless requests, and the handlers registered when this object is built decode each reply and
 * republish its fields as hall events on EventCenter. The view reply gives the remaining time and
 * reward amount; the claim reply gives the amount just granted plus the next time and amount.
 */
using HallEvent;
using Tools;
using EventHandleModel;
using Common;

namespace ClientPlat
{
    /// <summary>
    /// 在线奖励
    /// </summary>
    public class OnlineAwardLogic : HNSingleton<OnlineAwardLogic>
    {
        private const uint MAIN_UG_ONLINE_AWARD = 135;
        private const uint ASS_UG_ONLINE_AWARD_VIEW = 1;
        private const uint ASS_UG_ONLINE_AWARD_DO = 2;

        /// <summary>
        /// Private constructor; registration happens here, so PlatFormSocket.Instance must exist
        /// when this object is created.
        /// </summary>
        private OnlineAwardLogic()
        {

            AddOnLineAwardListen();
        }

        /// <summary>
        /// 添加在线奖励监听事件
        /// </summary>
        void AddOnLineAwardListen()
        {
            PlatFormSocket.Instance.AddProcess(MAIN_UG_ONLINE_AWARD, ASS_UG_ONLINE_AWARD_VIEW, AwardInfoListen);//获取
            PlatFormSocket.Instance.AddProcess(MAIN_UG_ONLINE_AWARD, ASS_UG_ONLINE_AWARD_DO, GetAwardListen);//领取
        }
        /// <summary>
        /// 移除在线奖励监听事件
        /// </summary>
        void RemoveOnLineAwardListen()
        {
            // Removes both registrations made by AddOnLineAwardListen.
            PlatFormSocket.Instance.RemoveProcess(MAIN_UG_ONLINE_AWARD, ASS_UG_ONLINE_AWARD_VIEW);
            PlatFormSocket.Instance.RemoveProcess(MAIN_UG_ONLINE_AWARD, ASS_UG_ONLINE_AWARD_DO);
        }


        /// <summary>
        /// 请求在线数据包
        /// </summary>
        public void RequestOnlineInfo()
        {
            HNLogger.Log("获取在线信息,在线奖励倒计时等信息...");
            // Bodiless request; the reply is handled by AwardInfoListen.
            PlatFormSocket.Instance.SendData(MAIN_UG_ONLINE_AWARD, ASS_UG_ONLINE_AWARD_VIEW);
        }

        /// <summary>
        /// 领取奖励
        /// </summary>
        public void GetAward()
        {
            PlatFormSocket.Instance.SendData(MAIN_UG_ONLINE_AWARD, ASS_UG_ONLINE_AWARD_DO);
        }

        /// <summary>
        ///  获取信息监听
        /// </summary>
        void AwardInfoListen(IProtocol package)
        {
            MSG_GP_ONLINE_AWARD_CHECK_RESULT infoStruct = new MSG_GP_ONLINE_AWARD_CHECK_RESULT();
            byte[] data = package.GetData();
            // A payload with a mismatched size is dropped silently, and no check-result event is
            // raised.
            if (!HNNetToolKit.Instance.AssertSize(data.Length, infoStruct.GetType()))
            {
                return;
            }
            infoStruct = (MSG_GP_ONLINE_AWARD_CHECK_RESULT)HNNetToolKit.Instance.BytesToStruct(data, infoStruct.GetType());

            HNHallOnLineAwardCheckResultEvent evt = new HNHallOnLineAwardCheckResultEvent();
            evt.LeftTime = infoStruct.iLeftTime;
            evt.AwardMoney = infoStruct.iOnLineTimeMoney;
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
        }

        /// <summary>
        /// 获取奖励监听
        /// </summary>
        void GetAwardListen(IProtocol package)
        {
            MSG_GP_S_ONLINE_AWARD_DO_RESULT infoStruct = new MSG_GP_S_ONLINE_AWARD_DO_RESULT();
            byte[] data = package.GetData();
            // The claim reply gets the same silent drop on a size mismatch, so no do-result event
            // is raised.
            if (!HNNetToolKit.Instance.AssertSize(data.Length, infoStruct.GetType()))
            {
                return;
            }
            infoStruct = (MSG_GP_S_ONLINE_AWARD_DO_RESULT)HNNetToolKit.Instance.BytesToStruct(data, infoStruct.GetType());
            HNHallOnLineAwardDoResultEvent evt = new HNHallOnLineAwardDoResultEvent();
            // The event carries the amount granted now alongside the time and amount of the next
            // reward.
            evt.CurrentGetMoney = infoStruct.iCurrentGetMoney;
            evt.NextTime = infoStruct.iNextTime;
            evt.NextMoney = infoStruct.iNextMoney;
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
        }


    }
}
