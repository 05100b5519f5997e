/*
 * Packed 8-byte record: user id, then fish kind as a full int.
 */
using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct C_S_DELETE_SPECIAL
	{
		public int user_id_;

		public int fish_kind_;
	}
}
