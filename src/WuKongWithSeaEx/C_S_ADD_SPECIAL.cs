/*
 * Byte-packed: a one-byte fish kind, then three 4-byte ints, 13 bytes in all.
 */
using System;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct C_S_ADD_SPECIAL
	{
		public byte fish_kind_;

		public int user_id_;

		public int left_num_;

		public int catch_rate_;
	}
}
