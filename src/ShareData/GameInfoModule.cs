using System.Collections.Generic;
using Tools;

namespace ShareData
{
	/// <summary>
	/// The hall's game list (kinds and games) and the VIP room price list.
	/// </summary>
	public class GameInfoModule : HNSingleton<GameInfoModule>
	{
		private readonly List<IKindInfo> kinds = new List<IKindInfo>();
		private readonly List<INameInfo> names = new List<INameInfo>();

		/// <summary>
		/// Game counts a VIP room can be bought for, with the jewels each costs (same index).
		/// </summary>
		public List<int> VipRoomGameCountConfig = new List<int>();
		private readonly List<int> vipRoomJewels = new List<int>();

		/// <summary>
		/// Adds a kind, replacing one with the same id.
		/// </summary>
		public void AddGameKind(IKindInfo info)
		{
			kinds.RemoveAll(k => k.KindID == info.KindID);
			kinds.Add(info);
		}

		/// <summary>
		/// Adds a game, replacing one with the same NameID.
		/// </summary>
		public void AddGameName(INameInfo info)
		{
			names.RemoveAll(n => n.NameID == info.NameID);
			names.Add(info);
		}

		public INameInfo FindGameNameByNameID(uint nameID)
		{
			return names.Find(n => n.NameID == nameID);
		}

		public int GameNameCount
		{
			get { return names.Count; }
		}

		public INameInfo GetGameNameByPostion(int index)
		{
			return index >= 0 && index < names.Count ? names[index] : null;
		}

		public void AddVipRoomConfig(int[] gameCounts, int[] jewels)
		{
			VipRoomGameCountConfig.Clear();
			vipRoomJewels.Clear();
			for (int i = 0; i < gameCounts.Length && i < jewels.Length; i++)
			{
				if (gameCounts[i] > 0)
				{
					VipRoomGameCountConfig.Add(gameCounts[i]);
					vipRoomJewels.Add(jewels[i]);
				}
			}
		}

		/// <summary>
		/// The jewels a VIP room of that many games costs; 0 when the count is not offered.
		/// </summary>
		public int GetGameCountCost(int gameCount)
		{
			int index = VipRoomGameCountConfig.IndexOf(gameCount);
			return index < 0 ? 0 : vipRoomJewels[index];
		}
	}
}
