/*
 * Two one-byte switch fields, byte-packed, so the message is 2 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct S_C_SWITCH_INFO
	{
		public byte special_switch_;

		public byte control_switch_;
	}
}
