/*
 * Packed 17-byte record: the win/lose byte puts user_id_ at offset 1, catch_rate_ at offset 5 and
 * limit_score_ at offset 9.
 */
using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	/// <summary>
	/// 输赢控制: win_or_lose_ 0 lose, 1 win.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ControlInfo
	{
		public byte win_or_lose_;

		public int user_id_;

		public int catch_rate_;

		public long limit_score_;
	}
}
