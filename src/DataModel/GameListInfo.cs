/*
 * Wire structs for the hall's game list (kind, game, room) and the classes that turn them into the
 * IKindInfo, INameInfo and IRoomInfo views. With Pack = 1 and fixed-size sbyte arrays, each struct
 * has a fixed byte size and can be marshalled straight from a received body. The classes copy
 * numbers across and convert name, version and address arrays to strings through HNNetToolKit.
 * Byte flags become bools by testing for non-zero.
 */
using System;
using System.Runtime.InteropServices;
using ShareData;
using Tools;

namespace DataModel
{
	/// <summary>
	/// A game kind of the hall's game list.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ComKindInfo
	{
		/// <summary>
		/// Packed size 4 + 61 = 65 bytes.
		/// </summary>
		public uint uKindID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] szKindName;
	}

	/// <summary>
	/// A game of the hall's game list.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ComNameInfo
	{
		/// <summary>
		/// Packed size 4+4+61+20+4+1 = 94 bytes; bIsBuyRoom is the last byte.
		/// </summary>
		public uint uKindID;
		public uint uNameID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] szGameName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public sbyte[] szVersion;
		public uint uOnLineCount;
		public byte bIsBuyRoom;
	}

	/// <summary>
	/// A room of a game: its game server and rules.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ComRoomInfo
	{
		/// <summary>
		/// Packed size: ten uints (40) + 25 + 61 + seven 4-byte fields (28) + 1 = 155 bytes.
		/// Reordering any field shifts every later one.
		/// </summary>
		public uint uComType;
		public uint uKindID;
		public uint uNameID;
		public uint uRoomID;
		public uint uPeopleCount;
		public uint uVirtualUser;
		public uint uDeskPeople;
		public uint uDeskCount;
		public uint uMaxPeople;
		public uint uServicePort;
		/// <summary>
		/// A text address in 25 slots; RoomInfo turns it into ServiceIP, which RoomSocket.OpenRoom
		/// connects to.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
		public sbyte[] szServiceIP;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] szGameRoomName;
		public uint dwRoomRule;
		public int iBasePoint;
		public uint uLessPoint;
		public uint uMaxPoint;
		public uint uTax;
		public int iContestID;
		public uint uUpPeople;
		public byte bIsBuyRoom;
	}

	public class KindInfo : IKindInfo
	{
		public string kindName { get; private set; }
		public uint KindID { get; private set; }

		public KindInfo(ComKindInfo info)
		{
			KindID = info.uKindID;
			kindName = HNNetToolKit.Instance.SbyteArrayToString(info.szKindName);
		}

		public override string ToString()
		{
			return string.Format("KindID:{0},kindName:{1}", KindID, kindName);
		}
	}

	public class NameInfo : INameInfo
	{
		public uint KindID { get; private set; }
		public uint NameID { get; private set; }
		public string GameName { get; private set; }
		public string Version { get; private set; }
		public uint OnLineCount { get; private set; }
		public bool IsBuyRoom { get; private set; }

		public NameInfo(ComNameInfo info)
		{
			KindID = info.uKindID;
			NameID = info.uNameID;
			GameName = HNNetToolKit.Instance.SbyteArrayToString(info.szGameName);
			Version = HNNetToolKit.Instance.SbyteArrayToString(info.szVersion);
			OnLineCount = info.uOnLineCount;
			// Any non-zero byte counts as true.
			IsBuyRoom = info.bIsBuyRoom != 0;
		}

		public override string ToString()
		{
			return string.Format("KindID:{0},NameID:{1},GameName:{2}", KindID, NameID, GameName);
		}
	}

	public class RoomInfo : IRoomInfo
	{
		/// <summary>
		/// GameType through VirtualUserCount have public setters and can be changed after
		/// construction; the rest are set only by the constructor.
		/// </summary>
		public uint GameType { get; set; }
		public uint GameKindID { get; set; }
		public uint NameID { get; set; }
		public uint RoomID { get; set; }
		public uint OnlineCount { get; set; }
		public uint VirtualUserCount { get; set; }
		public uint MatchBeginPeopleCount { get; private set; }
		public int MatchId { get; private set; }
		public uint DeskUserCount { get; private set; }
		public uint DeskCount { get; private set; }
		public uint MaxPeople { get; private set; }
		public uint ServicePort { get; private set; }
		public string ServiceIP { get; private set; }
		public string RoomName { get; private set; }
		public uint RoomRule { get; private set; }
		public int BasePoint { get; private set; }
		public uint GoldLessPint { get; private set; }
		public uint GoldMaxPoint { get; private set; }
		public uint RoomTax { get; private set; }
		public bool IsBuyRoom { get; private set; }

		public RoomInfo(ComRoomInfo info)
		{
			GameType = info.uComType;
			GameKindID = info.uKindID;
			NameID = info.uNameID;
			RoomID = info.uRoomID;
			// The online count comes from uPeopleCount.
			OnlineCount = info.uPeopleCount;
			VirtualUserCount = info.uVirtualUser;
			DeskUserCount = info.uDeskPeople;
			DeskCount = info.uDeskCount;
			MaxPeople = info.uMaxPeople;
			ServicePort = info.uServicePort;
			ServiceIP = HNNetToolKit.Instance.SbyteArrayToString(info.szServiceIP);
			RoomName = HNNetToolKit.Instance.SbyteArrayToString(info.szGameRoomName);
			RoomRule = info.dwRoomRule;
			BasePoint = info.iBasePoint;
			GoldLessPint = info.uLessPoint;
			GoldMaxPoint = info.uMaxPoint;
			RoomTax = info.uTax;
			// Contest fields map to match names: iContestID becomes MatchId, and uUpPeople becomes
			// MatchBeginPeopleCount.
			MatchId = info.iContestID;
			MatchBeginPeopleCount = info.uUpPeople;
			IsBuyRoom = info.bIsBuyRoom != 0;
		}

		public string toString()
		{
			return string.Format("RoomID:{0},NameID:{1},RoomName:{2},{3}:{4},OnlineCount:{5}", RoomID, NameID, RoomName, ServiceIP, ServicePort, OnlineCount);
		}
	}
}
