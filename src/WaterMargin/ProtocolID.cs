/*
 * Message identifiers kept as constants in numeric bands. S-named results use 51 and 60–66,
 * C-named requests use 80–86, and the SUPER messages use 87–92. Because these are const, their
 * values are compiled into each caller.
 */
namespace WaterMargin
{
	public struct ProtocolID
	{
		public const int ASS_S_GAME_BEGIN = 51;

		public const int ASS_S_BUY_COIN_RESULT = 60;

		public const int ASS_S_ADD_NOTE_RESULT = 61;

		public const int ASS_S_ROLL_RESULT = 62;

		/// <summary>
		/// These two take a SUB_ prefix, yet they sit in the same 60s band as the ASS_S_ entries.
		/// </summary>
		public const int SUB_S_MALI_START = 63;

		public const int SUB_S_GETBIBEI_RESULT = 64;

		public const int ASS_S_GETSCORE_RESULT = 65;

		public const int ASS_S_BIBEI_RESULT = 66;

		public const int ASS_C_BUY_COIN = 80;

		public const int ASS_C_ADD_NOTE = 81;

		public const int ASS_C_START_ROLL = 82;

		public const int ASS_C_GET_MALI = 83;

		public const int ASS_C_GET_BIBEI = 84;

		public const int ASS_C_GET_SCORE = 85;

		public const int ASS_C_BIBEI = 86;

		public const int C_S_SUPER_ADD_USER_CONTROL = 87;

		public const int C_S_SUPER_DELE_USER_CONTROL = 88;

		public const int C_S_SUPER_UPDATE_USER = 89;

		public const int S_C_SUPER_UPDATE_USER = 90;

		public const int S_C_SUPER_UPDATE_USER_CONTROL = 91;

		public const int S_C_SUPER_ONLINE_UI = 92;
	}
}
