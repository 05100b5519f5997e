/*
 * Byte-backed game states; values skip from 1 to 20, and 22 has no member.
 */
namespace WaterMargin
{
	public enum GameState : byte
	{
		GS_WAIT_SETGAME,
		GS_WAIT_ARGEE,
		GS_PLAY_GAME = 20,
		GS_WAIT_BACK,
		GS_WAIT_NEXT = 23
	}
}
