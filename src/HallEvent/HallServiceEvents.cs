/*
 * Defines hall service event payloads for the bank, online and gift awards, profile edits,
 * nickname or id lookup, records, prop purchases and trumpet chat. Every class derives from
 * HNHallEvent, the bank events through HNTipEvent so they inherit Result and Tip. Each class
 * overrides EventType with its own HNHallEventID value.
 */
using System;
using ClientPlat;

namespace HallEvent
{
	#region 银行
	/// <summary>
	/// The four bank events add no fields and differ only in EventType. Listeners tell open,
	/// transfer, password change and store or draw apart by id alone.
	/// </summary>
	public class HNBankOpenEvent : HNTipEvent
	{
		public override Enum EventType { get { return HNHallEventID.Bank_Open_Event; } }
	}

	public class HNBankTransferResultEvent : HNTipEvent
	{
		public override Enum EventType { get { return HNHallEventID.Brank_TransferResult_Event; } }
	}

	public class HNBankModifyPsdEvent : HNTipEvent
	{
		public override Enum EventType { get { return HNHallEventID.Bank_MondifyPSD_Event; } }
	}

	public class HNBankSoreAndDrawResultEvent : HNTipEvent
	{
		public override Enum EventType { get { return HNHallEventID.Bank_StoreAndDrawResult_Event; } }
	}
	#endregion

	#region 在线奖励 宝箱福利
	public class HNHallOnLineAwardCheckResultEvent : HNHallEvent
	{
		public long LeftTime;
		public long AwardMoney;
		public override Enum EventType { get { return HNHallEventID.Hall_OnLineAwardCheckResult_Event; } }
	}

	public class HNHallOnLineAwardDoResultEvent : HNHallEvent
	{
		/// <summary>
		/// Holds the amount just awarded together with the time and amount of the next award, so a
		/// listener can refresh both at once.
		/// </summary>
		public long CurrentGetMoney;
		public long NextTime;
		public long NextMoney;
		public override Enum EventType { get { return HNHallEventID.Hall_OnLineAwardDoResult_Event; } }
	}

	public class HNHallFirstRegAwardResultEven : HNHallEvent
	{
		public uint dwUserID;
		/// <summary>
		/// bEnable is a byte flag, not a bool, in both the first-registration event and the BP
		/// award event.
		/// </summary>
		public byte bEnable;
		public long i64Money;
		public override Enum EventType { get { return HNHallEventID.FirstRegResult_Event_Hall_Award; } }
	}

	public class HNHallBPAwardResultEven : HNHallEvent
	{
		public uint dwUserID;
		public byte bEnable;
		public long i64Money;
		public override Enum EventType { get { return HNHallEventID.BPResult_Event_Hall_Award; } }
	}

	public class HNHallSharedAwardResultEven : HNHallEvent
	{
		/// <summary>
		/// Wraps the MSG_GP_S_SHARED_AWARD_CHECK_RESULT reply whole.
		/// </summary>
		public MSG_GP_S_SHARED_AWARD_CHECK_RESULT SharedAward;
		public override Enum EventType { get { return HNHallEventID.SharedResult_Event_Hall_Award; } }
	}

	public class OtherAwardCompletedEvent : HNHallEvent
	{
		/// <summary>
		/// bSucc is a byte rather than a bool, so compare it numerically.
		/// </summary>
		public byte bSucc;
		public override Enum EventType { get { return HNHallEventID.OtherAwardComplete_Event_Hall_Award; } }
	}

	public class ShareAwardCompletedEvent : HNHallEvent
	{
		public byte bSucc;
		public uint Userid;
		public override Enum EventType { get { return HNHallEventID.SharedAwardComplete_Event_Hall_Award; } }
	}
	#endregion

	#region 个人中心 战绩 道具
	public class HNHallModifyUserInfoResultEvent : HNHallEvent
	{
		public bool Result;
		public override Enum EventType { get { return HNHallEventID.Hall_ModifyUserInfoResult_Event; } }
	}

	public class HNQueryNickOrUidResultEvent : HNHallEvent
	{
		public bool isNickName;
		public string NickName;
		public int Uid;
		public override Enum EventType { get { return HNHallEventID.Hall_QueryNickOrUid; } }
	}

	public class HNRecordEvent : HNHallEvent
	{
		/// <summary>
		/// Carries the MSG_GP_S_GetRecordSheetResult reply as one object.
		/// </summary>
		public MSG_GP_S_GetRecordSheetResult result;
		public override Enum EventType { get { return HNHallEventID.Hall_RecordResult_Event; } }
	}

	public class HNPropBuyResEvent : HNHallEvent
	{
		public bool IsSuccess;
		public string Tip;
		public override Enum EventType { get { return HNHallEventID.Prop_BuyRes_Event; } }
	}

	public class HNBigTrumpetChatEvent : HNHallEvent
	{
		public bool IsSuccess;
		public string ErrorTip;
		public int UserId;
		public uint color;
		public string UserName;
		public string Content;
		public override Enum EventType { get { return HNHallEventID.Prop_BigTrumpetChat_Event; } }
	}
	#endregion
}
