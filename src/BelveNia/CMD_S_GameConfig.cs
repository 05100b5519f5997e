/*
 * Packed game settings: seven ints for exchange ratios, exchange count, bullet-multiple bounds and
 * bomb range, then six tables of 32 entries each and two tables of 8 entries each.
 */
using HNPlat;
using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	/// <summary>
	/// Pack = 1 layout; each SizeConst fixes an inline span, so 32 ints take 128 bytes.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_S_GameConfig
	{
		public int exchange_ratio_userscore;

		public int exchange_ratio_fishscore;

		public int exchange_count;

		public int min_bullet_multiple;

		public int max_bullet_multiple;

		public int bomb_range_width;

		public int bomb_range_height;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public int[] fish_multiple_min;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public int[] fish_multiple_max;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public int[] fish_speed;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public int[] fish_bounding_box_width;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public int[] fish_bounding_box_height;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public int[] fish_hit_radius;

		/// <summary>
		/// The two 8-entry tables take 64 bytes together, so the struct totals 7 * 4 + 6 * 128 + 2
		/// * 32 = 28 + 768 + 64 = 860 bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public int[] bullet_speed;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public int[] net_radius;
	}
}
