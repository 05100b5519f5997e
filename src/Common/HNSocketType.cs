namespace Common
{
	/// <summary>
	/// The sockets; the code names each one several ways, which are the same value.
	/// </summary>
	public enum HNSocketType
	{
		Center = 0,
		HALL = HNSocketCode.SocketEnum.HallSocket,
		HallSocket = HALL,
		HNCoreSocket_PLAZA = HALL,
		Room = HNSocketCode.SocketEnum.RoomSocket,
		HNCoreSocket_ROOM = Room,
	}

	public class HNSocketCode
	{
		public enum SocketEnum
		{
			HallSocket = 1,
			RoomSocket = 2,
		}
	}
}
