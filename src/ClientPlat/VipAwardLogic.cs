/*
 * Requests and claims the VIP reward over main ID 132, with sub ID 1 to view and sub ID 2 to
 * claim. The handlers registered at construction decode each reply into TAwardInfoByDay and pass
 * its iRs code and reward amount to subscribers added through AddShowInfoEvent or AddResureEvent.
 * Destroy clears those subscribers and unregisters both handlers.
 */
using Common;
using Tools;

namespace ClientPlat
{
    //VIP奖励
    public class VipAwardLogic
    {
        private const uint MAIN_UG_USER_VIP = 132;
        private const uint ASS_UG_USER_VIP_VIEW = 1;
        private const uint ASS_UG_USER_VIP_GET = 2;

        /// <summary>
        /// Registration needs PlatFormSocket.Instance to exist at construction time.
        /// </summary>
        public VipAwardLogic()
        {
            this.show = null;
            this.resure = null;

            AddListen();
        }
        public void Destroy()
        {
            this.show = null;
            this.resure = null;

            RemoveListen();
        }

        /// <summary>
        /// irs is the reply's raw result code, not a success flag, and is left for subscribers to
        /// interpret.
        /// </summary>
        public delegate void ResureAwardResult(int irs, int AwardMoney);
        public delegate void ShowAwardInfo(int irs, int AwardMoney);

        ShowAwardInfo show;
        ResureAwardResult resure;


        /// <summary>
        /// 添加监听
        /// </summary>
        void AddListen()
        {
            PlatFormSocket.Instance.AddProcess(MAIN_UG_USER_VIP, ASS_UG_USER_VIP_VIEW, AwardInfoListen);//获取
            PlatFormSocket.Instance.AddProcess(MAIN_UG_USER_VIP, ASS_UG_USER_VIP_GET, GetAwardListen);//领取
        }
        /// <summary>
        /// 移除监听
        /// </summary>
        void RemoveListen()
        {
            PlatFormSocket.Instance.RemoveProcess(MAIN_UG_USER_VIP, ASS_UG_USER_VIP_VIEW);
            PlatFormSocket.Instance.RemoveProcess(MAIN_UG_USER_VIP, ASS_UG_USER_VIP_GET);
        }

        public void AddShowInfoEvent(ShowAwardInfo e)
        {
            this.show += e;
        }

        /// <summary>
        /// Multicast: each call adds another subscriber, and only Destroy removes them, all
        /// together.
        /// </summary>
        public void AddResureEvent(ResureAwardResult e)
        {
            this.resure += e;
        }


        /// <summary>
        /// 显示奖励
        /// </summary>
        void ShowAward(int irs,int AwardMoney)
        {
            // Notifies any subscribers, then logs either way.
            if (show != null)
            {
                this.show(irs, AwardMoney);
            }
            HNLogger.Log("VipAwardLogic-->ShowAward-->irs:" + irs + ",     AwardMoney: " + AwardMoney);
        }

        /// <summary>
        /// 确定
        /// </summary>
        void ResureAward(int irs, int AwardMoney)
        {
            if (resure != null)
            {
                this.resure(irs, AwardMoney);
            }
            HNLogger.Log("VipAwardLogic-->ResureAward-->irs:" + irs + ",     AwardMoney: " + AwardMoney);
        }
        /// <summary>
        /// 请求奖励信息
        /// </summary>
        public void RequestAwardInfo()
        {
            // Bodiless request; the reply is decoded in AwardInfoListen.
            PlatFormSocket.Instance.SendData(MAIN_UG_USER_VIP, ASS_UG_USER_VIP_VIEW);
        }
        /// <summary>
        /// 请求领取
        /// </summary>
        public void GetAward()
        {
            PlatFormSocket.Instance.SendData(MAIN_UG_USER_VIP, ASS_UG_USER_VIP_GET);
        }



        void AwardInfoListen(IProtocol package)
        {
            uint mainId = package.MainID;
            uint assId = package.AssID;
            // Rechecks the IDs; a package routed here with other IDs is only logged.
            if (mainId == MAIN_UG_USER_VIP && assId == ASS_UG_USER_VIP_VIEW)
            {
                TAwardInfoByDay infoStruct = new TAwardInfoByDay();
                byte[] data = package.GetData();
                // A payload of the wrong size returns without notifying anyone.
                if (!HNNetToolKit.Instance.AssertSize(data.Length, infoStruct.GetType()))
                {
                    return;
                }
                infoStruct = (TAwardInfoByDay)HNNetToolKit.Instance.BytesToStruct(data, infoStruct.GetType());
                ShowAward(infoStruct.iRs, infoStruct.iArawdMoney);
            }
            else
            {
                HNLogger.Log("hand out package error!!!");
                HNLogger.Log(" currunt function-> MainID:" + MAIN_UG_USER_VIP + "AssID:" + ASS_UG_USER_VIP_VIEW);
                HNLogger.Log("currunt package->MainID:" + mainId + ",AssID:" + assId);
            }
        }


        void GetAwardListen(IProtocol package)
        {
            uint mainId = package.MainID;
            uint assId = package.AssID;
            // Same validation as AwardInfoListen; the claim reply is decoded into the same
            // TAwardInfoByDay struct and goes to the claim subscribers.
            if (mainId == MAIN_UG_USER_VIP && assId == ASS_UG_USER_VIP_GET)
            {   
                TAwardInfoByDay infoStruct = new TAwardInfoByDay();
                byte[] data = package.GetData();
                if (!HNNetToolKit.Instance.AssertSize(data.Length, infoStruct.GetType()))
                {
                    return;
                }
                infoStruct = (TAwardInfoByDay)HNNetToolKit.Instance.BytesToStruct(data, infoStruct.GetType());
                ResureAward(infoStruct.iRs, infoStruct.iArawdMoney);
            }
            else
            {
                HNLogger.Log("hand out package error!!!");
                HNLogger.Log(" currunt function-> MainID:" + MAIN_UG_USER_VIP + "AssID:" + ASS_UG_USER_VIP_GET);
                HNLogger.Log("currunt package->MainID:" + mainId + ",AssID:" + assId);
            }
        }

    }

}
