/*
 * Defines the hall's event payloads for connection, login, registration, game lists, sign-in,
 * ranking, matches and VIP rooms. Every event class derives from HNHallEvent and overrides
 * EventType with its own HNHallEventID value so listeners can route it. Apart from that, each one
 * only holds public fields that whoever raises it fills in. RankItemInfo is a plain row used by
 * HNRankInfoEvent.
 */
using System;
using System.Collections.Generic;
using ClientPlat;
using Common;
using ShareData;

namespace HallEvent
{
	#region 连接 登录 注册
	public class HNHallConnectEvent : HNHallEvent
	{
		public bool ConnectState;
		/// <summary>
		/// Type says which socket the state refers to, so listeners can tell which connection
		/// changed.
		/// </summary>
		public HNSocketType Type;
		public override Enum EventType { get { return HNHallEventID.Hall_Connect_Event; } }
	}

	public class HNHallLoginSeverEvent : HNHallEvent
	{
		public bool LoginState;
		public HNSocketType Type;
		public override Enum EventType { get { return HNHallEventID.Hall_LoginSever_Event; } }
	}

	/// <summary>
	/// Has the same Result and Tip shape as HNTipEvent, but derives from HNHallEvent directly, so
	/// it is not an HNTipEvent.
	/// </summary>
	public class HNHallLoginCenterResultEvent : HNHallEvent
	{
		public bool Result;
		public string Tip;
		public override Enum EventType { get { return HNHallEventID.Hall_LoginCenterSeverResult_Event; } }
	}

	public class HNLoginHallNoticeEvent : HNHallEvent
	{
		public bool IsSuccess;
		public string CodeTip;
		public override Enum EventType { get { return HNHallEventID.Hall_LoginHall_Event; } }
	}

	public class HNRegisterHallNoticeEvent : HNHallEvent
	{
		public bool IsSuccess;
		public string UserName;
		public string PassWord;
		public string tip;
		public override Enum EventType { get { return HNHallEventID.Hall_Register_Event; } }
	}

	public class HNAgencyRightfulEvent : HNHallEvent
	{
		public bool Result;
		public string Tip;
		public override Enum EventType { get { return HNHallEventID.AgencyRightful_Event; } }
	}
	#endregion

	#region 游戏列表
	public class HNHallRequestGameListFinishedEvent : HNHallEvent
	{
		/// <summary>
		/// Carries no fields; the event id alone signals completion.
		/// </summary>
		public override Enum EventType { get { return HNHallEventID.Hall_RequestGameListFinished_Event; } }
	}

	public class HNHallRequestRoomListFinishedEvent : HNHallEvent
	{
		public override Enum EventType { get { return HNHallEventID.Hall_RequestRoomListFinished_Event; } }
	}
	#endregion

	#region 签到 排行
	public class HallSignCheckResultEvent : HNHallEvent
	{
		public bool isSigned;
		public int iGetMoney;
		/// <summary>
		/// byCountDay is a byte, so the day count ranges from 0 to 255.
		/// </summary>
		public byte byCountDay;
		public override Enum EventType { get { return HNHallEventID.Hall_SignCheckResult_Event; } }
	}

	public class HNHallSignResultEvent : HNHallEvent
	{
		public int iRs;
		public int iGetMoney;
		public override Enum EventType { get { return HNHallEventID.Hall_SignResult_Event; } }
	}

	/// <summary>
	/// A single ranking row; the constructor sets all three fields, so a row is built in one call.
	/// </summary>
	public class RankItemInfo
	{
		public string NickName;
		public long GoldNum;
		public int RankId;

		public RankItemInfo(string nickName, long goldNum, int rankId)
		{
			NickName = nickName;
			GoldNum = goldNum;
			RankId = rankId;
		}
	}

	public class HNRankInfoEvent : HNHallEvent
	{
		public bool IsSuccess;
		/// <summary>
		/// Starts as an empty list, so it is non-null unless reassigned and rows can be added
		/// without creating it first.
		/// </summary>
		public List<RankItemInfo> RankItems = new List<RankItemInfo>();
		public override Enum EventType { get { return HNHallEventID.RankInfo_Event; } }
	}
	#endregion

	#region 比赛
	public class HNRoomMatchInitEvent : HNHallEvent
	{
		public uint iGameID;
		public int iRoomID;
		public int iContestID;
		public int iConstestNum;
		public int iChampionCount;
		public int iBestRank;
		public int iJoinCount;
		public int iEntryFee;
		/// <summary>
		/// iRankAward and iAwardType each start as three zeros, so indexes 0 to 2 can be read
		/// without a null check. Filling fewer slots leaves the rest at 0.
		/// </summary>
		public int[] iRankAward = new int[3];
		public int[] iAwardType = new int[3];
		public override Enum EventType { get { return HNHallEventID.Room_MatchInit_Event; } }
	}

	public class HNRoomTimingMatchBeginTimeResEvent : HNHallEvent
	{
		public uint GameId;
		public int MatchId;
		public DateTime BeginTime;
		public override Enum EventType { get { return HNHallEventID.Room_TimingMatchBeginTimeRes_Event; } }
	}
	#endregion

	#region VIP房
	public class HNHallCreateRoomResEvent : HNHallEvent
	{
		/// <summary>
		/// The create result is a BuyVipDeskCode value rather than a bool, unlike the IsSuccess
		/// flag in the join result below.
		/// </summary>
		public BuyVipDeskCode RespondCode;
		public int NameId;
		public int RoomId;
		public int DeskId;
		public string PassWord;
		public int JewelCost;
		public override Enum EventType { get { return HNHallEventID.HallCreateRoom_Event; } }
	}

	public class HNHallJoinRoomResEvent : HNHallEvent
	{
		public bool IsSuccess;
		public string ErrorTip;
		public int RoomId;
		public int DeskId;
		public override Enum EventType { get { return HNHallEventID.HallJoinRoom_Event; } }
	}

	public class HNHallCutVipRoomEvent : HNHallEvent
	{
		public string VipRoomPassWord;
		public int NameId;
		public IRoomInfo room;
		public override Enum EventType { get { return HNHallEventID.HallCutRoom_Event; } }
	}

	public class MoneyToJewelEvent : HNHallEvent
	{
		/// <summary>
		/// Carries the MSG_GP_S_MONEY_To_JEWEL_RES reply as a whole rather than unpacking its
		/// fields.
		/// </summary>
		public MSG_GP_S_MONEY_To_JEWEL_RES MoneyRes;
		public override Enum EventType { get { return HNHallEventID.MoneyToJewel_Event; } }
	}

	public class JewelToMoneyEvent : HNHallEvent
	{
		public MSG_GP_S_JEWEL_TO_MONEY_RES MoneyRes;
		public override Enum EventType { get { return HNHallEventID.JewelToMoney_Event; } }
	}
	#endregion
}
