using System;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
	/// <summary>
	/// The first of the four special fish kinds.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct S_C_FISH_NAME
	{
		public byte byFishKind;
	}
}
