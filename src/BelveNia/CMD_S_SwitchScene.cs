/*
 * Byte-packed scene-switch message, mapped from the payload only after its size check passes; fish
 * formations then read its fish_id and fish_kind arrays by index.
 */
using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_S_SwitchScene
	{
		public int scene_kind;

		public int Scene_Style_;

		public int fish_count;

		/// <summary>
		/// fish_id and fish_kind share 245 slots, while fish_kindEx holds only 10.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 245)]
		public int[] fish_id;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public int[] fish_kindEx;

		/// <summary>
		/// FishArray5 reads up to entry 235 and FishArray2 up to 213, both within these 245 slots.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 245)]
		public int[] fish_kind;
	}
}
