/*
 * Byte-packed client request for a bomb catch: seat, bomb fish id, a count and 300 caught-fish
 * slots, which Init allocates.
 */
using System.Runtime.InteropServices;
using System;
namespace Fisherman
{
	/// <summary>
	/// 炸弹炸鱼
	/// </summary>
	[StructLayout(LayoutKind.Sequential,Pack=1)]
	[Serializable()]
	public struct CMD_C_CatchSweepFish
	{
		public short chair_id;
		public int fish_id;

		public int catch_fish_count; //数组长度

		[MarshalAs (UnmanagedType.ByValArray,SizeConst=300)]
		public int[] catch_fish_id;//捕获鱼

		public void Init()
		{
			catch_fish_id=new int[300];
		}
	}
}
