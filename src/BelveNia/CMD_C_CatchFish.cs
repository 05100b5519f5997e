/*
 * Fields are laid out in declaration order with no padding (Pack = 1), so order and types fix the
 * byte layout.
 */
using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_C_CatchFish
	{
		public short chair_id;

		public int fish_id;

		public int bullet_kind;

		public int bullet_id;

		public int bullet_mulriple;
	}
}
