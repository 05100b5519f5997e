/*
 * Defines the horse-race game's protocol message IDs, game-state codes and client event IDs, along
 * with structs laid out for binary marshalling of its messages. Every message struct uses
 * sequential layout with Pack = 1, so fields sit back to back with no padding. Fixed-length arrays
 * are inlined through ByValArray with SizeConst, so each struct has one fixed byte size. The
 * 180-entry waiting lists have the same length as GameConst.PlayerCount.
 */
using System;
using System.Runtime.InteropServices;

namespace HorseRace
{
    public struct GameConst
    {
        /// <summary>
        /// The ByValArray attributes below repeat 180 as a literal rather than referencing this
        /// constant, so changing it alone does not resize any marshalled array.
        /// </summary>
        public const int PlayerCount = 180;
    }

    public struct ProtocolID
    {
        /// <summary>
        /// IDs 53 to 69 are contiguous. The later block 84 to 87 comes in pairs, each request
        /// constant followed by the constant for its result, as the trailing comments describe.
        /// </summary>
        public const int ASS_GAME_FREE = 53;	//游戏开始 
        public const int ASS_BEGIN_BET = 54;    //开始下注
        public const int ASS_GAME_SEND = 55;	//开始发牌
        public const int ASS_UPDATE_BET = 56;   //更新下注
        public const int ASS_APPLY_NT = 57;		//叫庄  请求庄家
        public const int ASS_APPLY_RESULT = 58;	//叫庄结果
        public const int ASS_APPLY_LEAVE = 59;	//下庄  请求离开庄位
        public const int ASS_LEAVE_RESULT = 60; //下庄结果
        public const int ASS_USER_BET = 61;		//用户下注
        public const int ASS_BET_RESULT = 62;	//下注结果
        public const int ASS_GAME_OPEN = 63;	//开奖
        public const int ASS_SUPER_RESULT = 64;	//超端返回
        public const int ASS_SUPER_USER = 65;	//超级用户
        public const int ASS_PREPARE_END = 66;	//预结束
        public const int ASS_WAITE_NT = 67;		//等待上庄
        public const int ASS_SHOW_ROBOTBET = 68;//显示机器人下注
        public const int ASS_SHOW_RESULT = 69;	//显示结算结果

        public const int C_S_BET_ANGIN = 84;        //申请重复下注
        public const int S_C_BET_ANGIN = 85;		//申请重复下注结果
        public const int C_S_BET_CLEAR = 86;		//清除下注数据
        public const int S_C_BET_CLEAR = 87;		//清除下注数据
    }

    /// <summary>
    /// Backed by byte, so a received byte state field such as bGameStation can be cast to it
    /// directly. A byte outside 0, 1 and 20 to 23 still casts but matches no name.
    /// </summary>
    public enum GameState : byte
    {
        GS_WAIT_SETGAME = 0,
        GS_WAIT_ARGEE = 1,
        GS_FREE_STATUS = 20,
        GS_BET_STATUS = 21,
        GS_SEND_STATUS = 22, //发牌状态
        GS_WAIT_NEXT = 23,
    };

    /// <summary>
    /// GameBeginBet is 0 and Game_BeginBet, further down, is 9, so the two similar names are
    /// distinct events.
    /// </summary>
    public enum GameEventID
    {
        GameBeginBet = 0,
        //游戏下一个状态
        Game_Next,
        //游戏 - 空闲状态
        Game_Free,
        //游戏 - 下注状态
        Game_Betting,
        //游戏 - 开奖状态
        Game_Opening,
        Game_PrepareEnd,
        Game_SuperUserState,
        //游戏下注总值筹码变更
        Game_HistoryBet,
        Game_BeginFree,
        Game_BeginBet,
        Game_BeginSendCard,
        Game_ApplyNtResult,
        Game_ApplyLiveNtResult,
        Game_UserBetResult,
        Game_BeginAward,
        Game_ShowResult,
        Game_WaitNT,
        Game_ClearBet,
        Game_BetAgain
    }



    /// <summary>
    /// Packed size is 3 + 180 + 3 + 8 = 194 bytes, with i64NtScore as the last 8.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct S_C_ApplyNtResultMsg
    {
        public byte bNtFlag;
        public byte bApplay;
        public byte byDeskStation;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 180)]
        public byte[] byWaitNtList;
        public byte byNtStation;
        public byte byNtcount;
        public byte bGameStation;
        public long i64NtScore;
    }

    /// <summary>
    /// Packed size is 1 + 10 + 40 + 16 + 16 + 16 = 99 bytes, because each int is 4 bytes and each
    /// long is 8.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct S_C_BeginAward
    {
        public byte bDeskStation;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] byLuziList;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] ResultCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public long[] i64PlayerGrade;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public long[] i64PlayCoin;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public long[] i64ReturnMoney;
    }


    /// <summary>
    /// Packed size is 3 + 180 + 32 + 8 = 223 bytes.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct S_C_BeginBetMsg
    {
        public byte byNtStation;
        public byte byNtCount;
        public byte byGameStation;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 180)]
        public byte[] byNtWaitList;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] byCardStyle;
        public long i64NtScore;
    }

    /// <summary>
    /// Int64 and long are the same type, so the size is 6 + 180 + 8 = 194 bytes, the same as
    /// S_C_ApplyNtResultMsg but with a different field order.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct S_C_BeginFreeMsg
    {
        public byte bFlag;
        public byte byGameStation;
        public byte byFreeTime;
        public byte byNtStation;
        public byte byPlayStation;
        public byte byNtcount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 180)]
        public byte[] byWaitNtList;
        public Int64 i64NtScore;
    }

    /// <summary>
    /// Two arrays of six ints follow two bytes, for a size of 2 + 24 + 24 = 50 bytes.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct S_C_BeginSendCardMsg
    {
        public byte byGameStation;
        public byte byWinPrize;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public int[] speeds;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public int[] ranks;
    }

    /// <summary>
    /// Each of the two 15-entry long arrays takes 120 bytes, so the size is 248 bytes with the
    /// final total.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct S_C_TUpdateHistoryBet
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public long[] i64AreaBetAllSum;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public long[] i64UserBetSum;//此回合下注

        public long i64SumAllBet;
    }

    /// <summary>
    /// Size is 6 + 8 + 120 + 120 = 254 bytes.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct S_C_UserBetResultMsg
    {
        public byte bDynamicBet;
        public byte byBetDenied;
        public byte byDeskStation;
        public byte byBetArea;
        public byte byChouMaType;
        public byte byBetNumFlag;
        public Int64 i64SumAllBet;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public long[] i64UserBetCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public long[] i64AreaBetAllSum;
    }

    //游戏任务数据结构体
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GameTaskStruct
    {
        /// <summary>
        /// Five single bytes, so the packed struct is 5 bytes. Unlike the structs around it, it is
        /// not marked Serializable.
        /// </summary>
        public byte byBackCardType;
        public byte byTaskType;
        public byte bySpecifyShape;
        public byte bySpecifyCard;
        public byte byBackCardMutiple;
    }

    //游戏状态结构
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GameStation_Base
    {
        //游戏状态
        public byte bGameStation;
        //空闲时间
        public byte byFreeTime;
        //下注时间
        public byte byBetTime;
        //发牌时间
        public byte bySendTime;
        //剩余时间
        public byte byRemaindTime;
        //庄家位置
        public byte byNtStation;
        public byte byMaxNtPeople;
        //路子列表
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] byLuziList;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] ResultCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public int[] Peilv;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 180)]
        public byte[] byWaitNtList;

        /// <summary>
        /// The full packed size is 7 + 10 + 40 + 60 + 180 + 4 + 4 + 8 + 8 + 8 = 329 bytes. Peilv
        /// has 15 entries, the same length as the per-area bet arrays in the other structs.
        /// </summary>
        public int iNtPlayCount;
        public int iApplyNtLimite;
        public Int64 i64NtGrade;
        public Int64 i64PlayerGrade;
        public long i64AreaBetLimite;
    }
}
