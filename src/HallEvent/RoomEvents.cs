/*
 * Defines event payloads for room logon, desk info, seating, readiness, game start and end, chat,
 * VIP desk dissolving and matches. Every class derives from HNHallEvent and overrides EventType
 * with its own HNHallEventID so a dispatcher can route it. Most only hold public fields. The sit
 * and stand events take all four of their fields in the constructor.
 */
using System;
using ClientPlat;
using ShareData;

namespace HallEvent
{
	#region 房间
	/// <summary>
	/// Room logon: success first, then IsFinished once the room has sent its users and desks.
	/// </summary>
	public class HNRoomLoginEvent : HNHallEvent
	{
		public bool IsSuccess;
		/// <summary>
		/// Both reports share one event id, so a listener must check IsFinished to tell the first
		/// from the second.
		/// </summary>
		public bool IsFinished;
		public string CodeTip;
		public override Enum EventType { get { return HNHallEventID.Room_Login_Event; } }
	}

	public class HNRoomDeskInfoComeEvent : HNHallEvent
	{
		public bool Result;
		public string Tip;
		public override Enum EventType { get { return HNHallEventID.Room_DeskInfoCome_Event; } }
	}

	public class HNRoomUserSitEvent : HNHallEvent
	{
		public int UserID;
		public int DeskNo;
		public int LogicSeat;
		/// <summary>
		/// UserState is supplied at construction, so the event records the state as it was when
		/// raised.
		/// </summary>
		public UserState UserState;

		/// <summary>
		/// The parameters share the field names, so this. is needed. Without it, each assignment
		/// would copy a parameter onto itself and leave the fields at their defaults.
		/// </summary>
		public HNRoomUserSitEvent(int UserID, int DeskNo, int LogicSeat, UserState UserState)
		{
			this.UserID = UserID;
			this.DeskNo = DeskNo;
			this.LogicSeat = LogicSeat;
			this.UserState = UserState;
		}

		public override Enum EventType { get { return HNHallEventID.Room_UserSit_Event; } }
	}

	/// <summary>
	/// Has the same fields and constructor as HNRoomUserSitEvent; the two are told apart only by
	/// EventType.
	/// </summary>
	public class HNRoomUserUpEvent : HNHallEvent
	{
		public int UserID;
		public int DeskNo;
		public int LogicSeat;
		public UserState UserState;

		public HNRoomUserUpEvent(int UserID, int DeskNo, int LogicSeat, UserState UserState)
		{
			this.UserID = UserID;
			this.DeskNo = DeskNo;
			this.LogicSeat = LogicSeat;
			this.UserState = UserState;
		}

		public override Enum EventType { get { return HNHallEventID.Room_User_Up_Event; } }
	}

	public class HNRoomUserSitErrorEvent : HNHallEvent
	{
		public string Tip;
		public override Enum EventType { get { return HNHallEventID.Room_UserSitError_Event; } }
	}

	public class HNRoomUserQueueSitEvent : HNHallEvent
	{
		public int DeskNo;
		public bool FindSelf;
		public override Enum EventType { get { return HNHallEventID.Room_User_QueueSit_Event; } }
	}

	public class HNRoomUserAgreeEvent : HNHallEvent
	{
		public int DeskNo;
		public int LogicSeat;
		public bool IsAgree;
		public override Enum EventType { get { return HNHallEventID.Room_User_Agree_Event; } }
	}
	#endregion

	#region 游戏
	public class HNGameStartEvent : HNHallEvent
	{
		/// <summary>
		/// Start and end carry no fields; the event id itself is the message.
		/// </summary>
		public override Enum EventType { get { return HNHallEventID.Game_Start_Event; } }
	}

	public class HNGameEndEvent : HNHallEvent
	{
		public override Enum EventType { get { return HNHallEventID.Game_End_Event; } }
	}

	public class HNRoomChatEvent : HNHallEvent
	{
		public int SendUid;
		public int TargetId;
		public int defaultIndex;
		public string msg;
		public bool InGame;
		public override Enum EventType { get { return HNHallEventID.Game_Chat_Event; } }
	}

	public class HNRoomVoiceChatEvent : HNHallEvent
	{
		public int userID;
		public int voiceID;
		public override Enum EventType { get { return HNHallEventID.Game_VoiceChat_Event; } }
	}
	#endregion

	#region VIP桌子
	public class HNRoomVipDeskInfoEvent : HNHallEvent
	{
		public int MaskterId;
		public string passWord;
		public int PlayCount;
		public override Enum EventType { get { return HNHallEventID.RoomVipDeskInfo_Event; } }
	}

	public class HNRoomRequestDissolveEvent : HNHallEvent
	{
		public int RequestUid;
		public override Enum EventType { get { return HNHallEventID.RoomRequestDissolve_Event; } }
	}

	public class HNRoomvVipDeskDismissAgreeResEvent : HNHallEvent
	{
		public int UserId;
		public bool IsAgree;
		public override Enum EventType { get { return HNHallEventID.RoomvVipDeskDismissAgreeRes_Event; } }
	}

	public class HNRoomVipDeskDissolveEvent : HNHallEvent
	{
		public bool IsSuccess;
		public int DeskNo;
		public int UserId;
		public override Enum EventType { get { return HNHallEventID.RoomVipDeskDissolve_Event; } }
	}
	#endregion

	#region 比赛
	public class HNRoomJoinMatchEvent : HNHallEvent
	{
		/// <summary>
		/// Carries the MSG_GR_ContestApplyResult reply whole instead of unpacking it.
		/// </summary>
		public MSG_GR_ContestApplyResult res;
		public override Enum EventType { get { return HNHallEventID.Room_JoinMatch_Event; } }
	}

	public class HNRoomMatchUserInfoEvent : HNHallEvent
	{
		public int UserId;
		public int MatchCount;
		/// <summary>
		/// MatchScore is a long while the other counters are int.
		/// </summary>
		public long MatchScore;
		public int MatchRankNum;
		public int MatchRemainPeople;
		/// <summary>
		/// MatchAward is text, unlike the int Award and AwardType in HNRoomMatchOverEvent.
		/// </summary>
		public string MatchAward;
		public override Enum EventType { get { return HNHallEventID.Room_MatchUserInfo_Event; } }
	}

	public class HNRoomMatchInfoBroadcastEvent : HNHallEvent
	{
		/// <summary>
		/// isBegin and PeopleNum travel together, so one broadcast reports the player count along
		/// with whether the match has begun.
		/// </summary>
		public bool isBegin;
		public int PeopleNum;
		public override Enum EventType { get { return HNHallEventID.Room_MatchInfoBroadcast_Event; } }
	}

	public class HNRoomMatchOverEvent : HNHallEvent
	{
		public int UserId;
		public int Award;
		public int AwardType;
		public override Enum EventType { get { return HNHallEventID.Room_MatchOver_Event; } }
	}

	/// <summary>
	/// The kick, wait-over and change-room events carry no data; listeners act on the id alone.
	/// </summary>
	public class HNRoomMatchKickEvent : HNHallEvent
	{
		public override Enum EventType { get { return HNHallEventID.Room_MatchKick_Event; } }
	}

	public class HNRoomMatchWaitOverEvent : HNHallEvent
	{
		public override Enum EventType { get { return HNHallEventID.Room_MatchWaitOver_Event; } }
	}

	public class HNRoomMatchChangeRoomEvent : HNHallEvent
	{
		public override Enum EventType { get { return HNHallEventID.Room_MatchChangeRoom_Event; } }
	}
	#endregion
}
