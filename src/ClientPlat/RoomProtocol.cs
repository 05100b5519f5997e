/*
 * Constant tables for the room and hall-bank protocol. MainId holds main ids, and Cmd holds ass
 * ids grouped under the main id they belong to. The enums give typed names to the bank main id,
 * the bank requests and the bank reply codes. An ass id means something only together with its
 * main id, so the same number repeats across Cmd's groups: 1 is ASS_GR_USER_UP, ASS_GR_ROOM_CHAT,
 * ASS_GM_GAME_INFO, ASS_GM_AGREE_GAME and ASS_GR_REQ_VIDEO_INFO. Bank values are taken from
 * ProtocalID rather than written as literals.
 */
namespace ClientPlat
{
	/// <summary>
	/// The room server's main ids.
	/// </summary>
	public class MainId
	{
		/// <summary>
		/// Despite its ASS_ prefix, this value is listed among the main ids; Cmd's ASS_GR_USER_*
		/// ids are grouped under it.
		/// </summary>
		public const uint ASS_GR_USER_ACTION = 102;
		public const uint MDM_GR_ROOM = 103;
		/// <summary>
		/// Same number as MainType.MDM_GP_BANK, since both read ProtocalID.MDM_GP_BANK; one is a
		/// uint constant, the other an enum member.
		/// </summary>
		public const uint MDM_BANK = ProtocalID.MDM_GP_BANK;
		public const uint MDM_GM_GAME_FRAME = 150;
		public const uint MDM_GM_GAME_NOTIFY = 180;
		public const uint MDM_GM_GAME_VIDEO = 190;
	}

	/// <summary>
	/// The room server's ass ids, each under its main id.
	/// </summary>
	public class Cmd
	{
		//ASS_GR_USER_ACTION (11 and 13 are the queue sit, RoomSocketBase)
		public const uint ASS_GR_USER_UP = 1;
		public const uint ASS_GR_USER_SIT = 2;
		public const uint ASS_GR_USER_COME = 5;
		public const uint ASS_GR_USER_LEFT = 6;
		public const uint ASS_GR_USER_CUT = 7;
		public const uint ASS_GR_USER_ERROR_NO = 8;
		public const uint ASS_GR_USER_UP_ERROR = 10;
		public const uint ASS_GR_USER_QUICK_SIT = 19;
		public const uint ASS_GR_CONTEST_APPLY = 24;

		//MDM_GR_ROOM
		public const uint ASS_GR_ROOM_CHAT = 1;
		public const uint ASS_GR_AGREE_GAME = 3;
		public const uint ASS_GR_GAME_BEGIN = 4;
		public const uint ASS_GR_GAME_END = 5;
		public const uint ASS_GR_USER_POINT = 6;
		public const uint ASS_GR_UPDATE_MONEY = 10;
		public const uint ASS_GR_USER_CHARM = 11;
		public const uint ASS_GR_CONTEST_CHANGE = 17;
		public const uint ASS_GR_USER_AVATAR = 18;
		public const uint ASS_GR_CONTEST_OVER = 19;
		public const uint ASS_GR_CONTEST_KICK = 20;
		public const uint ASS_GR_CONTEST_WAITOVER = 21;
		public const uint ASS_GR_CONTEST_INIT = 22;
		public const uint ASS_GR_CUT_USER = 26;
		public const uint ASS_GR_CONTEST_NOTE = 27;
		public const uint ASS_GR_CONTEST_INFO = 28;

		//MDM_GM_GAME_FRAME
		public const uint ASS_GM_GAME_INFO = 1;
		public const uint ASS_GM_GAME_STATION = 2;
		public const uint ASS_GM_FORCE_QUIT = 3;
		public const uint ASS_GM_NORMAL_TALK = 4;

		//MDM_GM_GAME_NOTIFY
		public const uint ASS_GM_AGREE_GAME = 1;
		/// <summary>
		/// Shares MDM_GM_GAME_NOTIFY with ASS_GM_AGREE_GAME, so a handler must check both main id
		/// and ass id to tell voice from agree.
		/// </summary>
		public const uint ASS_SC_VOICE = 200;

		//MDM_GM_GAME_VIDEO
		public const uint ASS_GR_REQ_VIDEO_INFO = 1;
		public const uint ASS_GR_REQ_VIDEO_FINISH = 2;
		public const uint ASS_GR_CHECK_VIDEO_FINISH = 3;
		public const uint ASS_GR_RESULT_VIDEO_FINISH_AGREE = 4;
		public const uint ASS_REQ_FINISH_AGIEE = 5;
	}

	/// <summary>
	/// The hall bank's main id.
	/// </summary>
	public enum MainType : uint
	{
		MDM_GP_BANK = ProtocalID.MDM_GP_BANK,
	}

	/// <summary>
	/// The hall bank's requests (ass ids).
	/// </summary>
	public enum SendBankType : uint
	{
		/// <summary>
		/// Save is sent with the ASS_GP_BANK_CHECK id; the enum name and the ProtocalID name
		/// differ, so match by the ProtocalID name when tracing a request.
		/// </summary>
		BankOpen = ProtocalID.ASS_GP_BANK_OPEN,
		Save = ProtocalID.ASS_GP_BANK_CHECK,
		Transfer = ProtocalID.ASS_GP_BANK_TRANSFER,
		TransferLogs = ProtocalID.ASS_GP_BANK_TRANS_RECORD,
		ModifyPwd = ProtocalID.ASS_GP_BANK_CHPWD,
	}

	/// <summary>
	/// The hall bank's reply codes.
	/// </summary>
	public enum RecvBankType : uint
	{
		/// <summary>
		/// These members are the HC_GP_BANK_CHECK_* codes plus HC_GP_BANK_OPEN_ERR from ProtocalID.
		/// </summary>
		Success = ProtocalID.HC_GP_BANK_CHECK_SUC,
		NotFound = ProtocalID.HC_GP_BANK_CHECK_NO_USER,
		WordError = ProtocalID.HC_GP_BANK_CHECK_ERR_PWD,
		NotEnough = ProtocalID.HC_GP_BANK_CHECK_NOT_MONEY,
		InRoom = ProtocalID.HC_GP_BANK_CHECK_CAN_NOT_OPEN,
		Fail = ProtocalID.HC_GP_BANK_OPEN_ERR,
		/// <summary>
		/// The only member given a literal instead of a ProtocalID code; C# lets enum members share
		/// a value, so if a code above is also 1 both names stand for the same number.
		/// </summary>
		OldObject = 1,
	}

	/// <summary>
	/// The transfer's reply codes.
	/// </summary>
	public enum TransferCode : uint
	{
		/// <summary>
		/// Each member mirrors one HC_GP_BANK_TRANSFER_* code, so the values follow ProtocalID if
		/// it changes.
		/// </summary>
		Success = ProtocalID.HC_GP_BANK_TRANSFER_SUC,
		UserNotFound = ProtocalID.HC_GP_BANK_TRANSFER_NO_DEST,
		PassWordError = ProtocalID.HC_GP_BANK_TRANSFER_PASSWORD_ERROR,
		UserMoneyNotEoungh = ProtocalID.HC_GP_BANK_TRANSFER_TOTAL_LESS,
		TransferMoneyLessMinNumber = ProtocalID.HC_GP_BANK_TRANSFER_TOO_LESS,
		TransferMoneyNotIntegralMultiple = ProtocalID.HC_GP_BANK_TRANSFER_MULTIPLE,
		BankMoneyNotEnough = ProtocalID.HC_GP_BANK_TRANSFER_NOT_ENOUGH,
		ExceedTransferTotalMoneyCanNotEveryDay = ProtocalID.HC_GP_BANK_TRANSFER_TOO_MANY_TIME,
	}
}
