/*
 * Handles the first-recharge reward. RequestAwardInfo and GetAward send bodiless requests under
 * main ID 143 with sub IDs 0 and 1. The handlers registered at construction decode each reply into
 * MSG_GP_Pay_Award_Res and pass a success flag, money and points to subscribers added through
 * AddShowInfoEvent or AddResureEvent. The handlers stay registered on PlatFormSocket.Instance
 * until Destroy, which also drops all subscribers.
 */
using Common;
using Tools;

namespace ClientPlat
{
    //首冲
    public class FirstRechargeAward
    {
        /// <summary>
        /// Sub ID 0 asks for the reward info and sub ID 1 claims it; each sub ID is paired with its
        /// own listener.
        /// </summary>
        private const uint MAIN_GP_SOCKET_IDENTITY = 143;
        private const uint ASS_GP_RECH_PAY_AWARD = 0;
        private const uint ASS_GP_RECH_AWARD = 1;

        /// <summary>
        /// Registers on PlatFormSocket.Instance immediately, so the socket instance must exist
        /// before construction.
        /// </summary>
        public FirstRechargeAward()
        {
            this.show = null;
            this.resure = null;

            AddListen();
        }
        /// <summary>
        /// Clears every subscriber at once; no method removes a single one.
        /// </summary>
        public void Destroy()
        {
            this.show = null;
            this.resure = null;

            RemoveListen();
        }

        /// <summary>
        /// Both callbacks have the same shape: a success flag derived from uRes == 1, plus the
        /// money and point amounts.
        /// </summary>
        public delegate void ResureAwardResult(bool IsSucess, long AwardMoney, long AwardPoint);
        public delegate void ShowAwardInfo(bool IsSucess, long AwardMoney, long AwardPoint);

        ShowAwardInfo show;
        ResureAwardResult resure;


        /// <summary>
        /// 添加监听
        /// </summary>
        void AddListen()
        {
            PlatFormSocket.Instance.AddProcess(MAIN_GP_SOCKET_IDENTITY, ASS_GP_RECH_PAY_AWARD, AwardInfoListen);//获取
            PlatFormSocket.Instance.AddProcess(MAIN_GP_SOCKET_IDENTITY, ASS_GP_RECH_AWARD, GetAwardListen);//领取
        }
        /// <summary>
        /// 移除监听
        /// </summary>
        void RemoveListen()
        {
            PlatFormSocket.Instance.RemoveProcess(MAIN_GP_SOCKET_IDENTITY, ASS_GP_RECH_PAY_AWARD);
            PlatFormSocket.Instance.RemoveProcess(MAIN_GP_SOCKET_IDENTITY, ASS_GP_RECH_AWARD);
        }

        /// <summary>
        /// Combines with any existing subscribers, so adding the same handler twice makes it run
        /// twice.
        /// </summary>
        public void AddShowInfoEvent(ShowAwardInfo e)
        {
            this.show += e;
        }

        public void AddResureEvent(ResureAwardResult e)
        {
            this.resure += e;
        }


        /// <summary>
        /// 显示奖励
        /// </summary>
        void ShowAward(bool IsSucess, long AwardMoney, long AwardPoint)
        {
            // Subscribers are optional; the log line is written even when none are attached.
            if (show != null)
            {
                this.show(IsSucess, AwardMoney, AwardPoint);
            }
            HNLogger.Log("FirstRechargeAward-->ShowAward-->IsSucess:" + IsSucess + ",     AwardMoney: " + AwardMoney + ",  AwardPoint:" + AwardPoint);
        }

        /// <summary>
        /// 确定
        /// </summary>
        void ResureAward(bool IsSucess, long AwardMoney, long AwardPoint)
        {
            if (resure != null)
            {
                this.resure( IsSucess, AwardMoney, AwardPoint);
            }
            HNLogger.Log("FirstRechargeAward-->ResureAward-->IsSucess:" + IsSucess + ",     AwardMoney: " + AwardMoney + ",  AwardPoint:" + AwardPoint);
        }
        /// <summary>
        /// 请求奖励信息
        /// </summary>
        public void RequestAwardInfo()
        {
            // Sends no payload; the reply reaches AwardInfoListen.
            PlatFormSocket.Instance.SendData(MAIN_GP_SOCKET_IDENTITY, ASS_GP_RECH_PAY_AWARD);
        }
        /// <summary>
        /// 请求领取
        /// </summary>
        public void GetAward()
        {
            PlatFormSocket.Instance.SendData(MAIN_GP_SOCKET_IDENTITY, ASS_GP_RECH_AWARD);
        }



        void AwardInfoListen(IProtocol package)
        {
            uint mainId = package.MainID;
            uint assId = package.AssID;
            // Rechecks the IDs this handler was registered for; a mismatch is only logged.
            if (mainId == MAIN_GP_SOCKET_IDENTITY && assId == ASS_GP_RECH_PAY_AWARD)
            {
                MSG_GP_Pay_Award_Res infoStruct = new MSG_GP_Pay_Award_Res();
                byte[] data = package.GetData();
                // A payload whose size does not match MSG_GP_Pay_Award_Res returns without
                // notifying subscribers.
                if (!HNNetToolKit.Instance.AssertSize(data.Length, infoStruct.GetType()))
                {
                    return;
                }
                infoStruct = (MSG_GP_Pay_Award_Res)HNNetToolKit.Instance.BytesToStruct(data, infoStruct.GetType());
                // Only uRes equal to 1 counts as success; any other value is passed on as failure
                // together with the decoded amounts.
                ShowAward(infoStruct.uRes == 1, infoStruct.iGetMoney, infoStruct.iGetPoint);
            }
            else
            {
                HNLogger.Log("hand out package error!!!");
                HNLogger.Log(" currunt function-> MainID:" + MAIN_GP_SOCKET_IDENTITY + "AssID:" + ASS_GP_RECH_PAY_AWARD);
                HNLogger.Log("currunt package->MainID:" + mainId + ",AssID:" + assId);
            }
        }


        void GetAwardListen(IProtocol package)
        {
            uint mainId = package.MainID;
            uint assId = package.AssID;
            // Same ID check, size check and decoding as AwardInfoListen, but the result goes to
            // the claim subscribers.
            if (mainId == MAIN_GP_SOCKET_IDENTITY && assId == ASS_GP_RECH_AWARD)
            {
                MSG_GP_Pay_Award_Res infoStruct = new MSG_GP_Pay_Award_Res();
                byte[] data = package.GetData();
                if (!HNNetToolKit.Instance.AssertSize(data.Length, infoStruct.GetType()))
                {
                    return;
                }
                infoStruct = (MSG_GP_Pay_Award_Res)HNNetToolKit.Instance.BytesToStruct(data, infoStruct.GetType());
                ResureAward(infoStruct.uRes == 1, infoStruct.iGetMoney, infoStruct.iGetPoint);
            }
            else
            {
                HNLogger.Log("hand out package error!!!");
                HNLogger.Log(" currunt function-> MainID:" + MAIN_GP_SOCKET_IDENTITY + "AssID:" + ASS_GP_RECH_AWARD);
                HNLogger.Log("currunt package->MainID:" + mainId + ",AssID:" + assId);
            }
        }

    }
}
