/*
 * Defines the wire formats for the bank, award, mission, prop and personal-center messages, all
 * packed with no padding so their sizes equal the sum of their fields. Several structs declare
 * parameterless constructors that allocate their sbyte buffers at the SizeConst lengths. A struct
 * made with default or as an array element skips those constructors and keeps null buffers. Fields
 * typed with MissionType or OtherType take the width of those enums' underlying types.
 */
using System;
using System.Runtime.InteropServices;

namespace ClientPlat
{
	#region 银行
	/// <summary>
	/// Store (type 2) and withdraw (type 1); the reply echoes it.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct bank_op_normal
	{
		/// <summary>
		/// The layout is three ints at 0, 4 and 8, the 50-byte hash at 12 and _money at 62, for 70
		/// bytes in total.
		/// </summary>
		public int _operate_type;
		public int _user_id;
		public int _game_id;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] _szMD5Pass;
		public long _money;

		/// <summary>
		/// Runs only for new bank_op_normal(); default(bank_op_normal) and array elements skip it
		/// and keep a null _szMD5Pass.
		/// </summary>
		public bank_op_normal() { _operate_type = 0; _user_id = 0; _game_id = 0; _szMD5Pass = new sbyte[50]; _money = 0; }
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct TMSG_GP_BankInfo
	{
		public int nVer;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] szTwoPassword;
		/// <summary>
		/// With the 50-byte buffer at 4, i64Bank sits at 54 and i64Wallet at 62, for 70 bytes in
		/// total.
		/// </summary>
		public long i64Bank;
		public long i64Wallet;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct TMSG_GP_BankChPwd
	{
		public int _user_id;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] _MD5Pass_old;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] _MD5Pass_new;

		/// <summary>
		/// Total size is 104 bytes: a 4-byte id and two 50-byte buffers.
		/// </summary>
		public TMSG_GP_BankChPwd() { _user_id = 0; _MD5Pass_old = new sbyte[50]; _MD5Pass_new = new sbyte[50]; }
	}

	/// <summary>
	/// A transfer from the bank to another user, named by id (bUseDestID 1) or by nickname.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_S_TransferMoney
	{
		public int UserID;
		public int destUserID;
		public byte bUseDestID;
		/// <summary>
		/// Because bUseDestID is a single byte at offset 8, this 64-bit field starts at the
		/// unaligned offset 9.
		/// </summary>
		public long i64Money;
		public long i64ActualTransfer;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] szNickName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] szDestNickName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] szMD5Pass;

		/// <summary>
		/// This constructor lays out a 197-byte message: the name buffers start at 25 and 86 and
		/// the hash at 147.
		/// </summary>
		public MSG_GR_S_TransferMoney()
		{
			UserID = 0; destUserID = 0; bUseDestID = 0; i64Money = 0; i64ActualTransfer = 0;
			szNickName = new sbyte[61]; szDestNickName = new sbyte[61]; szMD5Pass = new sbyte[50];
		}
	}

	/// <summary>
	/// One line of the transfer log.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct NET_HALL_BANK_TRANSLOG_RESULT
	{
		/// <summary>
		/// Total size is 24 bytes.
		/// </summary>
		public int _user_id;
		public int _dest_user_id;
		public long _money;
		public long _time;
	}
	#endregion

	#region 奖励 任务
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_ONLINE_AWARD_CHECK_RESULT
	{
		public int iLeftTime;
		public int iOnLineTimeMoney;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_ONLINE_AWARD_DO_RESULT
	{
		/// <summary>
		/// Total size is 12 bytes.
		/// </summary>
		public int iCurrentGetMoney;
		public int iNextTime;
		public int iNextMoney;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_MISSSION_CHECK
	{
		public uint dwUser;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_MISSION_DO
	{
		public uint dwUserID;
		/// <summary>
		/// This field's width follows MissionType's underlying type, so changing that type moves
		/// dwGold's offset.
		/// </summary>
		public MissionType eMissionType;
		public long dwGold;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_OTHER_AWARD_CHECK_RES
	{
		public uint dwUserID;
		public byte bEnable;
		public long i64Money;
		/// <summary>
		/// This field is last, so OtherType's width changes only the total size and not the other
		/// offsets.
		/// </summary>
		public OtherType otherAWard;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_OTHER_AWARD_DO_RESULT
	{
		public uint dwUserID;
		public byte bSucc;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_SHARED_AWARD_CHECK_RESULT
	{
		public byte bEnable;
		public long i64Money;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_SHARED_AWARD_DO_RESULT
	{
		public uint dwUserID;
		public byte bSucc;
	}

	/// <summary>
	/// First-recharge award: uRes 1 when there is (or was given) an award.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_Pay_Award_Res
	{
		/// <summary>
		/// Total size is 20 bytes: a 4-byte code followed by two 64-bit amounts at 4 and 12.
		/// </summary>
		public uint uRes;
		public long iGetMoney;
		public long iGetPoint;
	}

	/// <summary>
	/// VIP daily award.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct TAwardInfoByDay
	{
		public int iRs;
		public int iArawdMoney;
	}
	#endregion

	#region 道具 战绩
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_PROP_C_GETSAVED
	{
		public int dwUserID;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct _TAG_PROP_BUY
	{
		/// <summary>
		/// Total size is 17 bytes: four ints followed by the single bUse byte at offset 16.
		/// </summary>
		public int dwUserID;
		public int nPropID;
		public int nPropBuyCount;
		public int iPropPayMoney;
		public byte bUse;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_GetRecordSheet
	{
		public int iUserID;
	}
	#endregion

	#region 个人中心
	/// <summary>
	/// Nickname to id (_nType 1) or id to nickname (_nType 0); the reply fills the other half.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_NickNameID_t
	{
		public int _user_id;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] _nickname;
		/// <summary>
		/// With the 61-byte nickname at offsets 4 to 64, _nType starts at 65, making the struct 69
		/// bytes.
		/// </summary>
		public int _nType;

		public MSG_GP_NickNameID_t() { _user_id = 0; _nickname = new sbyte[61]; _nType = 0; }
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_SET_LOGO
	{
		public uint dwUserID;
		public uint iLogoID;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_R_BindMobile
	{
		/// <summary>
		/// Total size is 12 bytes.
		/// </summary>
		public uint dwUserID;
		public uint dwCommanType;
		public uint dwCommanResult;
	}
	#endregion
}
