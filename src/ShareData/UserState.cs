/*
 * User states; values jump from 5 to 20, and USER_illegal is 255.
 */
namespace ShareData
{
	public enum UserState
	{
		USER_NO_STATE,
		USER_LOOK_STATE,
		USER_SITTING,
		USER_ARGEE,
		USER_WATCH_GAME,
		USER_DESK_AGREE,
		USER_CUT_GAME = 20,
		USER_PLAY_GAME,
		USER_illegal = byte.MaxValue
	}
}
