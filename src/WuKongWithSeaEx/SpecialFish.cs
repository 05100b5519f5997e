/*
 * Byte-packed: a one-byte fish kind, then two ints, 9 bytes per entry; SpecialUser holds four of
 * them.
 */
using System;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SpecialFish
	{
		public byte fish_kind_;

		public int left_num_;

		public int catch_rate_;
	}
}
