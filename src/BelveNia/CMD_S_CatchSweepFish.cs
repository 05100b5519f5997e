using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_S_CatchSweepFish
	{
		public short chair_id;

		public int fish_id;

		/// <summary>
		/// The bomb fish's own score, paid at once.
		/// </summary>
		public long i64FishSocre;
	}
}
