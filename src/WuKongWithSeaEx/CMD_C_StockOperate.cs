/*
 * A Pack=1 one-byte client message that picks a stock operation by its code.
 */
using System;
using System.Runtime.InteropServices;

namespace WuKongWithSeaEx
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_C_StockOperate
	{
		/// <summary>
		/// 0 query, 1 clear, 2 add.
		/// </summary>
		public byte operate_code;
	}
}
