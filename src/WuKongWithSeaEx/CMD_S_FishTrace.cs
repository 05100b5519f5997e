/*
 * Packed fish-trace record. init_pos holds five FPoint entries inline, so FPoint's own layout sets
 * every later field's offset.
 */
using System;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct FishTrace
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public FPoint[] init_pos;

		public int init_count;

		public int fish_kind;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public int[] fish_kind_ex;

		public int fish_id;

		public int trace_type;
	}
}
