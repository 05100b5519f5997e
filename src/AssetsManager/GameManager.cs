using System;
using ClientPlat;
using Tools;

namespace AssetsManager
{
	/// <summary>
	/// The games this client holds (ClientPlat.GameList).
	/// </summary>
	public class GameManager : HNSingleton<GameManager>
	{
		/// <summary>
		/// True for a game of the client's GameList.
		/// </summary>
		public bool IsFinishedGame(int nameID)
		{
			return Enum.IsDefined(typeof(GameList), (uint)nameID);
		}
	}
}
