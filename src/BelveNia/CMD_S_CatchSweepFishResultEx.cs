/*
 * Packed catch notice with room, desk and player details; room name, nickname and fish name are
 * fixed sbyte spans of 61, 61 and 260 bytes rather than strings.
 */
using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_S_CatchSweepFishResultEx
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] szRoomName;

		public int exchange_ratio_userscore;

		public int exchange_ratio_fishscore;

		public int deskNO;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] nickName;

		public int fish_kind;

		public long fishScore;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
		public sbyte[] fishName;
	}
}
