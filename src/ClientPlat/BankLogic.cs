/*
 * Wraps the client's bank operations: opening the bank, transfers, transfer history, depositing,
 * withdrawing and changing the bank password. Each Request method builds a request struct, hashes
 * any typed password with HNEnctryptTools.MD5Encrypt, and sends it through
 * PlatFormSocket.Instance.SendData with a PrecessPackage callback. The matching Listen method
 * decodes the reply, adjusts the balances in PersonalData.UserInfo and raises a result event on
 * EventCenter for the UI. OpenBankListen caches the bank version and a password buffer that
 * RequestStoreMoney reuses, so the bank must be opened successfully before a deposit is sent.
 */
using System;
using Sockets;
using Common;
using Tools;
using ShareData;
using System.Collections.Generic;
using HallEvent;
using EventHandleModel;

namespace ClientPlat
{
	/// <summary>
	/// Singleton that keeps the bank state between the open reply and later requests; DestroySelf
	/// is its teardown entry point.
	/// </summary>
	public class BankLogic : HNSingleton<BankLogic>
	{
        //银行是否已打开
		bool IsOpen = false;
        //银行版本
        int nVer = 0;
        //银行密码
        sbyte[] BankPsd = new sbyte[50];

		/// <summary>
		/// Replies are handled by the callbacks passed to each SendData call, not by standing
		/// subscriptions made here.
		/// </summary>
		public BankLogic()
		{ 
			AddListen ();
		}
		void Destroy()
		{ 
			RemoveListen ();
		}

		#region 监听相关
		void AddListen()
		{
		}
		void RemoveListen()
		{
            // Unregisters the handlers for the five bank sub-commands on the platform socket; the
            // null check lets teardown run when no socket instance exists.
            if (PlatFormSocket.Instance != null)
            {
                PlatFormSocket.Instance.RemoveProcess((uint)MainType.MDM_GP_BANK, (uint)SendBankType.BankOpen);
                PlatFormSocket.Instance.RemoveProcess((uint)MainType.MDM_GP_BANK, (uint)SendBankType.Transfer);
                PlatFormSocket.Instance.RemoveProcess((uint)MainType.MDM_GP_BANK, (uint)SendBankType.TransferLogs);
                PlatFormSocket.Instance.RemoveProcess((uint)MainType.MDM_GP_BANK, (uint)SendBankType.Save);
                PlatFormSocket.Instance.RemoveProcess((uint)MainType.MDM_GP_BANK, (uint)SendBankType.ModifyPwd);
            }
		}
        #endregion

        #region UI显示通知
        /// <summary>
        /// 转账结果通知
        /// </summary>
        public void OnTransferResult(bool result, string tip)
        { 
            // Also reachable from outside this class; it packs the flag and message into an
            // HNBankTransferResultEvent and dispatches it through EventCenter, the same way
            // TransferListen reports.
            HNBankTransferResultEvent evt = new HNBankTransferResultEvent();
            evt.Result = result;
            evt.Tip = tip;
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
        }

        void OnTransferLogsProcess(List<object> logs)
        {
        }
        /// <summary>
        /// 打开银行通知
        /// </summary>
        void OnOpenBankMessage(bool IsOpen, string tip)
        { 
            // Result carries the open flag. On success OpenBankListen passes the IsOpen field
            // after setting it; on failure it passes a literal false.
            HNBankOpenEvent evt = new HNBankOpenEvent();
            evt.Result = IsOpen;
            evt.Tip = tip;
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
        }

        /// <summary>
        /// 修改密码返回
        /// </summary>
        void OnMondifyPsdMessage(bool IsSuccess, string tip)
        {
            // Raised only for the two ModifyBankPsdCode values that ModifyPsdListen handles.
            HNBankModifyPsdEvent evt = new HNBankModifyPsdEvent();
            evt.Result = IsSuccess;
            evt.Tip = tip;
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
        }

        void OnStoreAndDrawMessage(bool isSuccess, string tip)
        {
            // Shared by deposit and withdrawal replies; only the tip text tells them apart for the
            // UI.
            HNBankSoreAndDrawResultEvent evt = new HNBankSoreAndDrawResultEvent();
            evt.Result = isSuccess;
            evt.Tip = tip;
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
        }

        #endregion

        #region 向服务器发送消息

        /// <summary>
        /// 发送打开银行指令
        /// </summary>
        public void RequestOpenBank()
        {
            // The log comes before the null check, so the attempt is recorded even when no socket
            // exists and nothing is sent.
            HNLogger.Log("请求打开银行","BankLogic","RequestOpenBank");
            if (PlatFormSocket.Instance == null)
            {
                return;
            }
            // No payload is sent. OpenBankListen receives the reply and fills the cached version,
            // the password buffer and both balances.
            PlatFormSocket.Instance.SendData((uint)MainType.MDM_GP_BANK, (uint)SendBankType.BankOpen,
                                new PrecessPackage(OpenBankListen));
        }
        /// <summary>
        /// 发送转账指令
        /// </summary>
        public void RequestTransfer(string DestNickName,int DestUid,bool UseDestUid,string psd,long money)
        {
            // Logged before validation, so rejected amounts still appear in the log.
            string logstring = string.Format("请求转账,DestNickName:{0},money:{1}", DestNickName, money);
            HNLogger.Log(logstring,"BankLogic","RequestTransfer");
            // Zero or negative amounts return without sending anything or raising any event.
            if (money <= 0)
            {
                return;
            }

            var sendStruct = new MSG_GR_S_TransferMoney();
            sendStruct.i64Money = money;
            sendStruct.destUserID = DestUid;
            sendStruct.UserID = HNSingleton<PersonalData>.Instance.UserInfo.UserID;

            // bUseDestID tells the request whether destUserID or szDestNickName identifies the
            // recipient; destUserID is filled in either way.
            if (UseDestUid)
            {
                sendStruct.bUseDestID = 1;

                // The self-transfer check compares user IDs, so it applies only in ID mode.
                if (DestUid == HNSingleton<PersonalData>.Instance.UserInfo.UserID)
                {
                    HNLogger.Log("不能转账给自己","BankLogic","RequestTransfer");
                    return;
                }
            }
            else
            {
                sendStruct.bUseDestID = 0;
            }
            sbyte[] NickNamearry = HNNetToolKit.Instance.StringToSbyteArray(HNSingleton<PersonalData>.Instance.UserInfo.NickName);
            // Array.Copy throws ArgumentException if the converted nickname is longer than
            // szNickName, so names must fit the struct's fixed buffer.
            Array.Copy(NickNamearry, sendStruct.szNickName, NickNamearry.Length);
            sbyte[] DestNickNameArry = HNNetToolKit.Instance.StringToSbyteArray(DestNickName);
            Array.Copy(DestNickNameArry, sendStruct.szDestNickName, DestNickNameArry.Length);

            // Only the hash of the typed password goes into szMD5Pass; the same conversion and
            // buffer-length limit apply.
            string PassCode = HNEnctryptTools.MD5Encrypt(psd);
            sbyte[] PassWordData = HNNetToolKit.Instance.StringToSbyteArray(PassCode);
            
            Array.Copy(PassWordData, sendStruct.szMD5Pass, PassWordData.Length);

            // TransferListen handles the reply and decrements BankMoney on success.
            PlatFormSocket.Instance.SendData((uint)MainType.MDM_GP_BANK, (uint)SendBankType.Transfer,sendStruct, 
                                new PrecessPackage(TransferListen));
        }
        /// <summary>
        /// 请求转账流水
        /// </summary>
        public void RequestTransferLog()
        {
            // Sends no payload; TransferLogsListen decodes the reply into records.
            PlatFormSocket.Instance.SendData((uint)MainType.MDM_GP_BANK,(uint)SendBankType.TransferLogs,
                                new PrecessPackage(TransferLogsListen));
        }

        /// <summary>
        /// 把钱存进保险柜
        /// </summary>
        public void RequestStoreMoney(long money)
        {
            HNLogger.Log("BankLogic-->StoreMoney-->.....");
            if (money <= 0)
            {
                // A rejected amount is logged as an error, and nothing is sent.
                string logString = string.Format("money:{0}<0", money);
                HNLogger.ErrorInfo(logString,"BankLogic","StoreMoney");
                return;
            }
            var sendStruct = new bank_op_normal();
            // Operate type 2 is echoed back in the reply and selects the deposit branch in
            // StoreAndDrawListen.
            sendStruct._operate_type = 2;//存钱
            sendStruct._user_id = HNSingleton<PersonalData>.Instance.UserInfo.UserID;
            sendStruct._game_id = 0;
            // Deposits reuse the password buffer cached by OpenBankListen; until a bank open has
            // succeeded, the buffer still holds its initial contents. The copy needs _szMD5Pass to
            // hold at least 50 elements, or Array.Copy throws.
            Array.Copy(BankPsd, sendStruct._szMD5Pass, BankPsd.Length);
            sendStruct._money = money;
            // The amount is logged a second time only when GameConfig.DebugModule is set.
            if (GameConfig.DebugModule)
            {
                string logString = string.Format("money:{0}", money);
                HNLogger.Log(logString , "BankLogic","StoreMoney");
            }
            // Balances are not touched here; they change only when the success reply arrives.
            PlatFormSocket.Instance.SendData((uint)MainType.MDM_GP_BANK, (uint)SendBankType.Save,sendStruct,
                                new PrecessPackage(StoreAndDrawListen));
        }

        /// <summary>
        /// Withdrawal hashes the typed password and sends operate type 1 under the same main and
        /// sub IDs and callback as RequestStoreMoney. StoreAndDrawListen tells the two apart by the
        /// _operate_type echoed in the reply.
        /// </summary>
        public void RequestGetMoney(long money,string password)
        {
            if (money <= 0)
            {
                string logString = string.Format("money:{0}<0", money);
                HNLogger.ErrorInfo(logString,"BankLogic","RequestGetMoney");
                return;
            }

            var sendStruct = new bank_op_normal();
            sendStruct._operate_type = 1;//取钱
            sendStruct._user_id = HNSingleton<PersonalData>.Instance.UserInfo.UserID;
            sendStruct._game_id = 0;
          
            string StrCode = HNEnctryptTools.MD5Encrypt(password);
            sbyte[] PassworData = HNNetToolKit.Instance.StringToSbyteArray(StrCode);
            Array.Copy(PassworData, sendStruct._szMD5Pass, PassworData.Length);
            
            sendStruct._money = money;
            PlatFormSocket.Instance.SendData((uint)MainType.MDM_GP_BANK, (uint)SendBankType.Save, sendStruct,
                                new PrecessPackage(StoreAndDrawListen));
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        public void RequestModifyPsd(string oldpsd,string newpsd)
        {
            // The old and new passwords are hashed separately into their own fixed buffers, and
            // each copy needs the hash to fit its buffer. The outcome arrives in ModifyPsdListen.
            var sendstruct = new TMSG_GP_BankChPwd();
            sendstruct._user_id = HNSingleton<PersonalData>.Instance.UserInfo.UserID;

            string StrOldCode = HNEnctryptTools.MD5Encrypt(oldpsd);
            sbyte[] OldPassworData = HNNetToolKit.Instance.StringToSbyteArray(StrOldCode);
            Array.Copy(OldPassworData, sendstruct._MD5Pass_old, OldPassworData.Length);


            string StrNewCode = HNEnctryptTools.MD5Encrypt(newpsd);
            sbyte[] NewPassworData = HNNetToolKit.Instance.StringToSbyteArray(StrNewCode);
            Array.Copy(NewPassworData, sendstruct._MD5Pass_new, NewPassworData.Length);
           

            PlatFormSocket.Instance.SendData((uint)MainType.MDM_GP_BANK, (uint)SendBankType.ModifyPwd,sendstruct,
                                new PrecessPackage(ModifyPsdListen));
        }




        #endregion

        #region 服务器返回处理

        void TransferListen(IProtocol package)
        {
            uint mainId = package.MainID;
            uint assId = package.AssID;
            uint HandleCode = package.HandleCode;
            bool result = false;
            string tip = string.Empty;
            var transferStruct = new MSG_GR_S_TransferMoney();
            byte[] transferdata = package.GetData();
            // A payload whose size does not match MSG_GR_S_TransferMoney is dropped without
            // raising any result event, so the UI hears nothing for it.
            if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), transferStruct.GetType()))
            {
                return;
            }
            transferStruct = (MSG_GR_S_TransferMoney) HNNetToolKit.Instance.BytesToStruct(transferdata, typeof(MSG_GR_S_TransferMoney));

            // Result is true for any success. The message and the balance change apply only when
            // UserID is the current user; otherwise an empty tip is sent.
            if (HandleCode == (uint)TransferCode.Success)
            {
                result = true;
                if (transferStruct.UserID == HNSingleton<PersonalData>.Instance.UserInfo.UserID)
                {
                    string nickName = HNNetToolKit.Instance.SbyteArrayToString(transferStruct.szDestNickName);
                    tip = string.Format("到账通知,您已经给用户{0}({1})转账{2}金币.@扣除手续费实际到帐:{3}金币", nickName, transferStruct.destUserID, transferStruct.i64Money, transferStruct.i64ActualTransfer);
                    // Deducts the requested amount, not the fee-adjusted i64ActualTransfer. With
                    // i64Money 1000 and i64ActualTransfer 990, BankMoney drops by 1000 while the
                    // message reports 990 arriving.
                    HNSingleton<PersonalData>.Instance.UserInfo.BankMoney -= transferStruct.i64Money;
                }
            }
            else
            {
                result = false;
                // Depending on the code, the failure messages read i64ActualTransfer as the
                // minimum amount, the required multiple or the current bank balance.
                switch (HandleCode)
                {
                    case (uint)TransferCode.PassWordError:
                        tip = "您输入的密码没有通过验证，请重新输入密码！";
                        break;
                    case (uint)TransferCode.UserMoneyNotEoungh:
                        tip = "您暂时还不可以转帐，银行存款未达到单次最低转账金额";
                        break;
                    case (uint)TransferCode.TransferMoneyLessMinNumber:
                        tip = string.Format("转帐不成功，单次转帐金额必须大于{0}金币。", transferStruct.i64ActualTransfer);
                        break;
                    case (uint)TransferCode.TransferMoneyNotIntegralMultiple:
                        tip = string.Format("转帐不成功！转帐金额必须是{0}的整数倍。", transferStruct.i64ActualTransfer);
                        break;
                    case (uint)TransferCode.BankMoneyNotEnough:
                        tip = string.Format("转帐不成功！您银行中只有{0}金币，不够支付本次转帐{1}金币。", transferStruct.i64ActualTransfer, transferStruct.i64Money);
                        break;
                    case (uint)TransferCode.ExceedTransferTotalMoneyCanNotEveryDay:
                        tip = "您今天转账的数额达到了最高限度! 建议输入小一些的数值，再转账试试。";
                        break;
                    case (uint)TransferCode.UserNotFound://用户没找到
                        tip = "转帐目标不存在,请查实帐号再试!";
                        break;
                    // Any code not listed falls back to a generic network-congestion message.
                    default:
                        tip = "网络拥塞,存入失败!请稍后再试!";
                        break;
                }
            }
            OnTransferResult(result, tip);
        }

        void TransferLogsListen(IProtocol package)
        {
            uint mainId = package.MainID;
            uint assId = package.AssID;
            uint HandleCode = package.HandleCode;
            // Only a HandleCode equal to RecvBankType.OldObject is processed; any other code, and
            // the data with it, is ignored.
            if (HandleCode == (uint)RecvBankType.OldObject)
            {
                byte[] data = package.GetData();
                var CommonNews = new NET_HALL_BANK_TRANSLOG_RESULT();

                // No size check comes before this; the whole payload is converted against the
                // NET_HALL_BANK_TRANSLOG_RESULT record type into a list passed to
                // OnTransferLogsProcess.
                var logs = HNNetToolKit.Instance.BytesToStructArray(data, CommonNews.GetType());
                OnTransferLogsProcess(logs);
            }
        }

        void OpenBankListen(IProtocol package)
        {
            HNLogger.Log( "BankLogic-->OpenBankListen--->");
            uint HandleCode = package.HandleCode;

            // Only RecvBankType.Fail counts as failure; every other HandleCode takes the success
            // path below.
            if (HandleCode == (uint)RecvBankType.Fail)
            {
                OnOpenBankMessage(false, "打开银行失败,请稍后再试!");
                return;
            }
            var bankInfo = new TMSG_GP_BankInfo();
            bankInfo = (TMSG_GP_BankInfo)HNNetToolKit.Instance.BytesToStruct(package.GetData(), typeof(TMSG_GP_BankInfo));
            nVer = bankInfo.nVer;
            sbyte[] Psd = bankInfo.szTwoPassword;
            // Caches the received second password for RequestStoreMoney. A source longer than 50
            // elements makes Array.Copy throw before the balances are updated.
            Array.Copy(Psd, BankPsd, Psd.Length);

            // Both balances are overwritten with the values from the reply rather than adjusted,
            // so they replace whatever earlier deltas produced.
            HNSingleton<PersonalData>.Instance.UserInfo.BankMoney = bankInfo.i64Bank;
            HNSingleton<PersonalData>.Instance.UserInfo.Money = bankInfo.i64Wallet;
            IsOpen = true;
            OnOpenBankMessage(IsOpen, "成功打开银行");
        }

        void ModifyPsdListen(IProtocol package)
        {
            uint HandleCode = package.HandleCode;
            // The raw code is cast to ModifyBankPsdCode; values other than Success and Error raise
            // no event, so the UI gets no reply for them.
            var code = (ModifyBankPsdCode)HandleCode;
            switch (code)
            {
                case ModifyBankPsdCode.Success:
                    OnMondifyPsdMessage(true, "修改银行密码成功！请妥善保管新密码。");
                    break;
                case ModifyBankPsdCode.Error:
                    OnMondifyPsdMessage(false, "修改银行密码失败，旧银行不正确！");
                    break;
            }
        }

        void StoreAndDrawListen(IProtocol package)
        {
            uint HandleCode = package.HandleCode;
            byte[] data = package.GetData();
            switch (HandleCode)
            {
                case (uint)RecvBankType.Success:
                    var battle = new bank_op_normal();

                    // A success reply whose size does not match bank_op_normal is dropped without
                    // any event.
                    if (!HNNetToolKit.Instance.AssertSize(data.Length, battle.GetType()))
                    {
                        return;
                    }
                    battle = (bank_op_normal)HNNetToolKit.Instance.BytesToStruct(data, battle.GetType());
                    long money = battle._money;


                    // The echoed operate type picks the direction. With BankMoney 5000 and Money
                    // 200, a 1000 withdrawal (type 1) leaves BankMoney 4000 and Money 1200. A type
                    // other than 1 or 2 changes nothing and raises no event.
                    int type = (int)battle._operate_type;
                    if (type == 1)
                    {
                        HNSingleton<PersonalData>.Instance.UserInfo.BankMoney -=
                            money;
                        HNSingleton<PersonalData>.Instance.UserInfo.Money +=
                            money;
                        OnStoreAndDrawMessage(true, "取款成功");
                    }
                    if (type == 2)
                    {
                        HNSingleton<PersonalData>.Instance.UserInfo.BankMoney +=
                             money;
                        HNSingleton<PersonalData>.Instance.UserInfo.Money -= 
                            money;
                        OnStoreAndDrawMessage(true, "存款成功"); 
                    }
                    break;
                // Failure codes map to fixed messages with a false result; an unrecognised code is
                // only logged and raises nothing.
                case (uint)RecvBankType.NotFound:
                    OnStoreAndDrawMessage(false, "没有找到用户");
                    break;
                case (uint)RecvBankType.WordError:
                    OnStoreAndDrawMessage(false, "错误密码");
                    break;
                case (uint)RecvBankType.NotEnough:
                    OnStoreAndDrawMessage(false, "余额不足");
                    break;
                case (uint)RecvBankType.InRoom:
                    OnStoreAndDrawMessage(false, "房间中不能进行存取操作");
                    break;
                default:
                    HNLogger.Log("存钱，取钱结果监听返回未知错误");
                    break;
            }

        }
        #endregion

        /// <summary>
        /// Public teardown: Destroy unregisters the bank handlers.
        /// </summary>
        public void DestroySelf()
        {
            Destroy();
        }
	}
}
