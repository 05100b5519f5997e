/*
 * Packed one-byte message that holds only the bSuperUser byte, so its size is exactly 1.
 */
using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct S_C_SUPER_CONFIG
	{
		public byte bSuperUser;
	}
}
