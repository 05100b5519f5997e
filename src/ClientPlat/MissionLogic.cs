/*
 * A singleton that links the platform socket to the hall event center for mission rewards. When
 * constructed, it registers socket handlers under main ids 143 and 144. Each handler checks the
 * payload length, converts the bytes to a struct, and triggers a hall event. Check results also
 * cache the gold per award kind. GetAward copies that cached amount into the claim it sends under
 * 144/1. RequestInfo sends the user id under 144/0, and answers arrive only through the registered
 * handlers.
 */
using HallEvent;
using ShareData;
using Common;
using EventHandleModel;
using Tools;


namespace ClientPlat
{
    public class MissionLogic : Tools.HNSingleton<MissionLogic>
    {
        /// <summary>
        /// These stay 0 until a matching check result arrives, so a claim sent before then carries
        /// 0 gold.
        /// </summary>
        private long sharedGold = 0;
        private long regGold = 0;

        private long bindPhoneGold = 0;

        /// <summary>
        /// Handler registration happens in the constructor, so it runs once for each MissionLogic
        /// instance that is created.
        /// </summary>
        public MissionLogic()
        {
            AddAwardListen();
        }

        public void RequestFirstRegAward()
        {
        }

        public void RequestBindPhoneAward()
        {
        }

        public void RequestSharedAward()
        {
           
        }

        /// <summary>
        /// Sub-ids 2 and 3 share one handler. That handler picks the award kind from the payload's
        /// otherAWard field, not from the sub-id.
        /// </summary>
        void AddAwardListen()
        {
            PlatFormSocket.Instance.AddProcess(144u, 2u, OtherAwardListne);
            PlatFormSocket.Instance.AddProcess(144u, 3u, OtherAwardListne);
            PlatFormSocket.Instance.AddProcess(144u, 4u, OtherAwardDone);


            PlatFormSocket.Instance.AddProcess(143u, 1u, SharedAwardListen);
            PlatFormSocket.Instance.AddProcess(143u, 2u, SharedAwardDone);

        }

        void RemoveAwardListen()
        {
            PlatFormSocket.Instance.RemoveProcess(144u, 0u);
            PlatFormSocket.Instance.RemoveProcess(144u, 1u);
            PlatFormSocket.Instance.RemoveProcess(144u, 2u);
            PlatFormSocket.Instance.RemoveProcess(144u, 3u);
            PlatFormSocket.Instance.RemoveProcess(144u, 4u);
            PlatFormSocket.Instance.RemoveProcess(143u, 0u);
            PlatFormSocket.Instance.RemoveProcess(143u, 1u);
            PlatFormSocket.Instance.RemoveProcess(143u, 2u);
        }

        /// <summary>
        /// 请求奖励信息
        /// </summary>
        public void RequestInfo()
        {
            HNLogger.Log("获取奖励信息...");
            MSG_GP_S_MISSSION_CHECK check = new MSG_GP_S_MISSSION_CHECK();
            check.dwUser = (uint)PersonalData.Instance.UserInfo.UserID;
            PlatFormSocket.Instance.SendData(144u, 0u, check);
        }

        /// <summary>
        /// 请求奖励信息(专门用于测试)
        /// </summary>
        public void RequestInfo(int index)
        {
            HNLogger.Log("获取奖励信息...");
            // Any index outside 0–2 only logs and sends nothing.
            switch (index)
            {
                case 0:
                    MSG_GP_S_OTHER_AWARD_DO_RESULT firstRegResult = new MSG_GP_S_OTHER_AWARD_DO_RESULT();
                    firstRegResult.dwUserID = (uint)PersonalData.Instance.UserInfo.UserID;
                    firstRegResult.bSucc = 1;
                    PlatFormSocket.Instance.SendData(144u, 4u, firstRegResult);
                    break;
                case 1:
                    MSG_GP_S_OTHER_AWARD_DO_RESULT bindPhoneResult = new MSG_GP_S_OTHER_AWARD_DO_RESULT();
                    bindPhoneResult.dwUserID = (uint)PersonalData.Instance.UserInfo.UserID;
                    bindPhoneResult.bSucc = 1;
                    PlatFormSocket.Instance.SendData(144u, 4u, bindPhoneResult);
                    break;
                case 2:
                    MSG_GP_S_SHARED_AWARD_DO_RESULT sharedResult = new MSG_GP_S_SHARED_AWARD_DO_RESULT();
                    sharedResult.dwUserID = (uint)PersonalData.Instance.UserInfo.UserID;
                    sharedResult.bSucc = 1;
                    PlatFormSocket.Instance.SendData(143u, 2u, sharedResult);
                    break;
            }
        }

        /// <summary>
        /// Example: (OTHER_AWARD, BIND_PHONE) sends bindPhoneGold. OTHER_AWARD with any other
        /// OtherType sends regGold, and SHARED_AWARD sends sharedGold. ONLINE_AWARD leaves dwGold
        /// unset.
        /// </summary>
        public void GetAward(MissionType misstype, OtherType ot = OtherType.FIRST_REGISTER)
        {
            MSG_GP_S_MISSION_DO missionDo = new MSG_GP_S_MISSION_DO();
            missionDo.dwUserID = (uint)PersonalData.Instance.UserInfo.UserID;
            missionDo.eMissionType = misstype;
            switch (misstype)
            {
                case MissionType.ONLINE_AWARD:
                    break;
                case MissionType.SHARED_AWARD:
                    missionDo.dwGold = sharedGold;
                    break;
                case MissionType.OTHER_AWARD:
                    if (ot == OtherType.BIND_PHONE)
                    {
                        missionDo.dwGold = bindPhoneGold;
                    }
                    else
                    {
                        missionDo.dwGold = regGold;
                    }
                    break;
                default:
                    break;
            }
            // The award kind goes in eMissionType, and the sub-id stays 1 for all kinds.
            PlatFormSocket.Instance.SendData(144u, 1u, missionDo);
        }

        void OtherAwardListne(IProtocol package)
        {
            MSG_GP_S_OTHER_AWARD_CHECK_RES result = new MSG_GP_S_OTHER_AWARD_CHECK_RES();
            //数据安全检测
            byte[] objBuffer = package.GetData();
            // When AssertSize rejects the length, the packet is dropped without an event, so the
            // window keeps its previous button state.
            if (!HNNetToolKit.Instance.AssertSize(objBuffer.Length, result.GetType()))
            {
                return;
            }
            result = (MSG_GP_S_OTHER_AWARD_CHECK_RES)HNNetToolKit.Instance.BytesToStruct(objBuffer, result.GetType());

            OtherType ot = result.otherAWard;
            switch (ot)
            {
                case OtherType.FIRST_REGISTER:
                    HNHallFirstRegAwardResultEven firstRegEvent = new HNHallFirstRegAwardResultEven();
                    firstRegEvent.dwUserID = result.dwUserID;
                    firstRegEvent.bEnable = result.bEnable;
                    firstRegEvent.i64Money = result.i64Money;
                    // The amount is cached before the event is triggered, so a claim made from
                    // inside a handler already sends the new amount. It is cached even when
                    // bEnable is not 1.
                    regGold = result.i64Money;
                    EventCenter.Instance.TriggerEvent(firstRegEvent);
                    break;
                case OtherType.BIND_PHONE:
                    HNHallBPAwardResultEven bindPhoneEvent = new HNHallBPAwardResultEven();
                    bindPhoneEvent.dwUserID = result.dwUserID;
                    bindPhoneEvent.bEnable = result.bEnable;
                    bindPhoneEvent.i64Money = result.i64Money;
                    bindPhoneGold = result.i64Money;
                    EventCenter.Instance.TriggerEvent(bindPhoneEvent);
                    break;
                // Kinds other than these two are ignored, and nothing is cached.
                default:
                    break;
            }
        }

        /// <summary>
        /// One completion event covers both first-registration and bound-phone claims. It carries
        /// only bSucc.
        /// </summary>
        void OtherAwardDone(IProtocol package)
        {
            MSG_GP_S_OTHER_AWARD_DO_RESULT result = new MSG_GP_S_OTHER_AWARD_DO_RESULT();
            //数据安全检测
            byte[] objBuffer = package.GetData();
            // A packet whose length is rejected triggers no event, so the window's claim lock
            // stays set until OnDisable.
            if (!HNNetToolKit.Instance.AssertSize(objBuffer.Length, result.GetType()))
            {
                return;
            }
            result = (MSG_GP_S_OTHER_AWARD_DO_RESULT)HNNetToolKit.Instance.BytesToStruct(objBuffer, result.GetType());
            OtherAwardCompletedEvent completedEvent = new OtherAwardCompletedEvent();
            completedEvent.bSucc = result.bSucc;
            EventCenter.Instance.TriggerEvent(completedEvent);
        }

        void SharedAwardDone(IProtocol package)
        {
            MSG_GP_S_SHARED_AWARD_DO_RESULT result = new MSG_GP_S_SHARED_AWARD_DO_RESULT();
            //数据安全检测
            byte[] objBuffer = package.GetData();
            if (!HNNetToolKit.Instance.AssertSize(objBuffer.Length, result.GetType()))
            {
                return;
            }
            result = (MSG_GP_S_SHARED_AWARD_DO_RESULT)HNNetToolKit.Instance.BytesToStruct(objBuffer, result.GetType());
            ShareAwardCompletedEvent completedEvent = new ShareAwardCompletedEvent();
            // Unlike the other-award completion, this event also carries the user id.
            completedEvent.bSucc = result.bSucc;
            completedEvent.Userid = result.dwUserID;
            EventCenter.Instance.TriggerEvent(completedEvent);
        }

        /// <summary>
        /// 分享之后返回的数据
        /// </summary>
        /// <param name="package"></param>
        void SharedAwardListen(IProtocol package)
        {
            MSG_GP_S_SHARED_AWARD_CHECK_RESULT result = new MSG_GP_S_SHARED_AWARD_CHECK_RESULT();
            //数据安全检测
            byte[] objBuffer = package.GetData();
            if (!HNNetToolKit.Instance.AssertSize(objBuffer.Length, result.GetType()))
            {
                return;
            }
            // The decoded struct is passed on whole as SharedAward, which the window reads for
            // bEnable and i64Money.
            result = (MSG_GP_S_SHARED_AWARD_CHECK_RESULT)HNNetToolKit.Instance.BytesToStruct(objBuffer, result.GetType());
            HNHallSharedAwardResultEven gives = new HNHallSharedAwardResultEven();
            gives.SharedAward = result;

            // Cached before the event is triggered, in the same order as OtherAwardListne, so any
            // claim made right away sends this amount.
            sharedGold = result.i64Money;
            EventCenter.Instance.TriggerEvent(gives);
        }


    }

}
