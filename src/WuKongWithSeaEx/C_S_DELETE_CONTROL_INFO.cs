/*
 * A byte-packed message carrying only a 4-byte user id.
 */
using System;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct C_S_DELETE_CONTROL_INFO
	{
		public int user_id_;
	}
}
