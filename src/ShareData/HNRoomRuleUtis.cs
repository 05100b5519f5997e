/*
 * Each check masks bits of the rule word, so flags combine freely.
 */
namespace ShareData
{
	/// <summary>
	/// Reads the bits of a room's rule (IRoomInfo.RoomRule).
	/// </summary>
	public static class HNRoomRuleUtis
	{
		/// <summary>
		/// Distinct single bits, tested by AND: 0x24 means full-begin plus no-cheat; 0x08 makes
		/// IsMatchRoom true but IsTimingContest false, while 0x02 makes both true.
		/// </summary>
		public const uint RULE_WATCH = 0x01;
		public const uint RULE_TIMING_CONTEST = 0x02;
		public const uint RULE_FULL_BEGIN = 0x04;
		public const uint RULE_CONTEST = 0x08;
		public const uint RULE_QUEUE = 0x10;
		public const uint RULE_NO_CHEAT = 0x20;

		public static bool IsWatchEnable(uint rule) { return (rule & RULE_WATCH) != 0; }

		public static bool IsTimingContest(uint rule) { return (rule & RULE_TIMING_CONTEST) != 0; }

		public static bool IsFullBegin(uint rule) { return (rule & RULE_FULL_BEGIN) != 0; }

		/// <summary>
		/// Contest rooms, timed ones included.
		/// </summary>
		public static bool IsMatchRoom(uint rule) { return (rule & (RULE_CONTEST | RULE_TIMING_CONTEST)) != 0; }

		public static bool IsQueueGame(uint rule) { return (rule & RULE_QUEUE) != 0; }

		public static bool IsNoCheat(uint rule) { return (rule & RULE_NO_CHEAT) != 0; }
	}
}
