/*
 * Defines the room-server wire formats for sitting, user state, scores, the game frame, VIP desks
 * and contests, all packed with no padding. Most are structs, but MSG_GR_S_UserSit and
 * MSG_GR_ContestChange are classes. Those two allocate their buffers through field initializers,
 * so each new instance has its array ready, and they have reference semantics when assigned.
 */
using System;
using System.Runtime.InteropServices;
using ShareData;

namespace ClientPlat
{
	#region 坐下 起立 用户
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_R_QuickSit
	{
		public int DeskStation;
	}

	/// <summary>
	/// The sit request; szPassword carries a VIP desk's password.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MSG_GR_S_UserSit
	{
		/// <summary>
		/// Total size is 22 bytes: two index bytes followed by the 20-byte password.
		/// </summary>
		public byte bDeskIndex;
		public byte bDeskStation;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public sbyte[] szPassword = new sbyte[20];
	}

	/// <summary>
	/// A user sat down or stood up (USER_SIT, USER_UP).
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_R_UserSit
	{
		/// <summary>
		/// Total size is 7 bytes: an int followed by three bytes.
		/// </summary>
		public int dwUserID;
		public byte bDeskIndex;
		public byte bDeskStation;
		public byte bUserState;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_R_UserCome
	{
		/// <summary>
		/// This struct's size is exactly that of UserInfoStruct.
		/// </summary>
		public UserInfoStruct pUserInfoStruct;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_R_UserLeft
	{
		public int dwUserID;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_R_UserCut
	{
		/// <summary>
		/// Total size is 6 bytes.
		/// </summary>
		public int dwUserID;
		public byte bDeskNO;
		public byte bDeskStation;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_S_CutUser
	{
		public int dwTargetID;
	}
	#endregion

	#region 房间消息
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_R_UserAgree
	{
		/// <summary>
		/// Total size is 3 bytes.
		/// </summary>
		public byte bDeskNO;
		public byte bDeskStation;
		public byte bAgreeGame;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_S_RefalshMoney
	{
		public int dwUserID;
		/// <summary>
		/// Total size is 12 bytes, with the money at offset 4.
		/// </summary>
		public long i64Money;
	}

	/// <summary>
	/// A user's result of a game: point, money and counts are this game's changes.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_R_UserPoint
	{
		public int dwUserID;
		/// <summary>
		/// Point and money are both 64-bit and sit at offsets 4 and 12, and the four counters fill
		/// offsets 20 to 23, for 24 bytes in total.
		/// </summary>
		public long dwPoint;
		public long dwMoney;
		public byte bWinCount;
		public byte bLostCount;
		public byte bMidCount;
		public byte bCutCount;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_R_InstantUpdate
	{
		public int dwUserID;
		/// <summary>
		/// Unlike MSG_GR_R_UserPoint, dwPoint here is a 32-bit int, so the money starts at offset 8
		/// and the struct is 16 bytes.
		/// </summary>
		public int dwPoint;
		public long dwMoney;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_Charm_Struct
	{
		public int dwUserID;
		public int iCharmValue;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_AvatarChange
	{
		public int dwUserID;
		public uint nNewLogoID;
	}
	#endregion

	#region 游戏框架
	/// <summary>
	/// The fixed head of the game info (as PC_Client_MSG_GM_S_GameInfo); the GBK text follows it.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GM_S_GameInfo
	{
		/// <summary>
		/// The struct is exactly 4 bytes, so the trailing text starts at offset 4 of the payload.
		/// </summary>
		public byte bGameStation;
		public byte bWatchOther;
		public byte bWaitTime;
		public byte bReserve;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GM_S_ClientInfo
	{
		public byte bEnableWatch;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ASS_GR_Voice
	{
		/// <summary>
		/// Total size is 8 bytes.
		/// </summary>
		public uint uUserID;
		public uint uVoiceID;
	}
	#endregion

	#region VIP桌子
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VipDeskInfo
	{
		public byte byDeskIndex;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VipDeskDismissNotify
	{
		public int iUserID;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct VipDeskDismissAgreeRes
	{
		public int iUserID;
		/// <summary>
		/// Total size is 5 bytes.
		/// </summary>
		public byte bAgree;
	}
	#endregion

	#region 比赛
	/// <summary>
	/// iTypeID 0 applies, 1 cancels.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_ContestApply
	{
		public int iUserID;
		/// <summary>
		/// Total size is 8 bytes.
		/// </summary>
		public int iTypeID;
	}

	/// <summary>
	/// E_CONTEST_APPLY_RESULT or E_CONTEST_CANCEL_RESULT.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_ContestApplyResult
	{
		public int iApplyResult;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MSG_GR_ContestChange
	{
		/// <summary>
		/// The layout is ints at 0 and 4, the 64-bit score at 8, ints at 16 and 20, and the 30-byte
		/// award text at 24, for 54 bytes in total.
		/// </summary>
		public int dwUserID;
		public int iContestCount;
		public long i64ContestScore;
		public int iRankNum;
		public int iRemainPeople;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
		public sbyte[] szAward = new sbyte[30];
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_ContestAward
	{
		/// <summary>
		/// Total size is 12 bytes.
		/// </summary>
		public int dwUserID;
		public int iAward;
		public int iAwardType;
	}

	/// <summary>
	/// iContestBegin 1: the contest begins.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_I_ContestInfo
	{
		/// <summary>
		/// Total size is 8 bytes.
		/// </summary>
		public int iContestBegin;
		public int iContestNum;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct NET_ROOM_CONTEST_PEOPLE_RESULT
	{
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct NET_ROOM_CONTEST_AWARD_RESULT
	{
	}
	#endregion
}
