/*
 * Packed bomb-catch result: chair and bomb id, a count, two fixed 200-int arrays (catch_fish_id
 * and fish_score), then a score sum and the user's score.
 */
using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_S_CatchSweepFishResult
	{
		public short chair_id;

		public int fish_id;

		public int catch_fish_count;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
		public int[] catch_fish_id;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
		public int[] fish_score;

		public long fish_score_Sum;

		public long i64UserFishScore_;
	}
}
