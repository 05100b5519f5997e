/*
 * Defines the hundred-player bull game's client event IDs, state codes, protocol message IDs and
 * packed structs for its messages, plus the card-shape codes. The structs use sequential layout
 * with Pack = 1 and ByValArray sizes, so each one marshals to a fixed byte length with no padding.
 * TagGameStation_Base and TagGameStation_Bet share an identical leading field sequence, and the
 * Bet variant appends the running bet totals. PaiShape values start at 1000 and are held as Int32
 * in KAI_PAI.paiShape.
 */
using System;
using System.Runtime.InteropServices;

namespace HundredBeef
{

	#region 事件枚举
	/// <summary>
	/// Numbered from 0 in order, so the four reconnect-state members GameStationBase to
	/// GameStationShowResult are 12 to 15.
	/// </summary>
	public enum DataEventID
	{
		//开始     
		BeginData = 0,
		//开牌     
		KaiPai,
		//结算    
		Result,
		//超端     
		IsSuperUser,
		//等待     
		DengDai,
		//超端配牌    
		SuperSet,
		//押注     
		XiaZhu,
		//上庄     
		ShangZhuang,
		//奖池    
		AwardInfoEx,
		//银行     
		BankCheckOutIn,
		//换庄信息     
		ChangeNt,
		//牌分信息
		CardPoint,
		//断线重连游戏状态
		GameStationBase,
		GameStationBet,
		GameStationOpenCard,
		GameStationShowResult
	}

	#endregion

	#region 玩家数据结构体
	//上庄结构体
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct SHANG_ZHUANG
	{
		/// <summary>
		/// Packed size is 4 + 1 + 1 + 8 + 724 + 1 + 4 = 743 bytes. The 362-entry Int16 list
		/// accounts for 724 of them, and 362 is not PlayerCount.
		/// </summary>
		public int station;
		public byte shang;
		public byte qiang;
		public Int64 iQiangZhuangMoney;			//抢庄金额

		//转庄玩家
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 362)]
		public Int16[] dzhuangstation;
		public byte success;
		public int bIsAi;
	}
	#endregion

	#region
	public struct GameConst
	{
		/// <summary>
		/// These constants are not referenced by the array attributes, which use literals. The
		/// 288-entry iResultInfo equals gameSaveCount × maxNoteCount (72 × 4), and four-entry
		/// arrays such as iQuYuZhu match maxNoteCount.
		/// </summary>
		public const int PlayerCount = 180; //游戏人数  

		public const int maxNoteCount = 4; //最大下注区域

		public const int gameSaveCount = 72;//保存游戏结果数
	}

	//游戏状态
	public enum GameState : byte
	{
		GS_WAIT_SETGAME = 0,
		GS_WAIT_AGREE = 1,
		GS_FREE = 20,
		GS_BET = 21,
		GS_SEND_CARD = 22, //发牌状态
		GS_PLAY_GAME = 23,
		GS_WAIT_NEXT = 24,
		/// <summary>
		/// GS_PLACE_JETTON aliases GS_BET, so both names are 21 and compare equal. Enum.ToString on
		/// 21 may yield either name, so code should compare values, not names.
		/// </summary>
		GS_PLACE_JETTON = GS_BET, //下注状态
		GS_WAITNTANDENG = 25, //空闲等待（客户端）
	}

	//协议名称
	public struct ProtocolID
	{
		/// <summary>
		/// IDs are not contiguous: 79, 111 to 115, 120 to 121, 130 to 136, and a separate low bank
		/// group of 8, 9 and 11.
		/// </summary>
		public const int ASS_SUPER_SET_CARD = 79;        //超级客户端弹窗信息

		public const int ASS_GAME_BEGIN = 111;           //游戏开始 
		public const int ASS_KAI_PAI = 112;              //开牌消息
		public const int ASS_RESULT = 113;               //游戏结局
		public const int ASS_FREE_TIME = 114;            //空闲时间
		public const int ASS_WU_ZHUANG = 115;            //流局消息
		public const int ASS_IS_SUPER_USER = 120;        //超端信息
		public const int ASS_SUPER_SET = 121;            //超端设置
		public const int ASS_XIA_ZHU = 130;              //客户端下注
		public const int ASS_SHANG_ZHUANG = 131;         //客户端上庄

		public const int S_C_RAND_SEND_CARD_POSITION = 132;             //服务器随机生成下注卡牌位置
		public const int S_C_SHOW_SEND_CARD_POSITION = 133;             //服务器告诉各个客户端显示相应卡牌位置

		public const int S_C_CHANGE_NT = 134;                              //更换庄家
		public const int S_C_USER_NOTE_INFO = 135;                         //玩家押注信息
		public const int S_C_ADD_GAIN_AWARD_INFO = 136;                    //玩家翻倍奖金信息

		public const int C_S_OPEN_BANK = 8;
		public const int C_S_CHECK_OUT = 9;
		public const int C_S_CHECK_IN = 11;
	}

	//游戏开始
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct BEGIN_DATA
	{
		/// <summary>
		/// Packed size is 2 + 32 + 24 + 48 + 724 + 28 = 858 bytes, with seven ints at the end.
		/// </summary>
		public byte bReSendCard; //是否重发的标记
		public byte iMaxBase; //最大倍数

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public Int64[] iNTdata; //已押注信息

		public Int64 iShangZhuangLimit; //上庄限注
		public Int64 iQiangZhuangMoney; //抢庄金额限制

		public long iMaxZhu; //最大下注数

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
		public Int64[] i64ChoumaValue; //筹码值

		//庄家站立位置
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 362)]
		public Int16[] iNTlist;

		public int iGameBeen; //游戏圈数

		public int iZhuangBaShu; //庄家把数
		public int iNowNtStation; //现在庄家站立位置

		public int iGameCount; //游戏局数 

		public int iXiaZhuTime;//下注时间
		public int iKaiPaiTime; //开牌时间
		public int iFreeTime; //空闲时间
	}

	//获取大厅服务器数据结构体
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct TagGameStation_Base
	{
		/// <summary>
		/// Packed size is 2 + 11 + 32 + 8 + 288 + 724 + 16 + 32 + 48 = 1161 bytes.
		/// </summary>
		public byte byGameStaion; //游戏状态
		public byte bMaxBase; //最大倍数

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
		public byte[] bCardShapeBase; //牌型倍数
		public int iXiaZhuTime; //下注时间
		public int iKaiPaiTime; //开牌时间
		public int iFreeTime; //空闲时间
		public int iRemaindTime; //剩余时间
		public int iNowNtStation; //现在庄家站立位置
		public int iGameBeen; //游戏圈数
		public int iZhuangBaShu; //庄家已坐把数
		public int iGameCount; //游戏局数
		public Int64 i64NtWin; // 庄家赢的总钱数，用来计算把数的
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 288)]
		public sbyte[] iResultInfo; //上72局开牌信息 第一个为第72局
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 362)]
		public Int16[] idzhuangstation; //庄家 转庄站立位置（）
		public Int64 i64ShangZhuangLimit; //上庄限注
		public Int64 i64MaxNote;//最大下注数
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public Int64[] i64RectNoteMax; //定额下注
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
		public Int64[] i64ChoumaValue; //筹码值

	}

	//获取大厅服务器数据结构体
	[StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct TagGameStation_Bet
	{
		/// <summary>
		/// Its first 1161 bytes repeat TagGameStation_Base field for field, in the same order.
		/// iZhongZhu and three four-entry Int64 arrays follow, for a total of 1161 + 8 + 96 = 1265
		/// bytes.
		/// </summary>
		public byte byGameStaion; //游戏状态
		public byte bMaxBase; //最大倍数

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
		public byte[] bCardShapeBase; //牌型倍数
		public int iXiaZhuTime; //下注时间
		public int iKaiPaiTime; //开牌时间
		public int iFreeTime; //空闲时间
		public int iRemaindTime; //剩余时间
		public int iNowNtStation; //现在庄家站立位置
		public int iGameBeen; //游戏圈数
		public int iZhuangBaShu; //庄家已坐把数
		public int iGameCount; //游戏局数
		public Int64 i64NtWin; // 庄家赢的总钱数，用来计算把数的
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 288)]
		public sbyte[] iResultInfo; //上72局开牌信息 第一个为第72局
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 362)]
		public Int16[] idzhuangstation; //庄家 转庄站立位置（）
		public Int64 i64ShangZhuangLimit; //上庄限注
		public Int64 i64MaxNote;//最大下注数
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public Int64[] i64RectNoteMax; //定额下注
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
		public Int64[] i64ChoumaValue; //筹码值
		public Int64 iZhongZhu; //总下注数
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public Int64[] iQuYuZhu; //每个区域的下注
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public Int64[] iQuYuZhuTrue; //每个区域的下注(有效的，除去下注限制的部分）
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public Int64[] iMyZhu; //自己每个区域下的注
	}
    #endregion


    #region 牌面结构

    //开牌结构体
   [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
	public struct KAI_PAI//客户端服务器通信的开牌结构
	{
		/// <summary>
		/// Packed size is 25 + 20 + 20 + 16 = 81 bytes. There are 25 card bytes, five shape and
		/// five count ints, and four compute ints.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
		public byte[] pai;//25张牌
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public Int32[] paiShape;//牌型
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
		public Int32[] iCardCount;//每个牌的数量
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public Int32[] iComputePoint;//算牌的时候庄闲营销的拍数
	}

	//牌型枚举
	public enum PaiShape
	{
		/// <summary>
		/// Starts at 1000 and counts up, so the shape for bull N, for N from 1 to 9, is 1000 + N;
		/// for example, EBCT_TYPE_BULL_FIVE is 1005. EBCT_TYPE_BULL_joker (1010) and
		/// EBCT_TYPE_BULL_JOKER (1011) differ only in letter case, yet they are separate values.
		/// </summary>
		EBCT_TYPE_NO_POINT = 1000, //没牛
		EBCT_TYPE_BULL_ONE, //牛一
		EBCT_TYPE_BULL_TWO, //牛二
		EBCT_TYPE_BULL_THREE, //牛三
		EBCT_TYPE_BULL_FOUR, //牛四
		EBCT_TYPE_BULL_FIVE,//牛五
		EBCT_TYPE_BULL_SIX,//牛六
		EBCT_TYPE_BULL_SEVEN,//牛七
		EBCT_TYPE_BULL_EIGHT,//牛八
		EBCT_TYPE_BULL_NINE,//牛九
		EBCT_TYPE_BULL_joker,//牛牛
		EBCT_TYPE_BULL_JOKER,//银牛
		EBCT_TYPE_BULL_BULL,//炸弹
	}
	#endregion
}
