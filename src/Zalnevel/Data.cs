/*
 * Gathers the enums, a state interface and packed message structs for a wheel-based betting game.
 * GameStateEnum and IState describe game states with start, stop and timed-update calls.
 * SeverGameState gives states explicit numeric codes. The structs follow fixed binary layouts
 * whose offsets depend on Pack = 1 and each SizeConst. Most enums take implicit values from their
 * declaration order, so reordering members changes their numbers.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace Zalnevel
{
    //游戏状态枚举
    public enum GameStateEnum
    {
        /// <summary>
        /// Values run implicitly from 0 here to 10 at WeightMoveBack, in declaration order.
        /// </summary>
        InitState,//游戏初始化状态
        FreeeState,//游戏空闲状态
        BetState,//押注和组织发牌开牌状态
        SpinState,//转动状态
        ResultState,//结果状态
        WeightMoveToResultState,//权重球移动到结果状态
        SpellWinCellState,
        MoveLoseChipToLoseBankState,
        MvoeLoseChipToPayBank,
        PayChipToPlayers,
        WeightMoveBack,
    }

    //游戏事件
    public enum GameEventID
    {
        InitGame,
        BeginFree,
        BeginBet,
        PlayerBetEvent,
        BeginSpinEvent,
        BeginReward,
        SuperUser,
        SuperControlResult,
    }

    //状态接口
    public interface IState
    {
        /// <summary>
        /// IsInited is the only settable member, so code outside the state can mark it initialised;
        /// StartTime and StopTime are read-only.
        /// </summary>
        bool IsInited { get; set; }
        float StartTime { get; }
        float StopTime { get; }
        void Start();
        void Stop();
        void Update(float _Time);
    }

    public enum AppearanceState
    {
        NONE,
        JOIN,
        LEAVE,
    }

    //下注错误码
    public enum BetErrorCode
    {
        /// <summary>
        /// None is 0, so a default-initialised BetErrorCode reads as no error.
        /// </summary>
        None,
        Min_Cell_Limit,
        Max_Cell_Limit,
        Table_Bet_Limit,
        Player_Money_Limit,
        Anonce_Limit,
        Unknown_Chip,
    }

    //当前显示的金额类型
    public enum CurrentDisplayMoneyMode
    {
        InGame,
        LastWin,
        TotalBet,
    }

    public enum CellArrayTypeInWheel
    {
        Normal,//旋转方向顺时针
        Reverse,//旋转方向逆时针
        Other,
    }

    public enum WheelSpeed
    {
        FAST,
        SLOW
    }
    
    public enum BallType
    { 
	
        B18,//格子18个
        B21,//格子21个
    }

    /// <summary>
    /// Unknown is 0, the value a default field holds until a colour is assigned.
    /// </summary>
    public enum CellColor
    {
        Unknown,
        Black,
        Red,
        Green,
    }

    //运营端监视模式
    public enum ViewMode
    {
        None,//什么都不处理
        Spin,//动态视角
        Perspective,//顶视角，斜视角
        Orthogonal,//顶视角，直视角
        Spectate,//观察者视角
    }

    public enum BallSoundType
    {
        None,
        Metal_Strike,
        Wood_Strike,
        Final_Strike,
        Strike_Out,
        Dot,
        Loop_Wood,
        Loop_Plastic,
        Loop_Out,
        Idle,
        Launch,
    }

    /// <summary>
    /// Packs to 148 bytes: two six-entry Int64 arrays (96 bytes), the 50-byte area array, then two
    /// single-byte times.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1), System.Serializable]
    public struct S_C_BeginAward
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Int64[] m_i64PlayerGrade;  // 玩家等级分数
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Int64[] money; //上局做庄的玩家金币，以及赢钱数
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public Byte[] zhongJiangArea;                   //上局的中将区域（36个号码 + 16种押注方式）

        public Byte byShowResultTime;       //发送彩池号码动画时间
        public Byte byPayTime;              //轮盘上的玩家筹码给银行的时间
    }

    /// <summary>
    /// This struct has no public modifier, so unlike the other types here it is internal to its
    /// assembly. Its two bytes marshal to a 2-byte block.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1), System.Serializable]
    struct S_C_BeginFreeMsg
    {
        public Byte byGameStation;  // 当前状态的剩余时间	
        public Byte byFreeTime;     // 空闲状态时间
    };

    public  enum ChipType
    {
        Unknown,
	    Red,
	    Green,
	    Blue,
	    Yellow,
	    Purple,
    }





    #region 服务端数据结构定义

    /// <summary>
    /// 游戏内部，当前的状态，服务端用
    /// </summary>
    public enum SeverGameState
    { 

        /// <summary>
        /// These values are explicit and not in declaration order: GS_BET_STATUS is 21, between
        /// GS_FREE_STATUS (20) and GS_SEND_STATUS (22). Converting a number to this enum therefore
        /// depends only on the values, not on member order.
        /// </summary>
        GS_WAIT_ARGEE	= 1,	    //等待同意状态	
	    GS_FREE_STATUS	= 20,		//空闲状态，可以下注
	    GS_SEND_STATUS	= 22,		//绿彩池到红彩池过程中所需要的状态
	    GS_SHOW_RESULT_STATUS	= 23,	//结果显示状态
        GS_BET_STATUS = 21,       // 游戏状态（押注状态时间也是30秒 但一开始是押注阶段是开始过后直接发牌的）
    }

    /// <summary>
    /// 场景状态
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1), System.Serializable]
    public struct GameStation_Base
    {
        /// <summary>
        /// Six single-byte fields open the packed layout, so byLuziList starts at offset 6 and the
        /// whole struct comes to 1369 bytes.
        /// </summary>
        public Byte bGameStation;//游戏状态		
        public Byte byFreeTime;  // 空闲状态时间
        public Byte byBetTime;			//押注状态时间
        public Byte bySendTime;// 发牌状态时间
        public Byte byRemaindTime;  // 当前状态的剩余时间	
        public Byte byPayTime;				//支付筹码时间

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public Byte[] byLuziList;								//露吹记录表



        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Int64[] m_i64PlayerGrade;						//玩家等级分数

        public Int64 i64AreaBetLimite;				//每个区域下注金额限制

        //玩家需要知道的限制值
        public Int64 i64SumAllBet;                 // 玩家可以下注的上限,总注

        /// <summary>
        /// The elements are int, four bytes each, so this array spans 1200 bytes, from offset 80 to
        /// 1280.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 300)]
        public int[] i64UserBetCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Int64[] money;					//上局做庄的玩家金币，以及赢钱数
        public Byte byWinPrize;				    //猜大小投注很号码的结果 

        /// <summary>
        /// This five-entry Int64 array takes 40 bytes, starting at offset 1329 just after the
        /// single byWinPrize byte.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public Int64[] BetStyle;						//下注方式下注金币
    };



    #endregion
}
