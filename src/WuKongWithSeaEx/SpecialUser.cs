using System;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
	/// <summary>
	/// A user's four special fish.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SpecialUser
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public SpecialFish[] special_infos_;

		public int user_id_;
	}
}
