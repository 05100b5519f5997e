/*
 * Event carrying a VIP desk's remaining round count under Game_UpdateVipRemainCount.
 */
using System;

namespace HallEvent
{
	/// <summary>
	/// vip桌子剩余局数更新
	/// </summary>
	public class HNGameUpdateVipRemainCountEvent : HNHallEvent
	{
		public int RemainCount;

		public override Enum EventType { get { return HNHallEventID.Game_UpdateVipRemainCount; } }
	}
}
