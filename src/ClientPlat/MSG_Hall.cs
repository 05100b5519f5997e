/*
 * Defines the hall's wire formats as structs laid out sequentially with Pack = 1. Each field sits
 * at its exact byte offset with no padding, and the sbyte arrays are stored inline at their
 * SizeConst lengths. A struct's size is therefore the sum of its fields, and LoginCenterSever
 * relies on this when it checks a packet's size against MSG_GP_CenterServerMsg and then converts
 * it with BytesToStruct. Reordering or resizing a field changes every offset after it.
 */
using System;
using System.Runtime.InteropServices;

namespace ClientPlat
{
	#region 连接
	/// <summary>
	/// The handshake the server sends on 1/3; the check code is (i64CheckCode - SecretKey) / 23.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_S_ConnectSuccess
	{
		public byte bMaxVer;
		public byte bLessVer;
		public short bReserve;
		/// <summary>
		/// Because there is no padding, this 8-byte field starts at offset 4, making the struct 12
		/// bytes long.
		/// </summary>
		public long i64CheckCode;
	}

	/// <summary>
	/// The center server's reply: the hall server and the web addresses.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_CenterServerMsg
	{
		/// <summary>
		/// The layout is the port at 0, the 20-byte IP at 4, then three 128-byte buffers at 24, 152
		/// and 280, for 408 bytes in total.
		/// </summary>
		public int iMainserverPort;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public sbyte[] szMainserverIPAddr;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public sbyte[] szWebRootAddr;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public sbyte[] szHomeAddr;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public sbyte[] szDownLoadUpdateAddr;

		public void Init()
		{
			// Allocates each array at its SizeConst length; a default struct leaves them null.
			szMainserverIPAddr = new sbyte[20];
			szWebRootAddr = new sbyte[128];
			szHomeAddr = new sbyte[128];
			szDownLoadUpdateAddr = new sbyte[128];
		}
	}
	#endregion

	#region 用户
	/// <summary>
	/// Money the room keeps for a user.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RECEIVEMONEY
	{
		/// <summary>
		/// Total size is 18 bytes: two flag bytes, then four ints at offsets 2, 6, 10 and 14.
		/// </summary>
		public byte bISOpen;
		public byte bISAutoSendMoney;
		public int iLessPoint;
		public int iCount;
		public int iTotal;
		public int iResultCode;
	}

	/// <summary>
	/// A user record as a desk holds it.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UserItemStruct
	{
		/// <summary>
		/// This struct's size depends on UserInfoStruct's layout; the four fields that follow are
		/// placed right after it.
		/// </summary>
		public ShareData.UserInfoStruct GameUserInfo;
		public byte bMatchUser;
		public uint uSortIndex;
		public uint uConnection;
		public long dwLogonTime;
	}
	#endregion

	#region 游戏列表
	/// <summary>
	/// The room list request; the reply starts with it.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_SR_GetRoomStruct
	{
		public uint uKindID;
		public uint uNameID;
	}

	/// <summary>
	/// A room's new population.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DL_GP_RoomListPeoCountStruct
	{
		public uint uID;
		public uint uOnLineCount;
		/// <summary>
		/// This field is a signed int, while the other two are uint.
		/// </summary>
		public int uVirtualUser;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ONLINEUSERSCOUNT
	{
		public uint uiLogonPeopCount;
	}
	#endregion

	#region 聊天 公告
	/// <summary>
	/// A chat message; a system notice is this struct followed by the GBK text.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GR_RS_NormalTalk
	{
		/// <summary>
		/// The layout is a short at 0, ints at 2, 6 and 10, and the text buffer at 14, for 514
		/// bytes in total.
		/// </summary>
		public short iLength;
		public int dwSendID;
		public int dwTargetID;
		public int nDefaultIndex;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 500)]
		public sbyte[] szMessage;

		public void Init()
		{
			szMessage = new sbyte[500];
		}
	}
	#endregion

	#region 签到
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_SIGN_CHECK_RESULT
	{
		public int iRs;
		public int iGetMoney;
		/// <summary>
		/// Total size is 9 bytes, with the single byte last.
		/// </summary>
		public byte byCountDay;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_SIGN_DO_RESULT
	{
		public int iRs;
		public int iGetMoney;
	}
	#endregion

	#region 排行榜
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_PaiHangBang_In
	{
		public int count;
		public int type;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_MoneyPaiHangBang_Item
	{
		/// <summary>
		/// Each item is 40 bytes: a 32-byte name followed by an 8-byte amount.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public sbyte[] nickName;
		public long i64Money;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_MoneyPaiHangBang_Result
	{
		/// <summary>
		/// Twenty inline items of 40 bytes each make a fixed 800-byte reply, however many entries
		/// are actually used.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public MSG_GP_MoneyPaiHangBang_Item[] items;
	}
	#endregion

	#region 比赛
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_GetContestRoomID
	{
		/// <summary>
		/// Total size is 16 bytes.
		/// </summary>
		public uint iGameID;
		public int iUserID;
		public int iContestID;
		public uint iUpPeople;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_GETMatchBeginTime
	{
		public uint iGameID;
		public int iContestID;
		/// <summary>
		/// The two ints take 8 bytes, so the 64-bit time sits at offset 8, for 16 bytes in total.
		/// </summary>
		public long I64BeginTime;
	}
	#endregion

	#region VIP房
	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_VIP_DESK_CONFIG
	{
		public int iUserID;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_ENTER_VIPDESK_RES
	{
		public int iResult;
		public int iRoomID;
		public int iDeskID;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_MONEY_TO_JEWEL
	{
		public int iUserID;
		public long i64Money;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_MONEY_To_JEWEL_RES
	{
		public int iResult;
		/// <summary>
		/// i64Money sits at offset 4 and iJewels at 12, for 16 bytes in total.
		/// </summary>
		public long i64Money;
		public int iJewels;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_JEWEL_TO_MONEY_RES
	{
		public long i64MoneyEx;
		public long i64Jewels;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_GET_CUTNETROOMINFO
	{
		public int iUserID;
		public int iRoomID;
	}

	[Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_GET_CUTNETROOMINFO_RES
	{
		public byte bSuccess;
		/// <summary>
		/// The password occupies offsets 1 to 20, so tCutNetRoomInfo starts at offset 21.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public sbyte[] szPassWord;
		public DataModel.ComRoomInfo tCutNetRoomInfo;
	}
	#endregion

	#region 推广
	public struct spread_layerInfo
	{
	}

	public struct Spread_PayInfo
	{
	}
	#endregion
}
