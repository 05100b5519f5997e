/*
 * Gives the logic table's message names to the raw server protocol codes. Each constant is another
 * name for one ProtocolID value, so both names compare equal. Because each is a const, it can
 * serve as a switch case label. Changing a ProtocolID value changes the matching name here too,
 * and several names here differ from the ProtocolID names they alias.
 */
namespace HorseRace
{
    /// <summary>
    /// Server-to-client ids the logic table switches on; the same codes as ProtocolID.
    /// </summary>
    public class GameMessageID
    {
        public const uint ASS_BEGINFREE = ProtocolID.ASS_GAME_FREE;
        public const uint ASS_BEGINBET = ProtocolID.ASS_BEGIN_BET;
        public const uint ASS_BEGINSEND = ProtocolID.ASS_GAME_SEND;
        public const uint ASS_UPDATE_HISTORY = ProtocolID.ASS_UPDATE_BET;
        public const uint ASS_APPLY_NT_RESULT = ProtocolID.ASS_APPLY_RESULT;
        public const uint ASS_APPLY_LIVE_NT_RESULT = ProtocolID.ASS_LEAVE_RESULT;
        public const uint ASS_USER_BET_RESULT = ProtocolID.ASS_BET_RESULT;
        public const uint ASS_AWARD = ProtocolID.ASS_GAME_OPEN;
        public const uint ASS_SUPER_USER = ProtocolID.ASS_SUPER_USER;
        public const uint ASS_WAITE_NT = ProtocolID.ASS_WAITE_NT;
        public const uint ASS_SHOWRESULT = ProtocolID.ASS_SHOW_RESULT;
        public const uint S_S_BETAGAIN_SUCCESS = ProtocolID.S_C_BET_ANGIN;
        public const uint S_S_GIVEUPBET_SUCCESS = ProtocolID.S_C_BET_CLEAR;
    }
}
