using System;
using System.Runtime.InteropServices;

namespace BelveNia
{
	/// <summary>
	/// The station sent after the game info: the status, then the configuration.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GameStation
	{
		public CMD_S_GameStatus GameStatus;

		public CMD_S_GameConfig gameConfig;
	}
}
