/*
 * Byte-packed user row; nickName is marshalled as exactly 61 signed bytes, so the struct spans 77
 * bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct OnLineUserInfo
	{
		public int userID;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] nickName;

		public int deskNo;

		public long i64UserMoney;
	}
}
