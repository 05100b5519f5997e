using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_S_CatchFish
	{
		public short chair_id;

		public int fish_id;

		public int fish_kind;

		/// <summary>
		/// 1 when the catch powers up the cannon (energy cannon).
		/// </summary>
		public byte bullet_ion;

		public long fish_score;

		public long i64UserFishScore_;
	}
}
