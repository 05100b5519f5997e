/*
 * Mirrors, byte for byte, the user record the room server sends, so HNNetToolKit can marshal a
 * message body straight into it. The field order and widths define the wire layout.
 */
using System;
using System.Runtime.InteropServices;
using ClientPlat;

namespace ShareData
{
	/// <summary>
	/// The user record the room sends (the layout of ClientPlat.U3DUserInfoStruct).
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UserInfoStruct
	{
		/// <summary>
		/// Fixed 22 bytes of GBK text; a shorter name ends at a zero byte.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
		public sbyte[] szName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
		public sbyte[] nickName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
		public sbyte[] szRanksName;
		public int dwUserID;
		public int dwAccID;
		public int dwPoint;
		public uint uWinCount;
		public uint uLostCount;
		public uint uCutCount;
		public uint uMidCount;
		public uint bLogoID;
		/// <summary>
		/// With Pack = 1 these four single bytes get no padding, so dwUserIP starts right after
		/// bGameMaster.
		/// </summary>
		public byte bDeskNO;
		public byte bDeskStation;
		public byte bUserState;
		public byte bGameMaster;
		public uint dwUserIP;
		public byte bBoy;
		public int dwFascination;
		public int iVipTime;
		public int iVipGrade;
		public int iRanks;
		public int iProtectTime;
		public int isRobot;
		/// <summary>
		/// Its width is that of the enum's underlying type, so changing that type shifts every
		/// later field.
		/// </summary>
		public E_Virtual_Four_User isVirtual;
		public long i64Money;
		public long i64Bank;
		public long i64DragonMoney;
		public long i64GamePoint;
		public int iSigned;
		public int iMatchID;
		public long i64ContestScore;
		public int iContestCount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public sbyte[] timeLeft;
		public int iRankNum;
		public int iRemainPeople;
		public int iChanpionCount;
		public int iContestTimes;
		public int iBestNum;
		public uint userInfoEx2;
	}
}
