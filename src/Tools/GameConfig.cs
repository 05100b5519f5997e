namespace Tools
{
	/// <summary>
	/// The hall's switches.
	/// </summary>
	public class GameConfig
	{
		/// <summary>
		/// Extra logging and the FPS display.
		/// </summary>
		public static bool DebugModule = false;
	}
}
