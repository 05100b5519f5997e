/*
 * Gives the hall's message ids the names that the platform code uses, each one bound to a
 * ProtocalID constant except HC_GP_LOGON_SUCCESS. Because these are const, the values are copied
 * into the code that uses them at compile time, and changing a ProtocalID value requires
 * recompiling that code. Several aliases carry names that differ from their sources, so match the
 * value rather than the name.
 */
namespace ClientPlat
{
	/// <summary>
	/// The hall server's message ids (from ProtocalID).
	/// </summary>
	public class PLATFORM_TYPES
	{
		//登录
		public const uint MAIN_GP_LOGON = ProtocalID.MDM_GP_LOGON;
		public const uint ASS_GP_LOGON_BY_NAME = ProtocalID.ASS_GP_LOGON_BY_NAME;
		public const uint ASS_GP_LOGON_SUCCESS = ProtocalID.ASS_GP_LOGON_SUCCESS;
		public const uint ASS_GP_LOGON_ERROR = ProtocalID.ASS_GP_LOGON_ERROR;
		/// <summary>
		/// The name here differs from its source: this alias takes the value of
		/// ASS_GP_LOGON_LOCK_VALID.
		/// </summary>
		public const uint ASS_GP_LOGON_OTHER = ProtocalID.ASS_GP_LOGON_LOCK_VALID;
		/// <summary>
		/// This is the only entry given as a literal instead of being taken from ProtocalID.
		/// </summary>
		public const uint HC_GP_LOGON_SUCCESS = 1;

		//游戏列表
		public const uint MAIN_GP_LIST = ProtocalID.ManID_GP_LIST;
		public const uint ASS_GP_LIST_KIND = ProtocalID.ASS_GP_LIST_KIND;
		public const uint ASS_GP_LIST_NAME = ProtocalID.ASS_GP_LIST_NAME;
		/// <summary>
		/// SERVER here maps to ASS_GP_LIST_ROOM, and LIST_CHANGE below maps to the population-count
		/// id.
		/// </summary>
		public const uint ASS_GP_LIST_SERVER = ProtocalID.ASS_GP_LIST_ROOM;
		public const uint ASS_GP_LIST_CHANGE = ProtocalID.ASS_GP_ROOM_LIST_PEOCOUNT;
		/// <summary>
		/// The finish id comes from ERR_GP_LIST_FINISH.
		/// </summary>
		public const uint ASS_GP_LIST_SERVER_FINISH = ProtocalID.ERR_GP_LIST_FINISH;

		//注册
		public const uint MAIN_GP_REGISTER = ProtocalID.MDM_GP_REGISTER;
		public const uint ASS_GP_REGISTER_ACCOUNTS = ProtocalID.ASS_GP_REGISTER;

		//系统公告
		public const uint MAINU_MANAGE_NOTICE = ProtocalID.MDM_GP_MESSAGE;
		public const uint ASS_GR_SYS_GG_RS = ProtocalID.ASS_GP_NEWS_SYSMSG;

		//签到
		public const uint MAIN_PLAZZ_SIGN = ProtocalID.MDM_GP_SIGN;
		public const uint ASS_C_S_DOSIGN_CHECK__ = ProtocalID.ASS_GP_SIGN_CHECK;
		public const uint ASS_C_S_DOSIGN__ = ProtocalID.ASS_GP_SIGN_DO;

		//比赛
		public const uint MAIN_GP_CONTEST = ProtocalID.MDM_GP_GET_CONTEST_ROOMID;
		public const uint ASS_GP_CONTEST_INIT = ProtocalID.Ass_GP_GET_CONTEST_ROOMID;
		public const uint MAIN_GP_TIMING_CONTEST = ProtocalID.MDM_GP_GET_TIMINGMATCH_TIME;
		public const uint ASS_GP_TIMING_BEGINTIME = ProtocalID.ASS_GP_GET_TIMINGMATCH_TIME;

		//代理商
		public const uint MAIN_AGENT = ProtocalID.MDM_GP_AGENTS;
		public const uint ASS_AGENT_RIGHTFUL = ProtocalID.ASS_GP_AGENT;

		//VIP房
		public const uint MAIN_VIP_DESK = ProtocalID.MDM_GP_DESK_VIP;
		public const uint ASS_C_S_BUY_DESK = ProtocalID.ASS_GP_BUY_DESK;
		public const uint ASS_C_S_BUY_DESK_RES = ProtocalID.ASS_GP_BUY_DESK_RES;
		public const uint ASS_C_S_VIPDESK_ENTER = ProtocalID.ASS_GP_ENTER_DESK;
		public const uint ASS_C_S_VIPDESK_ENTER_RES = ProtocalID.ASS_GP_ENTER_DESK_RES;
		public const uint ASS_C_S_VIP_DESK_CONFIG = ProtocalID.ASS_GP_DESK_VIP_CONFIG;
		public const uint ASS_C_S_VIP_DESK_CONFIG_RES = ProtocalID.ASS_GP_DESK_VIP_CONFIG_RES;
		/// <summary>
		/// These two RES names take ASS_GP_MONEYTOJEWEL and ASS_GP_JEWELTOMONEY, which have no RES
		/// suffix.
		/// </summary>
		public const uint ASS_C_S_MONEY_TO_JEWEL_RES = ProtocalID.ASS_GP_MONEYTOJEWEL;
		public const uint ASS_C_S_JEWEL_TO_MONEY_RES = ProtocalID.ASS_GP_JEWELTOMONEY;
	}

	/// <summary>
	/// Handle codes of the contest init reply.
	/// </summary>
	public enum RoomMatchInitCode : uint
	{
		/// <summary>
		/// Success is the only named code, so any nonzero reply code falls outside the named
		/// values.
		/// </summary>
		Success = 0,
	}
}
