/*
 * Sends personal-account requests over the platform socket (set avatar logo, change password, bind
 * or unbind a phone, request an SMS code, look up a user by nickname or by id) and routes the
 * replies back. Construction registers reply handlers for five main/assistant id pairs, and
 * DestroySelf removes the same pairs and drops both callbacks. Bind-phone and SMS-code replies go
 * to one caller-set callback each. Modify-info and lookup replies are raised as hall events
 * through the event center. Each lookup, bind or SMS request uses the same id pair as its reply
 * handler: 115/10, 112/1 and 117/1.
 */
using Common;
using System;
using Tools;

namespace ClientPlat
{
	public class PersonalCenter : HNSingleton<PersonalCenter>
	{
		private CallBackArg<bool> bindResult;
		private CallBackArg<string> savecode;

		/// <summary>
		/// The constructor is private, so the instance comes through the HNSingleton base, and
		/// creating it is what registers the socket handlers.
		/// </summary>
		private PersonalCenter()
		{
			this.init();
		}

		/// <summary>
		/// Assigns rather than adds, so a second caller replaces the first callback and only the
		/// latest one hears bind results.
		/// </summary>
		public void AddBingCallback(CallBackArg<bool> callback)
		{
			this.bindResult = callback;
		}

		public void ClearBingCallback()
		{
			this.bindResult = null;
		}

		/// <summary>
		/// Called only from BindPhoneListen once a reply has decoded; the result is logged even
		/// when no callback is set.
		/// </summary>
		private void BindResult(bool result)
		{
			if (this.bindResult != null)
			{
				this.bindResult(result);
			}
			HNLogger.Log("PersonalCenter-->BindPhoneResult==>result:" + result, null, null);
		}

		/// <summary>
		/// As with the bind callback, this replaces any earlier subscriber instead of adding to it.
		/// </summary>
		public void AddVerifyCodeCallback(CallBackArg<string> savecode)
		{
			this.savecode = savecode;
		}

		public void ClearVerifyCodeCallback()
		{
			this.savecode = null;
		}

		/// <summary>
		/// Only the code reaches the callback, and the log line leaves the code out.
		/// </summary>
		private void SaveVerify(string code)
		{
			if (this.savecode != null)
			{
				this.savecode(code);
			}
			HNLogger.Log("PersonalCenter-->SaveVerify", null, null);
		}


		private void ClearEvent()
		{
			this.bindResult = null;
			this.savecode = null;
		}

		public void init()
		{
			this.AddListen();
		}

		/// <summary>
		/// Handlers are removed before callbacks are cleared; the callbacks are dropped by
		/// assignment, not invoked.
		/// </summary>
		public void DestroySelf()
		{
			this.RemoveListen();
			this.ClearEvent();
		}

		public void QueryUidByNickname(string nickName)
		{
			var package = new MSG_GP_NickNameID_t();
			var bs = HNNetToolKit.Instance.StringToSbyteArray(nickName);
			// Copies the encoded name into the fixed-size _nickname field; if the encoding is
			// longer than that field, Array.Copy throws before anything is sent.
			Array.Copy(bs, package._nickname, bs.Length);
			package._nType = 1;
			// Both lookups share 115/10; _nType is the only thing that tells a name lookup (1)
			// from an id lookup (0).
			PlatFormSocket.Instance.SendData(115u, 10u, package);
		}

		public void QueryNicknameByUid(int uid)
		{
			var package = new MSG_GP_NickNameID_t();
			package._user_id = uid;
			package._nType = 0;
			PlatFormSocket.Instance.SendData(115u, 10u, package);
		}

		public void MondifyUserLogo(int logoID)
		{
			MSG_GP_S_SET_LOGO mSG_GP_S_SET_LOGO;
			mSG_GP_S_SET_LOGO = new MSG_GP_S_SET_LOGO();
			// The id is cast to uint to fit the message field; the password message below assigns
			// it without a cast.
			uint dwUserID = (uint)HNSingleton<ShareData.PersonalData>.Instance.UserInfo.UserID;
			mSG_GP_S_SET_LOGO.dwUserID = dwUserID;
			mSG_GP_S_SET_LOGO.iLogoID = (uint)logoID;
			PlatFormSocket.Instance.SendData(113u, 1u, mSG_GP_S_SET_LOGO);
			HNLogger.Log("PersonalCenter-->MondifyUserLogo-->logoID:" + logoID, null, null);
		}


		public void MondifyUserPSD(string oldpsd, string newpsd)
		{
			string nodechi = "修改密码";
			HNLogger.Log(nodechi, "PersonalCenter", "MondifyUserPSD");

			MSG_GP_S_ChPassword mSG_GP_S_ChPassword;
			mSG_GP_S_ChPassword = new MSG_GP_S_ChPassword();
			mSG_GP_S_ChPassword.Init();

			string machine = "222222";
			sbyte[] machineSbytes = HNNetToolKit.Instance.StringToSbyteArray(machine);
			Array.Copy(machineSbytes, mSG_GP_S_ChPassword.szHardID, machineSbytes.Length);

			mSG_GP_S_ChPassword.dwUserID = HNSingleton<ShareData.PersonalData>.Instance.UserInfo.UserID;

			// Both passwords go out as MD5 strings, so plaintext never enters the message.
			string md5old = HNEnctryptTools.MD5Encrypt(oldpsd);
			sbyte[] md5SbytesOld = HNNetToolKit.Instance.StringToSbyteArray(md5old);
			Array.Copy(md5SbytesOld, mSG_GP_S_ChPassword.szMD5OldPass, md5SbytesOld.Length);

			string md5new = HNEnctryptTools.MD5Encrypt(newpsd);
			sbyte[] md5SbytesNew = HNNetToolKit.Instance.StringToSbyteArray(md5new);
			Array.Copy(md5SbytesNew, mSG_GP_S_ChPassword.szMD5NewPass, md5SbytesNew.Length);

			PlatFormSocket.Instance.SendData(115u, 3u, mSG_GP_S_ChPassword);
		}
		public void BindPhone(bool IsBind, string phone)
		{
			MSG_GP_S_BindMobile mSG_GP_S_BindMobile;
			mSG_GP_S_BindMobile = new MSG_GP_S_BindMobile();
			mSG_GP_S_BindMobile.Init();
			mSG_GP_S_BindMobile.dwUserID = (uint)HNSingleton<ShareData.PersonalData>.Instance.UserInfo.UserID;
			// true maps to command type 1 and false to 0; the same phone field is filled in either
			// case.
			if (IsBind)
			{
				mSG_GP_S_BindMobile.dwCommanType = 1u;
			}
			else
			{
				mSG_GP_S_BindMobile.dwCommanType = 0u;
			}
			sbyte[] psdSbytes = HNNetToolKit.Instance.StringToSbyteArray(phone);
			Array.Copy(psdSbytes, mSG_GP_S_BindMobile.szMobileNo, psdSbytes.Length);
			// Sent on 112/1, the same pair that BindPhoneListen is registered for, so its reply
			// ends in BindResult.
			PlatFormSocket.Instance.SendData(112u, 1u, mSG_GP_S_BindMobile);
		}
		public void RequestSmsVerifyCode(string phone, string nickname)
		{
			MSG_GP_SmsVCode mSG_GP_SmsVCode;
			mSG_GP_SmsVCode = new MSG_GP_SmsVCode();
			mSG_GP_SmsVCode.Init();
			mSG_GP_SmsVCode.nType = 4u;
			sbyte[] nickbtye = HNNetToolKit.Instance.StringToSbyteArray(nickname);
			Array.Copy(nickbtye, mSG_GP_SmsVCode.szName, nickbtye.Length);
			sbyte[] psdSbytes = HNNetToolKit.Instance.StringToSbyteArray(phone);
			Array.Copy(psdSbytes, mSG_GP_SmsVCode.szMobileNo, psdSbytes.Length);
			PlatFormSocket.Instance.SendData(117u, 1u, mSG_GP_SmsVCode);
		}

		public void MondityNickName(string nickName)
		{
		}

		private void BindPhoneListen(IProtocol package)
		{
			uint mainId = package.MainID;
			uint assId = package.AssID;
			uint handleCode = package.HandleCode;
			// Since this handler is registered only for 112/1, the else branch can only log a
			// routing mismatch.
			if (mainId == 112u && assId == 1u)
			{
				byte[] tempBytes = package.GetData();
				MSG_GP_R_BindMobile mSG_GP_R_BindMobile;
				mSG_GP_R_BindMobile = new MSG_GP_R_BindMobile();
				// A reply whose length does not match the struct is dropped silently, so the bind
				// callback is never invoked for it.
				if (!HNNetToolKit.Instance.AssertSize(tempBytes.Length, mSG_GP_R_BindMobile.GetType()))
				{
					return;
				}
				mSG_GP_R_BindMobile = (MSG_GP_R_BindMobile)HNNetToolKit.Instance.BytesToStruct(tempBytes, mSG_GP_R_BindMobile.GetType());
				// Only dwCommanResult 1 counts as success; 0 or any other value reports false.
				this.BindResult(mSG_GP_R_BindMobile.dwCommanResult == 1u);
				return;
			}
			else
			{
				HNLogger.Log("hand out package error!!!", null, null);
				HNLogger.Log(" currunt function-> MainID:" + 112u + "AssID:" + 1u, null, null);
				HNLogger.Log("currunt package->MainID:" + mainId + ",AssID:" + assId, null, null);
				return;
			}
		}

		private void VerifyCodeListen(IProtocol package)
		{
			uint mainId = package.MainID;
			uint assId = package.AssID;
			uint handleCode = package.HandleCode;
			if (mainId == 117u && assId == 1u)
			{
				byte[] tempBytes = package.GetData();
				MSG_GP_SmsVCode mSG_GP_SmsVCode;
				mSG_GP_SmsVCode = new MSG_GP_SmsVCode();
				if (!HNNetToolKit.Instance.AssertSize(tempBytes.Length, mSG_GP_SmsVCode.GetType()))
				{
					return;
				}
				mSG_GP_SmsVCode = (MSG_GP_SmsVCode)HNNetToolKit.Instance.BytesToStruct(tempBytes, mSG_GP_SmsVCode.GetType());
				// Nickname and phone are decoded only for logging; the verify code alone is passed
				// on.
				sbyte[] nickname = mSG_GP_SmsVCode.szName;
				string nick = HNNetToolKit.Instance.SbyteArrayToString(nickname);
				HNLogger.Log("PersonalCenter-->VerifyCodeListen->nickname:" + nick, null, null);

				sbyte[] phone = mSG_GP_SmsVCode.szMobileNo;
				string phoneNum = HNNetToolKit.Instance.SbyteArrayToString(phone);
				HNLogger.Log("PersonalCenter-->VerifyCodeListen->phone:" + phoneNum, null, null);

				sbyte[] code = mSG_GP_SmsVCode.szVCode;
				string codeMsg = HNNetToolKit.Instance.SbyteArrayToString(code);
				SaveVerify(codeMsg);
				return;
			}
			else
			{
				HNLogger.Log("hand out package error!!!", null, null);
				HNLogger.Log(" currunt function-> MainID:" + 117u + "AssID:" + 1u, null, null);
				HNLogger.Log("currunt package->MainID:" + mainId + ",AssID:" + assId, null, null);
				return;
			}
		}

		private void ModefyUserInfoListen(IProtocol package)
		{
			uint mainId = package.MainID;
			uint assId = package.AssID;
			uint handleCode = package.HandleCode;
			// Handler for both 115/5 and 115/6; assId 5 gives success, 6 gives failure, and any
			// other value would also give failure, since isSuccess starts false.
			bool isSuccess = false;
			if (assId == 5u)
			{
				isSuccess = true;
			}
			if (assId == 6u)
			{
				isSuccess = false;
			}
			// The event fires on every call whatever the outcome, and no payload bytes are read.
			var evt = new HallEvent.HNHallModifyUserInfoResultEvent();
			evt.Result = isSuccess;
			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.TriggerEvent(evt);

		}

		private void QueryNickOrUidListen(IProtocol package)
		{
			byte[] buffer = package.GetData();
			MSG_GP_NickNameID_t msg = new MSG_GP_NickNameID_t();
			// A size mismatch returns before any event is raised, so listeners see nothing for a
			// malformed reply.
			if (!HNNetToolKit.Instance.AssertSize(buffer.Length, msg.GetType())) return;
			msg = (MSG_GP_NickNameID_t)HNNetToolKit.Instance.BytesToStruct(buffer, msg.GetType());
			var evt = new HallEvent.HNQueryNickOrUidResultEvent();
			// _nType 0 fills NickName and sets isNickName, while any other type fills Uid instead.
			if (msg._nType == 0)
			{

				evt.isNickName = true;
				evt.NickName = HNNetToolKit.Instance.SbyteArrayToString(msg._nickname);
			}
			else
			{

				evt.isNickName = false;
				evt.Uid = msg._user_id;
			}

			HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.TriggerEvent(evt);
		}

		private void AddListen()
		{
			// Both 115/6 and 115/5 are wired to one handler, which tells them apart by assId.
			PlatFormSocket.Instance.AddProcess(115u, 6u, new PrecessPackage(this.ModefyUserInfoListen));
			PlatFormSocket.Instance.AddProcess(115u, 5u, new PrecessPackage(this.ModefyUserInfoListen));
			PlatFormSocket.Instance.AddProcess(112u, 1u, new PrecessPackage(this.BindPhoneListen));
			PlatFormSocket.Instance.AddProcess(117u, 1u, new PrecessPackage(this.VerifyCodeListen));
			PlatFormSocket.Instance.AddProcess(115u, 10u, new PrecessPackage(this.QueryNickOrUidListen));
		}

		private void RemoveListen()
		{
			// Removes the same five pairs that AddListen registered, in a different order.
			PlatFormSocket.Instance.RemoveProcess(115u, 5u);
			PlatFormSocket.Instance.RemoveProcess(115u, 6u);
			PlatFormSocket.Instance.RemoveProcess(112u, 1u);
			PlatFormSocket.Instance.RemoveProcess(117u, 1u);
			PlatFormSocket.Instance.RemoveProcess(115u, 10u);
		}
	}
}
