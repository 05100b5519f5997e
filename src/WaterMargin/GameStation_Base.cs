using System;
using System.Runtime.InteropServices;

namespace WaterMargin
{
	/// <summary>
	/// 游戏状态（等待开始）
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct GameStation_Base
	{
		/// <summary>
		/// Pack = 1 gives five bytes, with no padding after bSuperUser.
		/// </summary>
		public int iLineCount;		//押注线数
		public byte bSuperUser;		//是否超端用户 1是
	}
}
