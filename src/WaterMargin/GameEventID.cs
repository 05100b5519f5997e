/*
 * Event identifiers valued 0 to 13 in declaration order; inserting a member renumbers every member
 * after it.
 */
namespace WaterMargin
{
	public enum GameEventID
	{
		GameBeginBet,
		Game_agree,
		Game_RollResultBack,
		Game_Begin,
		Game_Start_Play,
		Game_Start_BiBei,
		Game_BuyCoinResult,
		Game_BiBeiResult,
		Game_WinScoreResult,
		Game_AddScoreResult,
		Game_MaryResult,
		Game_S_UserInfo,
		Game_S_ControlInfo,
		Game_S_UpdateUI
	}
}
