/*
 * Mirrors a logon-result message byte for byte so it can be marshalled between a raw buffer and
 * these fields. With sequential layout and Pack = 1, fields sit in declaration order with no
 * padding. Reordering, retyping or resizing any field therefore shifts every later offset and
 * breaks decoding against the other side's layout.
 */
using System;
using System.Runtime.InteropServices;

namespace ShareData
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_R_LogonResult
	{
		public int dwUserID;

		public int dwGamePower;

		public int dwMasterPower;

		public int dwMobile;

		public int dwAccID;

		public uint dwLastLogonIP;

		public uint dwNowLogonIP;

		public int iLogonType;

		public uint bLogoID;

		public byte bBoy;

		/// <summary>
		/// Text fields are fixed-length inline sbyte arrays rather than strings, so their bytes
		/// arrive raw and callers must decode them and find the terminator themselves. Arrays
		/// written back through the marshaller must have exactly SizeConst elements.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] szName;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public sbyte[] TML_SN;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] szMD5Pass;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public sbyte[] nickName;

		/// <summary>
		/// These two 64-bit amounts follow directly after the last char array with no alignment
		/// gap, because Pack = 1.
		/// </summary>
		public long i64Money;

		public long i64Bank;

		public int iJewels;

		public int iLotteries;

		public int dwFascination;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public sbyte[] szSignDescr;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public sbyte[] szRealName;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
		public sbyte[] szIDCardNo;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] szMobileNo;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public sbyte[] szQQNum;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] szAdrNation;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] szAdrProvince;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] szAdrCity;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public sbyte[] szZipCode;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] szEmail;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public sbyte[] szAddress;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public sbyte[] szSchooling;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public sbyte[] szHomePage;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public sbyte[] szTelNo;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] szMSNID;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
		public sbyte[] szHeadUrl;

		public int dwTimeIsMoney;

		public int iVipTime;

		public int iDoublePointTime;

		public int iProtectTime;

		public byte bLoginBulletin;

		public int iLockMathine;

		public int iBindMobile;

		public int iAddFriendType;

		public int iCutRoomID;
	}
}
