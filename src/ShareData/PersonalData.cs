/*
 * Holds the logged-in user's profile and hall data as shared state. Both start as empty objects,
 * so reading them before login gives empty data rather than null. Init then builds new UserInfo
 * and HallInfo objects from the login result and swaps them in, so any reference taken earlier
 * keeps the old data.
 */
using Tools;

namespace ShareData
{
	/// <summary>
	/// The logged-in user: the profile and the hall data of the login result.
	/// </summary>
	public class PersonalData : HNSingleton<PersonalData>
	{
		public IUserInfo UserInfo = new UserInfo();

		public IHallInfo HallInfo = new HallInfo();

		public bool HallConnectState = false;

		public LoginType LoginType;

		/// <summary>
		/// The VIP room left on a disconnect, or a negative value.
		/// </summary>
		public int CutVipRoomId = -1;

		public void Init(MSG_GP_R_LogonResult result)
		{
			HNNetToolKit kit = HNNetToolKit.Instance;
			// Filled completely before being assigned to UserInfo, so the field only ever points
			// at a whole profile.
			UserInfo user = new UserInfo();
			user.UserID = result.dwUserID;
			user.LoginName = kit.SbyteArrayToString(result.szName);
			user.NickName = kit.SbyteArrayToString(result.nickName);
			user.MD5PassWord = kit.SbyteArrayToString(result.szMD5Pass);
			user.LogoID = (int)result.bLogoID;
			// Only 1 counts as a boy; every other value gives false.
			user.IsBoy = result.bBoy == 1;
			user.Money = result.i64Money;
			user.BankMoney = result.i64Bank;
			user.Jewels = result.iJewels;
			user.Tickets = result.iLotteries;
			user.Fascination = result.dwFascination;
			user.VipRemainTime = result.iVipTime;
			user.HeadUrl = kit.SbyteArrayToString(result.szHeadUrl);
			UserInfo = user;
			HallInfo = new HallInfo(result);
			CutVipRoomId = result.iCutRoomID;
		}
	}

	/// <summary>
	/// The hall's part of the login result.
	/// </summary>
	public class HallInfo : IHallInfo
	{
		public string MobileNo { get; set; }
		/// <summary>
		/// Private setters: TML_SN, MD5PassWord, RealName and IDCardNo change only in the login
		/// constructor.
		/// </summary>
		public string TML_SN { get; private set; }
		public string MD5PassWord { get; private set; }
		public string Signature { get; set; }
		public string RealName { get; private set; }
		public string IDCardNo { get; private set; }
		public string QQNo { get; set; }
		public string Nationality { get; set; }
		public string Province { get; set; }
		public string City { get; set; }
		public string ZipCode { get; set; }
		public string Email { get; set; }
		public string Address { get; set; }
		public string Schooling { get; set; }
		public string TelNo { get; set; }
		public string MSNAccount { get; set; }
		public bool IsLockMatchine { get; set; }
		public bool IsBindMobile { get; set; }
		public bool IsAllowedAddingFriend { get; set; }
		/// <summary>
		/// IsTourist, IsSigned and IsGetVipAward are not filled from the login result and stay
		/// false until set elsewhere.
		/// </summary>
		public bool IsTourist { get; set; }
		public bool IsSigned { get; set; }
		public bool IsGetVipAward { get; set; }

		/// <summary>
		/// Leaves every string null and every flag false; PersonalData holds this until login.
		/// </summary>
		public HallInfo()
		{
		}

		public HallInfo(MSG_GP_R_LogonResult result)
		{
			HNNetToolKit kit = HNNetToolKit.Instance;
			MobileNo = kit.SbyteArrayToString(result.szMobileNo);
			TML_SN = kit.SbyteArrayToString(result.TML_SN);
			// The password hash is kept here as well as in UserInfo, both from szMD5Pass.
			MD5PassWord = kit.SbyteArrayToString(result.szMD5Pass);
			Signature = kit.SbyteArrayToString(result.szSignDescr);
			RealName = kit.SbyteArrayToString(result.szRealName);
			IDCardNo = kit.SbyteArrayToString(result.szIDCardNo);
			QQNo = kit.SbyteArrayToString(result.szQQNum);
			Nationality = kit.SbyteArrayToString(result.szAdrNation);
			Province = kit.SbyteArrayToString(result.szAdrProvince);
			City = kit.SbyteArrayToString(result.szAdrCity);
			ZipCode = kit.SbyteArrayToString(result.szZipCode);
			Email = kit.SbyteArrayToString(result.szEmail);
			Address = kit.SbyteArrayToString(result.szAddress);
			Schooling = kit.SbyteArrayToString(result.szSchooling);
			TelNo = kit.SbyteArrayToString(result.szTelNo);
			MSNAccount = kit.SbyteArrayToString(result.szMSNID);
			// Any non-zero value counts as true for these three flags.
			IsLockMatchine = result.iLockMathine != 0;
			IsBindMobile = result.iBindMobile != 0;
			IsAllowedAddingFriend = result.iAddFriendType != 0;
		}
	}
}
