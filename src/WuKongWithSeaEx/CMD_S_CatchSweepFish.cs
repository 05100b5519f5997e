/*
 * A byte-packed message holding a two-byte seat and a fish id.
 */
using System;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_S_CatchSweepFish
	{
		public short chair_id;

		public int fish_id;
	}
}
