using System;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
	/// <summary>
	/// A point of the server's 1400x900 fish space: 8 bytes.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct FPoint
	{
		public float x;

		public float y;
	}
}
