using System;

namespace LanbeLia
{
    using System;
    using System.Runtime.InteropServices;

    public struct ProtocolID
    {
        public const int ASS_GM_AGREE_GAME = 1;
        public const int ASS_PROP = 2;
        public const int ASS_UG_USER_SET = 50;
        public const int ASS_GAME_BEGIN = 50 + 1;
        public const int ASS_GAME_PREPARE = 50 + 2;


        /// <summary>
        /// 发送下一张牌
        /// </summary>
        public const int ASS_SEND_CARD = 50 + 3;
        /// <summary>
        /// 发送下一张牌消息
        /// </summary>
        public const int ASS_SEND_CARD_MSG = 50 + 4;
        /// <summary>
        /// 发送全部牌
        /// </summary>
        public const int ASS_SEND_ALL_CARD = 50 + 5;
        /// <summary>
        /// 发送牌完毕消息
        /// </summary>
        public const int ASS_SEND_FINISH = 50 + 6;

        /// <summary>
        /// 叫分
        /// </summary>
        public const int ASS_CALL_SCORE = 50 + 7;
        /// <summary>
        /// 叫分结果
        /// </summary>
        public const int ASS_CALL_SCORE_RESULT = 50 + 8;
        /// <summary>
        /// 叫分结束
        /// </summary>
        public const int ASS_CALL_SCORE_FINISH = 50 + 9;
        /// <summary>
        /// 通知客户端该用户叫分过时,替代该用户叫分
        /// </summary>
        public const int ASS_REPLACE_CALL_SCORE = 50 + 10;

        /// <summary>
        /// 抢地主
        /// </summary>
        public const int ASS_ROB_NT = 50 + 11;
        /// <summary>
        /// 抢地主结果
        /// </summary>
        public const int ASS_ROB_NT_RESULT = 50 + 12;
        /// <summary>
        /// 通知客户端该用户抢地主过时,替代该用户抢地主
        /// </summary>
        public const int ASS_REPLACE_ROB_NT = 50 + 13;
        /// <summary>
        /// 游戏倍数消息
        /// </summary>
        public const int ASS_GAME_MULTIPLE = 50 + 14;
        /// <summary>
        /// 抢地主结束
        /// </summary>
        public const int ASS_ROB_NT_FINISH = 50 + 15;

        /// <summary>
        /// 底牌
        /// </summary>
        public const int ASS_BACK_CARD = 50 + 16;

        /// <summary>
        /// 底牌(扩展)
        /// </summary>
        public const int ASS_BACK_CARD_EX = 50 + 17;

        /// <summary>
        /// 加倍
        /// </summary>
        public const int ASS_ADD_DOUBLE = 50 + 18;
        /// <summary>
        /// 加倍结果
        /// </summary>
        public const int ASS_ADD_DOUBLE_RESULT = 50 + 19;
        /// <summary>
        /// 通知客户端该用户加倍过时,替代该用户加倍
        /// </summary>
        public const int ASS_REPLACE_ADD_DOUBLE = 50 + 20;
        /// <summary>
        /// 加倍结束(客户端接收到该消息显示游戏倍数)
        /// </summary>
        public const int ASS_ADD_DOUBLE_FINISH = 50 + 21;

        /// <summary>
        /// 明牌
        /// </summary>
        public const int ASS_SHOW_CARD = 50 + 22;
        /// <summary>
        /// 明牌结果
        /// </summary>
        public const int ASS_SHOW_CARD_RESULT = 50 + 23;
        /// <summary>
        /// 通知客户端该用户明牌过时,替代该用户明牌
        /// </summary>
        public const int ASS_REPLACE_SHOW_CARD = 50 + 24;
        /// <summary>
        /// 明牌结束
        /// </summary>
        public const int ASS_SHOW_CARD_FINISH = 50 + 25;

        /// <summary>
        /// 游戏开始
        /// </summary>
        public const int ASS_GAME_PLAY = 50 + 26;
        /// <summary>
        /// 出牌
        /// </summary>
        public const int ASS_OUT_CARD = 50 + 27;
        /// <summary>
        /// 出牌结果
        /// </summary>
        public const int ASS_OUT_CARD_RESULT = 50 + 28;
        /// <summary>
        /// 超级玩家出牌
        /// </summary>
        public const int ASS_SUPER_USER = 50 + 29;
        /// <summary>
        /// 替代玩家出牌
        /// </summary>
        public const int ASS_REPLACE_OUT_CARD = 50 + 30;
        /// <summary>
        /// 一轮结束
        /// </summary>
        public const int ASS_ONE_TURN_OVER = 50 + 31;
        /// <summary>
        /// 新的一轮开始
        /// </summary>
        public const int ASS_NEW_TURN = 50 + 32;
        /// <summary>
        ///  奖分消息
        /// </summary>
        public const int ASS_AWARD_POINT = 50 + 33;


        /// <summary>
        /// 结束(继续)
        /// </summary>
        public const int ASS_CONTINUE_END = 50 + 34;
        /// <summary>
        /// 结束(不继续)
        /// </summary>
        public const int ASS_NO_CONTINUE_END = 50 + 35;
        public const int ASS_NO_CALL_SCORE_END = 50 + 36;
        /// <summary>
        /// 强退结束 //有人安全闪断了
        /// </summary>
        public const int ASS_CUT_END = 50 + 37;
        public const int ASS_SAFE_END = 50 + 38;
        public const int ASS_TERMINATE_END = 50 + 39;
        public const int ASS_AHEAD_END = 50 + 40;
        /// <summary>
        /// 托管
        /// </summary>
        public const int ASS_AUTO = 50 + 41;

        /// <summary>
        /// 有事离开
        /// </summary>
        public const int ASS_HAVE_THING = 50 + 42;
        public const int ASS_LEFT_RESULT = 50 + 43;

        public const int ASS_MESSAGE = 51 + 43;
        public const int ASS_AI_STATION = 51 + 44;
        public const int ASS_REPLACE_GM_AGREE_GAME = 51 + 45;

        public const int ASS_USER_LEFTDESK = 51 + 46; // 用户离开:在游戏开始之前离开游戏

        //=============================服务端推送特效结束次数======================================
        public const int S_C_UPDATE_CALCULATE_BOARD_SIG = 51 + 47;    // 服务端推送特效结束次数
        public const int S_C_UPDATE_REMAIN_JUSHU_SIG = 51 + 48;    // 服务端推送特效结束次数
        //==========================================================================================

        /// <summary>
        /// 游戏消息
        /// </summary>
        public const int DMD_GR_MESSAGE = 50 + 56; // 游戏消息
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    [Serializable]
#if WIN32
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
#else
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
#endif
    public struct GameEndStruct
    {
        public byte bFinishTask;	//游戏结束原因//0正常结束,1有人出完牌结束
        public byte iUpGradeStation;	//地主位置
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] iUserCardCount;	// 各玩家剩余牌
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PAI_COUNT * GameConst.PLAY_COUNT)]
        public byte[] iUserCard;		//玩家的牌

        public GameMutipleStruct gameMutiple;	//倍数组成
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        /// <summary>
        /// 各玩家分数变化
        /// </summary>
        public Int64[] iTurePoint;	
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        /// <summary>
        /// 各玩家得金币(=分数*底分)
        /// </summary>
        public Int64[] iChangeMoney;	
    }


    /// <summary>
    /// 游戏强退
    /// </summary>
    [Serializable]
[StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GameCutStruct
    {
        public Int32 iRoomBasePoint;   // 房间底分
        public Int32 iDeskBasePoint;   // 桌面倍数(底分)
        public Int32 iHumanBasePoint;
        public Int32 bDeskStation;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public Int64[] iChangeMoney; //该玩家各种加倍情况
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public Int64[] iTurePoint;
    }

    /// <summary>
    /// 游戏校正
    /// </summary>
    [Serializable]
#if WIN32
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
#else
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
#endif
    public struct GameFinishNotify
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 183)]
        /// <summary>
        /// 玩家昵称
        /// </summary>
        public sbyte[] name;	
        /// <summary>
        /// 游戏状态
        /// </summary>
        public byte iStyle;	
        /// <summary>
        /// 游戏底分
        /// </summary>
        public Int32 iBasePoint;
        public Int32 iDeskBasePoint; //动态底分
        public Int32 iUpGradePeople;
        public Int32 iGrade2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        /// <summary>
        /// 单位分
        /// </summary>
        public Int64[] iWardPoint;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        /// <summary>
        /// 奖分
        /// </summary>
        public Int64[] iAwardPoint;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public Int64[] iTotalScore;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public Int64[] iMoney;	//结算金币
        /// <summary>
        /// 结束情况
        /// </summary>
        public byte iGameStyle;
    }

    /// <summary>
    /// 倍数组成
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GameMutipleStruct
    {
        public Int32 sBaseMutiple;
        public Int32 sBackCardMutiple;
        public Int32 sBombCount;
        public Int32 sSprintMutiple;
        public Int32 sCardShapeMutiple;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] sAddGameMutiple;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] sRobNtMutiple;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] sMingPaiMutiple;
    }

	/// <summary>
	/// 发牌结束
	/// </summary>
    [Serializable]
#if WIN32
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
#else
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
#endif
    public struct SendCardFinishStruct
    {
        public byte bReserve;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.MAX_CARD_SHAPE + 4)]
        public byte[] byBackCardList;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
		public byte[] byUserCardCount;
		/// <summary>
		/// 玩家手中的牌
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT * GameConst.PAI_COUNT)]
        public byte[] byUserCard;
    }

	/// <summary>
	/// 所有人牌的信息
	/// </summary>
    [Serializable]
#if WIN32
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
#else
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
#endif
    public struct SendAllStruct
    {
        /// <summary>
        /// 各个玩家牌数
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] iUserCardCount;

        /// <summary>
        /// 各个玩家牌张数
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 108)]
        public byte[] iUserCardList;
    }


    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
   public struct GameStation_2
    {
       public byte iVersion;
       public byte iVersion2;
       [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
       public byte[]bUserReady;  // 用户准备否

       public byte iBeginTime; //准备开始
       public byte iThinkTime; // 出牌时间
       public byte iCallScoreTime; //叫分时间
       public byte iRobNTTime; // 抢地主时间
       public byte iAddDoubleTime; // 加倍时间

       public Int32 iGameMutiple; // 游戏倍数
       public Int32 iAddDoubleLimit;  // 封顶
       public Int32 iGameMaxLimit;    // 封顶

       public Int64 iCardShape; //取摸方式

       public Int16 iDeskBasePoint;  // 桌面倍数(底分)
       public Int16 iRoomBasePoint;  // 房间底分
       /// <summary>
       /// //游戏底池
       /// </summary>
       public Int64 iRunPublish;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GameStation_3
    {
        public byte iVersion;
        public byte iVersion2;
        public byte iBackCount;  // 保存几张底牌
        public byte iBeginTime; //准备开始
        public byte iThinkTime; // 出牌时间
        /// <summary>
        /// 抢地主时间
        /// </summary>
        public byte iRobNTTime;
        /// <summary>
        /// 叫分时间
        /// </summary>
        public byte iCallScoreTime;
        /// <summary>
        ///  加倍时间
        /// </summary>
        public byte iAddDoubleTime;
        public byte iCallScorePeople; // 最高叫分者
        public byte iGameFlag;
        public byte iCallScoreResult; // 原始叫分
        public Int32 iUpGradePeople; // 庄家
        /// <summary>
        /// 当前出牌者(接牌)
        /// </summary>
        public Int32 iCurOperator;
        public Int32 iDeskBasePoint;  // 桌面倍数(底分)
        public Int32 iRoomBasePoint;  // 房间底分

        public Int32 iCardShape; //取摸方式
        public Int32 iGameMutiple; // 游戏倍数
        public Int32 iAddDoubleLimit;  // 封顶
        public Int32 iGameMaxLimit;    // 封顶
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] bAuto;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] bCanleave;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] iCallScore;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public Int32[] iRobNT;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public Int32[] iUserDoubleValue;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        /// <summary>
        /// 各个玩家牌数
        /// </summary>
        public byte[] iUserCardCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 195)]
        public byte[] iUserCardList;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.MAX_CARD_SHAPE + 4)]
        public byte[] iGameBackCard;	//游戏底牌

        public byte iBackCardCount;	//底牌个数
        //游戏底池
        public Int64 iRunPublish;
        public GameMutipleStruct gameMutiple;
        public GameTaskStruct gameTask;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GameStation_4
    {
        public byte bIsLastCard;//是否发的是最后一张牌
        public byte iVersion;
        public byte iVersion2;
        public byte iBackCount;  // 保存几张底牌
        public byte iBeginTime; //准备开始
        public byte iThinkTime; // 出牌时间
        /// <summary>
        /// 抢地主时间
        /// </summary>
        public byte iRobNTTime;
        /// <summary>
        /// 叫分时间
        /// </summary>
        public byte iCallScoreTime;
        /// <summary>
        ///  加倍时间
        /// </summary>
        public byte iAddDoubleTime;
        public byte bIsPass;
       //游戏底池
       public int iRunPublish;
        public Int32 iBase;	//游戏底分

        public Int32 iUpGradePeople; // 庄家
        public Int32 iCallScoreResult; // 原始叫分
        public Int32 iOutCardPeople;  // 出牌者    
        public Int32 iFirstOutPeople; // 每新轮第一个出牌的
        public Int32 iBigOutPeople; // 最大的出牌者


        public Int32 iDeskBasePoint;  // 桌面倍数(底分)
        public Int32 iRoomBasePoint;  // 房间底分

        public Int32 iGameMutiple; // 游戏倍数
        public Int32 iCardShape; //取摸方式
        public Int32 iAddDoubleLimit;  // 封顶
        public Int32 iGameMaxLimit;    // 封顶
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] iAwardPoint; // 玩家的奖分
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] iPeopleBase;	//各家底分

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        /// <summary>
        /// 枪地主
        /// </summary>
        public byte[] iRobNT;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] bAuto;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] bCanleave;
        /// <summary>
        /// 各个玩家牌数
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] iUserCardCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 195)]
        public byte[] iUserCardList;
        public byte iBaseOutCount;	// 新局开始每家基本出牌张数
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT * GameConst.MAX_CARD_TYPE)]
        public byte[] iBaseCardList;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] iDeskCardCount;  // 排面张数 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT * GameConst.PAI_COUNT)]
        public byte[] iDeskCardList; // 排面的数组
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] iLastCardCount;  // 上家牌张数
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT * GameConst.PAI_COUNT)]
        public byte[] iLastOutCard; // 上家的牌

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] bPass;  // 该玩家放弃出牌否
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PLAY_COUNT)]
        public byte[] bLastTurnPass;  //上轮是否放弃

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.MAX_CARD_SHAPE + 4)]
        public byte[] iGameBackCard;	//游戏底牌
        public byte iBackCardCount;	//底牌个数
        public GameMutipleStruct gameMutiple;
        public GameTaskStruct gameTask;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GameStation_5
    {
        public byte iVersion;
        public byte iVersion2;
        public byte iBeginTime; //准备开始
        public byte iThinkTime; // 出牌时间
        /// <summary>
        /// 抢地主时间
        /// </summary>
        public byte iRobNTTime;
        /// <summary>
        /// 叫分时间
        /// </summary>
        public byte iCallScoreTime;
        /// <summary>
        ///  加倍时间
        /// </summary>
        public byte iAddDoubleTime;

        public Int32 iGameMutiple; // 游戏倍数
        public Int32 iAddDoubleLimit;  // 封顶
        public Int32 iGameMaxLimit;    // 封顶

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PAI_COUNT)]
        public byte[] bUserReady;  // 有牌的话就不准备在此准备了
        public Int64 iCardShape; //取摸方式
        public Int32 iDeskBasePoint;  // 桌面倍数(底分)
        public Int32 iRoomBasePoint;  // 房间底分
        public Int64 iRunPublish;
    }

    

    public enum LastTaskType
    {
        /// <summary>
        /// 不存在
        /// </summary>
        TYPE_LAST_NONE = 0,

        /// <summary>
        /// 有一张牌
        /// </summary>
        TYPE_HAVE_A_CARD = 100,

        /// <summary>
        /// 有几样的牌
        /// </summary>
        TYPE_SOME_SHAPE = 101,
        
        /// <summary>
        /// 有几张单牌组成的顺子
        /// </summary>
        TYPE_SINGLE_SOME_CARD = 102,

        /// <summary>
        /// 有几张对牌组成的顺子
        /// </summary>
        TYPE_DOUBLE_SOME_CARD = 103,
    }

    public enum BackCardType
    {
        TYPE_NONE = 0,

        /// <summary>
        /// 对牌
        /// </summary>
        TYPE_DOUBLE_CARD = GameConst.MAX_TASK_TYPE + 6,	 

        /// <summary>
        /// 同花色
        /// </summary>
        TYPE_SAME_HUA,

        /// <summary>
        /// 小王
        /// </summary>
        TYPE_SMALL_KING,

        /// <summary>
        /// 大王
        /// </summary>
        TYPE_BIG_KING,	

        /// <summary>
        /// 三张
        /// </summary>
        TYPE_TRIPLE_CARD,	

        /// <summary>
        /// 顺子
        /// </summary>
        TYPE_STRAIT,	

        /// <summary>
        /// 火箭
        /// </summary>
        TYPE_ROCKET,	
    }

    public enum GameState : byte
    {
        /// <summary>
        /// 等待设置
        /// </summary>
        GS_WAIT_SETGAME = 0,

        /// <summary>
        /// 等待同意
        /// </summary>
        GS_WAIT_ARGEE = 1,

        /// <summary>
        /// 发牌状态
        /// </summary>
       GS_SEND_CARD = 20,	

        /// <summary>
        /// 等待底牌信息
        /// </summary>
        GS_WAIT_BACK,	

        /// <summary>
        /// 游戏中
        /// </summary>
        GS_PLAY_GAME,	

        /// <summary>
        /// 等待下一盘开始
        /// </summary>
        GS_WAIT_NEXT,    

        /// <summary>
        /// 广播
        /// </summary>
        GS_Talk_MSG = 4,
    }



    public enum DataEventID
    {
        /// <summary>
        /// 没有任何事件
        /// </summary>
        EventNull,  

        /// <summary>
        /// 游戏开始
        /// </summary>
        GameBegin,  

        /// <summary>
        /// 聊天
        /// </summary>
        GameChat,   

        /// <summary>
        /// 发牌
        /// </summary>
        SendAllCard,

        /// <summary>
        /// 单次发牌结束
        /// </summary>
        SendCardFinish,	

        /// <summary>
        /// 抢地主
        /// </summary>
        RobNt,	

        /// <summary>
        /// 抢地主结果 
        /// </summary>
        RobNtResult,	

        /// <summary>
        /// 抢地主结束
        /// </summary>
        RobNtFinish,	

        /// <summary>
        /// 底牌
        /// </summary>
        BackCard,

        /// <summary>
        /// 加倍
        /// </summary>
        AddDouble,		

        /// <summary>
        /// 加倍结果
        /// </summary>
        AddDoubleResult,	

        /// <summary>
        /// 加倍结束，游戏倍数
        /// </summary>
        AddDoubleFinish,	

        /// <summary>
        /// 明牌
        /// </summary>
        ShowCard,	

        /// <summary>
        /// 明牌结果
        /// </summary>
        ShowCardResult,	

        /// <summary>
        /// 明牌结束
        /// </summary>	
        ShowCardFinish,

        /// <summary>
        /// 游戏进行中
        /// </summary>
        BeginPlay,		
 
        /// <summary>
        /// 出牌
        /// </summary>
        OutCard,		

        /// <summary>
        /// 出牌结果
        /// </summary>	
        OutCardResult,	

        /// <summary>
        /// 超级玩家出牌
        /// </summary>	
        SuperUser,

        /// <summary>
        /// 一轮出牌结束
        /// </summary>	
        OneTurn,

        /// <summary>
        /// 新的一轮出牌
        /// </summary>	
        NewTurn,       

        /// <summary>
        /// 奖分
        /// </summary>
        AwardPoint,	

        /// <summary>
        /// 结束(继续)
        /// </summary>	
        GameContinueEnd,	

        /// <summary>
        /// 结束(不继续)
        /// </summary>
        GameNoContinueEnd,	

        /// <summary>
        /// 无人叫分,强制中途退出			
        /// </summary>
        GameNoCallScoreEnd,	

        /// <summary>
        /// 强退结束
        /// </summary>
        GameCut,

        /// <summary>
        /// 保护结束
        /// </summary>
        GameSafeCut,		

        /// <summary>
        /// 强制结束
        /// </summary>
        GameAheadCut,

        /// <summary>
        /// 托管操作
        /// </summary>
        SetAuto,  

        /// <summary>
        /// 当前游戏状态 2
        /// </summary>
        GameStateTwo,

        /// <summary>
        /// 当前游戏状态 3
        /// </summary>
        GameStateThree,	

        /// <summary>
        /// 当前游戏状态 4
        /// </summary>
        GameStateFour,

        /// <summary>
        /// 当前游戏状态 5
        /// </summary>
        GameStateFive,	

        /// <summary>
        /// 剩余几张牌
        /// </summary>
        GameRemainCount,

        /// <summary>
        /// 更新计分板
        /// </summary>
        CalculateBoard,
    }
}
