/*
 * Declares the fixed-layout message structs and code enums that the lobby and the game client
 * exchange: purchase, payment, desk, room-logon, contest and record results. Each struct uses
 * sequential layout with Pack = 1, so fields sit back to back with no padding and their byte
 * offsets follow declaration order exactly. ByValArray fields are stored inline as fixed-size
 * blocks, and nested structs are embedded inline. Reordering, retyping or resizing any field
 * therefore shifts every later offset.
 */
using System;
using System.Runtime.InteropServices;

namespace ClientPlat
{
	#region ---------------------------------------------------大厅Client消息结构体----------------------------------------------------
	//商城扩展协议
	//请求订单成功
	public enum BuyVipDeskCode : int
	{
		/// <summary>
		/// The codes start at 1, so a zeroed result (default 0) matches no named member. The struct
		/// result fields such as iResult are int and need a cast to compare against these codes.
		/// </summary>
		Success = 1, //成功
		NotExitUser = 2, //无此玩家
		NotEnoughGold = 3, //金币不足
		IllegalGold = 4, //无金币
		NoMoreDesk = 5, //没有更多可购买的桌子类型
		AlreadyCreate = 6, //玩家已经创建桌子
		NotYetBuy = 7, //未购买
	};

	/// <summary>
	/// Size is 4 + 5×4 + 5×4 = 44 bytes. The two five-element arrays are laid out one after the
	/// other inline.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct MSG_GP_S_VIP_DESK_CONFIG_RES
	{
		public int iUserID;
		/// <summary>
		/// Arrays must be allocated at their SizeConst length before marshalling, because a shorter
		/// array fails to marshal.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public int[] iGameCount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public int[] iJewels;
	};

	/// <summary>
	/// 根据配置兑换钻石
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct MSG_GP_S_BUY_DESK_RES
	{
		/// <summary>
		/// Size is four ints (16 bytes), plus 20 password bytes, plus three ints (12 bytes), giving
		/// 48 bytes.
		/// </summary>
		public int iUserID;                             ///< User ID
		public int iResult;                             ///< 结果
		public int iRoomID;
		public int iDeskID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public sbyte[] szPassWord;                      ///< 密码
		/// <summary>
		/// The length travels separately from the 20-byte buffer, so readers should take only
		/// iPassWordLen bytes rather than scan for a terminator.
		/// </summary>
		public int iPassWordLen;                      ///< 密码长度
		public int iJewels;                             ///< 需要的钻石
		public int iGameNameID;                          // 对应房间消耗中的id
	};


	/// <summary>
	/// Size is 4 + 50 + 8 + 4 + 4 + 20 + 4 + 4 = 98 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct MSG_GP_Pay_Result
	{
		public uint userID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] cOrderID;     //订单号
		/// <summary>
		/// With Pack = 1 this 64-bit field starts at offset 54 (4 + 50), which is not 8-aligned.
		/// </summary>
		public long MoneyAfter;//余额
		public uint   iGetMoney;//获取数量
		public uint   iGetPoint;//获取点数
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public sbyte[] szProp;     //道具列表
		public uint uVipValid;  //VIP是否有效
		//0--未激活；1--有效；2--无效;
		public uint uVipLVID;//VIP等级ID非0则确认
	};

	/// <summary>
	/// Size is 4 + 64 + 8 + 4 + 1 + 50 + 50 = 181 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct MSG_GP_Pay_Tell
	{
		public uint userID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
		public sbyte[] szPswd;//密码
		public long lGetMoney;//需要的点卡钱数
		public uint iPayMoney;//保险柜金额或点卡数

		/// <summary>
		/// A single byte here, so cOrderID follows at an odd offset with no padding.
		/// </summary>
		public byte uPayType;//支付方式=U_PAY_SERIAL就是点卡数不用
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] cTypeInfo;//点卡id，类型
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public sbyte[] cOrderID;//订单号
	}

	/// <summary>
	/// The four arrays hold 100 entries each. iBasePoint holds ints (400 bytes) and the others hold
	/// bytes, for 700 bytes in all.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct MSG_GR_DeskStation
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
		public byte[] bDeskStation;				//位置信息
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
		public byte[] bDeskLock;				//桌子是否锁定 0-没锁定 1-锁定
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
		public int[] iBasePoint;//桌子底分
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
		public byte[] bVirtualDesk;//0-是真实桌子1-虚拟桌子
	};

	//GRM 房间配置 房间管理自动更新数据结构体
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct MSG_GR_GRM_UpData
	{
		///<AI赢分自动调控配置
		public byte bAIWinAndLostAutoCtrl;					// on/off
		/// <summary>
		/// Three 64-bit control points take 24 bytes. The whole struct is 1 + 24 + 16 + 8 + 8 + 1 +
		/// 4×20×4 = 378 bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public long[] iAIWantWinMoney;//控制点	
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public int[] iAIWinLuckyAt;//概率
		public long iReSetAIHaveWinMoney;	//AI个人赢分
		public long iAIHaveWinMoney;	//总输赢

		///<玩家指定赢(一对多,或者多对一)
		public byte bWinProbCtrl;							// on/off
		/// <summary>
		/// The on/off byte is followed by four 20-element int arrays, two ID lists each paired with
		/// a probability list. This suggests entry i of an ID list matches entry i of its
		/// probability array.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public int[] dwUserID_win;//玩家ID
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public int[] iProb_win;//获胜概率
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public int[] dwUserID_los;//玩家ID
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public int[] iProb_los;//获胜概率
	};

	/// <summary>
	/// The user info, money record and GRM config are embedded inline, so this struct's size and
	/// the offsets of nVirtualUser onward depend on those nested layouts.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct MSG_GR_R_LogonResult
	{
		public int dwGamePower;                       ///游戏用户权限
		public int dwMasterPower;                     ///管理用户权限
		public int dwRoomRule;                        ///游戏房间规则
		public uint uLessPoint;                        ///最少金币
		public uint uMaxPoint;						/// 最高金币
		///< 若为0，则无限制
		public ShareData.UserInfoStruct pUserInfoStruct;
		public RECEIVEMONEY strRecMoney;				// 若有未收回的钱
		///< 虚拟游戏人数，在机器人数相加后不超过游戏人数总上限
		public int nVirtualUser;       // 新增机器人个数，-1为默认配不个数控制(原来0-200随机)
		public int nPresentCoinNum;       // 赠送金币数
		public int iContestID;
		public int iLowCount;
		public long i64Chip;
		// 比赛才有
		public long i64TimeStart;
		public long i64TimeEnd;
		public long i64LowChip;
		public int iTimeout;
		public int iBasePoint;
		public byte bGRMUser;						//配置自动化分配房间人数的权利、时间等 
		public byte bGRMRoom;						// 手动、自动分配房间人数
		/// <summary>
		/// The full 378-byte GRM block sits at the end of the struct.
		/// </summary>
		public MSG_GR_GRM_UpData GRM_Updata;
	}

	/// <summary> 比赛报名取消结果码 </summary>
	public enum E_CONTEST_CANCEL_RESULT
	{
		/// <summary>
		/// Zero is the failure code, so a zeroed result reads as rs_contest_cancel_error.
		/// </summary>
		rs_contest_cancel_error = 0,	// 取消失败
		rs_contest_cancel_ok = 1,		// 取消成功	
		rs_contest_cancel_noapply = 2, //没报名
		rs_contest_cancel_contest_begin = 3 // 比赛己经开始
	}

	/// <summary> 比赛报名结果码 </summary>
	public enum E_CONTEST_APPLY_RESULT
	{
		/// <summary>
		/// As with cancelling, 0 is the generic error and 1 is success.
		/// </summary>
		rs_contest_apply_error = 0,
		rs_contest_apply_ok = 1,			//报名成功	
		rs_contest_apply_nomoney = 2,		//比赛费不足
		rs_contest_apply_already_apply = 3, //三己经报过名了
		rs_contest_apply_contest_begin = 4, // 比赛己经开始
	}

	/// <summary> 虚拟玩家类型 </summary>
	[Obsolete]
	public enum E_Virtual_Four_User
	{
		/// <summary>
		/// Marked Obsolete, so any reference to this enum is flagged.
		/// </summary>
		E_User_VirtualType_human = 0, // 人
		E_User_VirtualType_AI = 1,	// 多态AI
		E_User_VirtualType_Virtual = 2, // 解析脚本AI
	}
	#endregion

	#region -------------------------------------------------大厅与Client共享的消息结构体-------------------------------------------------
	/// <summary>
	/// Backed by uint with explicit values, so each member converts directly to and from a uint
	/// game identifier.
	/// </summary>
	public enum GameList : uint
	{
		斗地主 = 10100003,
		百家乐 = 11100200,
		百人牛牛 = 11100500,
		赛马 = 11100600,
		转转麻将 = 20120004,
		卡五星 = 20100603,
		宝石风暴 = 31000601,
		水浒传 = 33000401,
		渔夫码头 = 33000606,
		悟空闹海 = 33003606,
		摇钱树 = 33005106,
		四川麻将 = 40100004,
		轮盘 = 41000206,
		六狮王朝 = 41000100
	}
	/// <summary>
	/// Pointer-like fields are declared as Int32, fixing them at 4 bytes in the layout.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct GameInfoStruct
	{
		public Int32 pIFindUser;                            ///游戏空间指针
		public byte bDeskOnwer;							///游戏桌子圆支持物理接口框指针
		public byte bGameStation;                         ///游戏状态
		public Int32 pMeUserInfo;                       ///用户自己
		public UInt32 dwGamePower;                        ///游戏用户权限
		public UInt32 dwMasterPower;                      ///管理用户权限
		public UInt32 dwRoomRule;							///游戏房间规则
		public byte bEnableSound;							///是否允许游戏音乐
		public byte bEnableWatch;							///是否允许游戏旁观
		public byte bShowUserInfo;                        ///是否显示用户信息
		public byte bEnableBackSound;						///是否允许背景音乐
		public Int32 ISocketSend;                       ///是否容不下了(真表示数据发到房间 虚表示没发到)

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 31)]
		public sbyte[] szProcessName;                   ///进程名字
		public uint uDeskPeople;							///每桌游戏人数
		public uint uDeskCount;			              ///游戏桌子数
		public uint uRoomID;								///房间ID
		public uint dwGameMSVer;							///游戏主版本号
		public uint dwGameLSVer;							///游戏副版本号
		public uint uComType;                             ///游戏单机联网
		public uint uNameID;								///游戏ID号
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] szGameName;						///游戏名称
		public uint uLessPoint;                           ///最少游戏豆
		public uint uMaxPoint;							///封顶点数
		public Int32 iBasePoint;                        ///游戏基础分
		public Int32 uVirtualUser;						///虚拟人数
		public Int32 uVirtualGameTime;                  ///虚拟游戏时间
		/// <summary>
		/// A bool field in a marshalled struct defaults to a 4-byte value, not 1 byte.
		/// </summary>
		public bool bIsInRecord;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] szGameRoomName;					///房间名
		public uint uNoActionKickTimer;					///服务器没有动作VFZ・将用户踢出房间的时间，单位分钟
		public uint uUserType;							///用户类型 
		/// <summary>
		/// Private fields are still part of the sequential layout and still occupy their bytes, so
		/// they cannot be removed without shifting ArrAwards.
		/// </summary>
		private Int32 iLowCount;                         ///比赛进行的第几轮，默认为0
		public Int64 i64Chip;							///比赛中初始筹码      
		public Int64 i64LowChip;							///底注
		private Int32 iRankNum;                          ///比赛排名
		private Int32 iEntryFee;							///比赛报名费
		/// <summary>
		/// Holds 180 ints (720 bytes) inline.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 180)]
		public Int32[] ArrAwards;					///奖品和排名
	}

	/// <summary>
	/// This holds much of the same data as GameInfoStruct, but the fields are in a different order.
	/// It embeds UserItemStruct inline and puts szGameRoomName last, so the two cannot be
	/// reinterpreted as each other.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct GameInfoStructInExe
	{
		public byte bDeskOnwer;							///游戏桌子圆支持物理接口框指针
		public byte bGameStation;                         ///游戏状态
		public UserItemStruct uisMeUserInfo;                     ///用户自己
		public uint dwGamePower;                        ///游戏用户权限
		public uint dwMasterPower;                      ///管理用户权限
		public uint dwRoomRule;                         ///游戏房间规则
		public Int32 pOrderName;                        ///游戏线程指针

		public byte bEnableSound;							///是否允许游戏音乐
		public byte bEnableWatch;							///是否允许游戏旁观
		public byte bShowUserInfo;                        ///是否显示用户信息
		public byte bEnableBackSound;						///是否允许背景音乐

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 31)]
		public sbyte[] szProcessName;                   ///进程名字
		public uint uDeskPeople;                        ///每桌游戏人数

		public uint uRoomID;                            ///房间ID
		public uint dwGameMSVer;                        ///游戏主版本号
		public uint dwGameLSVer;                        ///游戏副版本号
		public uint uComType;                           ///游戏单机联网
		public uint uNameID;                            ///游戏ID号
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] szGameName;                      ///游戏名称
		public uint uLessPoint;                         ///最少游戏豆
		public Int32 iBasePoint;                        ///游戏基础分

		public uint uUserType;							///用户类型 
		//----------定时赛特别增加-------------------------- 
		public Int32 iLowCount;                         ///比赛进行的第几轮，默认为0
		public Int64 i64Chip;                           ///比赛中初始筹码      
		public Int64 i64LowChip;						///底注
		public Int32 iRankNum;							///比赛排名
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 180)]
		public Int32[] ArrAwards;						///奖品和排名
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
		public sbyte[] szGameRoomName;					///房间名
	}

	/// <summary>
	/// Size is 4 + 20 + 200 + 16 + 8 = 248 bytes.
	/// </summary>
	[System.Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MSG_GP_S_GetRecordSheetResult
	{
		public Int32 iNameID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public sbyte[] szDeskPassWord;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
		public sbyte[] szNickName;
		/// <summary>
		/// Four scores inline (16 bytes), followed directly by the 64-bit play time.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public int[]    iScore;
		public long     i64PlayTime;
	}
	/// <summary>
	/// Eight 4-byte fields followed by two three-element int arrays, for 56 bytes in all.
	/// </summary>
	[System.Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DL_GetContestRoomID
	{
		public uint iGameID;
		public int iRoomID;
		public int iContestID;
		public int iConstestNum;
		public int iChampionCount;
		public int iBestRank;
		public int iJoinCount;
		public int iEntryFee;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public int[] iRankAward;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public int[] iAwardType;
	};

	/// <summary>
	/// This struct has no StructLayout attribute, so it gets default sequential layout with default
	/// packing. Padding may therefore sit between the two bytes and the embedded UserItemStruct.
	/// </summary>
	public struct CM_UserState_Change_ForExe
	{
		public byte bActionCode;
		public byte bDeskStation;
		public UserItemStruct uisUserItem;
	}
	#endregion

	#region -------------------------------------------------大厅与Client之间共享接口-------------------------------------------------
	/// <summary>
	/// Backed by byte, so a value converts directly into a byte field such as bActionCode.
	/// </summary>
	public enum ActionCode : byte
	{
		ACT_USER_UP = 1,
		ACT_WATCH_UP = 2,
		ACT_USER_SIT = 3,
		ACT_WATCH_SIT = 4,
		ACT_USER_CUT = 5,
		ACT_USER_AGREE = 6
	};
	#endregion

	/// <summary>
	/// Every callback carries a success flag and a message string. The list and layer callbacks
	/// also deliver their data.
	/// </summary>
	public interface ISpreadMessage
	{
		void onSpreadInfo(bool result, bool bInfo, string msg);
		void onBeSpreader(bool result, string msg);
		void onGetBillLayerInfo(bool result, spread_layerInfo info, string msg);
		void onGetMoney(bool result, string msg);
		void onSpreadedPayList(bool result, System.Collections.Generic.List<Spread_PayInfo> vecInfo, string msg);
		void onSpreadedList(bool result, System.Collections.Generic.List<Spread_PayInfo> vecInfo, string msg);
		void onSingleSpreadedUserBillResult(bool result, string msg);
	}

	/// <summary>
	/// The implicit values are Success = 1, NotFoundUser = 2 and NotBlance = 3, with 0 reserved for
	/// Unknown.
	/// </summary>
	public enum ExchangeResult
	{
		Unknown = 0,
		Success,
		NotFoundUser,
		NotBlance
	};

	/// <summary>
	/// Values after None are implicit: promotion = 1 up to Chat = 15. Inserting a member in the
	/// middle renumbers every member after it.
	/// </summary>
	public enum FeatureType
	{
		None = 0,
		promotion, //推广
		exchange, //兑换
		notice, //通知
		signin, //签到
		service, //客服
		share,//分享
		task,//任务
		mall,//商城
		coffer,//保险柜
		transfer,//转账
		ranklist,   //排行榜
		activity,   //活动
		record,		//记录
		Prop,       //道具
		Chat,		//聊天
	}
}
