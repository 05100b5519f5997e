using System.Collections.Generic;
using Tools;

namespace ShareData
{
	/// <summary>
	/// The rooms of the game last asked for, in the order they came.
	/// </summary>
	public class RoomInfoModule : HNSingleton<RoomInfoModule>
	{
		private readonly List<IRoomInfo> rooms = new List<IRoomInfo>();

		public void Clear()
		{
			rooms.Clear();
		}

		/// <summary>
		/// Adds a room, replacing one with the same RoomID.
		/// </summary>
		public void Add(IRoomInfo info)
		{
			rooms.RemoveAll(r => r.RoomID == info.RoomID);
			rooms.Add(info);
		}

		public IRoomInfo FindRoomByRoomID(uint roomID)
		{
			return rooms.Find(r => r.RoomID == roomID);
		}

		public IRoomInfo FindRoomByNameID(uint nameID)
		{
			return rooms.Find(r => r.NameID == nameID);
		}

		/// <summary>
		/// The first room of the game that is not a bought (VIP) room.
		/// </summary>
		public IRoomInfo FindNomalRoomByNameID(uint nameID)
		{
			return rooms.Find(r => r.NameID == nameID && !r.IsBuyRoom);
		}

		public int FindRoomIndexByNameID(uint nameID)
		{
			return rooms.FindIndex(r => r.NameID == nameID);
		}

		public IRoomInfo GetRoomByIndex(int index)
		{
			return index >= 0 && index < rooms.Count ? rooms[index] : null;
		}

		public int RoomCount
		{
			get { return rooms.Count; }
		}

		public int NormalRoomCount
		{
			get { return rooms.FindAll(r => !r.IsBuyRoom).Count; }
		}
	}
}
