/*
 * Packed group spawn: an index byte, a count, 250 fish kinds, 5 red kinds and 250 fish ids; with
 * Pack = 1 the count starts at offset 1.
 */
using HNPlat;
using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_S_GroupFishTrace
	{
		public byte byIndex;

		public int fish_count;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 250)]
		public int[] fish_kind;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public int[] fish_red_kind;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 250)]
		public int[] fish_id;
	}
}
