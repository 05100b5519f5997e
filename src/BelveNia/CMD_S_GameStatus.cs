/*
 * Packed status record: version and scene style, then three 8-slot arrays (one int, two long),
 * which comes to 4 + 4 + 32 + 64 + 64 = 168 bytes.
 */
using HNPlat;
using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_S_GameStatus
	{
		public int game_version;

		public int Scene_Style_Kind_;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public int[] iUserFireBase;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public long[] fish_score;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public long[] exchange_fish_score;
	}
}
