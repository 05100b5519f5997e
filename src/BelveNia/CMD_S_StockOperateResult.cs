/*
 * Packed reply of a one-byte operate code and, at offset 1, an 8-byte stock score.
 */
using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CMD_S_StockOperateResult
	{
		public byte operate_code;

		public long stock_score;
	}
}
