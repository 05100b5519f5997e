/*
 * Defines the Baccarat table's event ids, game phases, message ids and the packet structs
 * exchanged with the server. Every struct uses sequential layout with Pack = 1, so fields sit back
 * to back with no padding, and each ByValArray field is marshalled as a fixed-length inline array
 * of SizeConst elements. The four station structs start with the same twelve fields and road
 * array. The bet, send-card and show-win stations add per-area notes; the latter two add the six
 * cards, and show-win also carries the win areas.
 */
using System;
using System.Runtime.InteropServices;

namespace Baccarat
{
    /// <summary>
    /// Event ids raised by GameLogicTable; the views subscribe under these.
    /// </summary>
    public enum DataEventID
    {
        /// <summary>
        /// GameUI subscribes to every id here, and GameScene subscribes to NoticeXiaZhu and the
        /// send-card and show-win stations.
        /// </summary>
        GameStationBase = 0,
        GameStationBet,
        GameStationSendCard,
        GameStationShowWin,
        IsSuperUser,
        SuperUserSetData,
        ApplyZhuangResult,
        UserNoteData,
        NoNtStation,
        NoticeXiaZhu,
        SendCard,
        ShowWinAreas,
        GameResult,
    }

    //游戏状态
    public enum GameState : byte
    {
        /// <summary>
        /// Byte-sized; the values jump from 1 to 20, so the phases are not a contiguous range.
        /// </summary>
        GS_WAIT_SETGAME = 0,
        GS_WAIT_AGREE = 1,
        GS_NOTE_STATE = 20,     //下注状态
        GS_SEND_CARD = 21,      //发牌状态
        GS_SHOW_WIN = 22,       //开奖状态
        GS_WAIT_NEXT = 23,      //空闲状态
    }

    /// <summary>
    /// Game message ids (main id 180). 1, 2 and 200 are taken by the room socket.
    /// </summary>
    public enum GameMessageSet
    {
        /// <summary>
        /// Each reply id is one above its request: 60 and 61, 62 and 63, 70 and 71.
        /// </summary>
        C_S_ApplyZhuang = 60,           //申请上庄/下庄
        S_C_ApplyZhuangResult = 61,     //申请庄家结果
        C_S_UserNote = 62,              //玩家下注
        S_C_UserNoteResult = 63,        //下注结果
        S_C_GameBegin = 64,             //游戏开始（通知下注）
        S_C_NoNt = 65,                  //无庄
        S_C_SendCard = 66,              //发牌
        S_C_ShowWinAreas = 67,          //开奖区域
        S_C_GameResult = 68,            //结算
        S_C_IsSuperUser = 69,           //超级客户端
        C_S_SuperOperate = 70,          //超端设置
        S_C_SuperOperateResult = 71,    //超端设置结果
    }

    /// <summary>
    /// One road-map record; 255 in both points marks an empty record.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct LuziData
    {
        /// <summary>
        /// Two bytes per record. GameUI compares the points to pick the road mark and skips any
        /// record whose byXpoint is 255.
        /// </summary>
        public byte byZPoint;   //庄的点数
        public byte byXpoint;   //闲的点数
    }

    //空闲状态
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct GameStationBase
    {
        /// <summary>
        /// Marshals to 168 bytes: five ints (20), the limit (28), the banker seat, money, result
        /// and round count (52), own money and result (68), and 50 two-byte road records (168).
        /// </summary>
        public int iXiaZhuTime;             //下注时间
        public int iKaiPaiTime;             //开牌时间
        public int iFreeTime;               //空闲时间
        public int iShowWinTime;            //开奖时间
        public int iRemainTime;             //本状态剩余时间
        public long i64ShangZhuangLimit;    //上庄限制
        /// <summary>
        /// GameUI compares this with its own seat to set isSelf_Z; at -1 the idle station shows the
        /// Default phase instead of Free.
        /// </summary>
        public int iNtStation;              //庄家位置 -1无庄
        public long i64NtMoney;             //庄家金币
        public long i64NtWinMoney;          //庄家成绩
        public int iNtPlayCount;            //庄家局数
        public long i64MyMoney;             //自己的金币
        public long i64UserWin;             //自己的成绩
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public LuziData[] TLuziData;        //路子
    }

    //下注状态
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct GameStation_Bet
    {
        /// <summary>
        /// Has the same leading 168 bytes as GameStationBase, then three arrays of eight longs, for
        /// 360 bytes.
        /// </summary>
        public int iXiaZhuTime;
        public int iKaiPaiTime;
        public int iFreeTime;
        public int iShowWinTime;
        public int iRemainTime;
        public long i64ShangZhuangLimit;
        public int iNtStation;
        public long i64NtMoney;
        public long i64NtWinMoney;
        public int iNtPlayCount;
        public long i64MyMoney;
        public long i64UserWin;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public LuziData[] TLuziData;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public long[] i64AreaMaxZhu;        //区域最多投注
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public long[] i64AreaAllNote;       //区域总注
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public long[] i64UserAllNote;       //自己的下注
    }

    //发牌状态
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct GameStation_SendCard
    {
        /// <summary>
        /// Has the same 168-byte head, then two note arrays (128) and six card bytes, for 302 bytes
        /// in all; the show-win station adds eight win bytes for 310.
        /// </summary>
        public int iXiaZhuTime;
        public int iKaiPaiTime;
        public int iFreeTime;
        public int iShowWinTime;
        public int iRemainTime;
        public long i64ShangZhuangLimit;
        public int iNtStation;
        public long i64NtMoney;
        public long i64NtWinMoney;
        public int iNtPlayCount;
        public long i64MyMoney;
        public long i64UserWin;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public LuziData[] TLuziData;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public long[] i64AreaAllNote;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public long[] i64UserAllNote;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] byUserCard;           //0-2闲 3-5庄
    }

    //开奖状态
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct GameStation_ShowWin
    {
        public int iXiaZhuTime;
        public int iKaiPaiTime;
        public int iFreeTime;
        public int iShowWinTime;
        public int iRemainTime;
        public long i64ShangZhuangLimit;
        public int iNtStation;
        public long i64NtMoney;
        public long i64NtWinMoney;
        public int iNtPlayCount;
        public long i64MyMoney;
        public long i64UserWin;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public LuziData[] TLuziData;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public long[] i64AreaAllNote;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public long[] i64UserAllNote;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] byUserCard;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] byWinAreas;           //1为赢的区域
    }

    //超级客户端
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct S_C_IsSuperUser
    {
        public byte byDeskStation;
        /// <summary>
        /// GameUI shows the super user panel only when this is 1.
        /// </summary>
        public byte bIsSuper;
    }

    /// <summary>
    /// Sent by SuperSet and sent back as its result. byWinType: 0 none, 1 庄, 2 闲, 3 和.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct SuperUserSetData
    {
        /// <summary>
        /// The client fills byDeskStation and byWinType; GameUI treats the reply's bSuccess as
        /// success only when it is 1.
        /// </summary>
        public byte byDeskStation;
        public byte byWinType;
        public byte bSuccess;
    }

    //申请上庄/下庄
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct C_S_ApplyShangZhuang
    {
        public byte byDeskStation;
        public byte bShangZhuang;   //1上庄 0下庄
    }

    /// <summary>
    /// 27 bytes with Pack = 1. GameUI updates isSelf_Z from iNowNtStation on every reply, and shows
    /// a tip only when byDeskStation is its own seat and bSuccess is 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct S_C_ApplyZhuangResult
    {
        public byte byDeskStation;  //申请的玩家
        public byte bShangZhuang;
        public byte bSuccess;
        public int iNowNtStation;   //现在的庄家 -1无庄
        public long i64NtMoney;
        public long i64NtWin;
        public int iZhuangBaShu;
    }

    //玩家下注
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct C_S_UserNote
    {
        /// <summary>
        /// 13 bytes with Pack = 1 (1 + 4 + 8); default sequential packing would pad it to 16.
        /// </summary>
        public byte byDeskStation;
        public int iArea;
        public long i64Money;
    }

    //下注结果
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct C_S_UserNoteResult
    {
        /// <summary>
        /// Also arrives for other seats' bets; GameUI takes i64UserAllNote only when byDeskStation
        /// is its own seat.
        /// </summary>
        public byte byDeskStation;
        public int iArea;
        public long i64Money;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public long[] i64AreaAllNote;   //区域总注
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public long[] i64UserAllNote;   //下注玩家的下注
    }

    //无庄
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct S_C_NoNtStation
    {
        /// <summary>
        /// GameUI acts on this only when iNowNtStation is -1, and then clears its banker flag.
        /// </summary>
        public int iNowNtStation;
        public long i64NtMoney;
        public long i64NtWinMoney;
        public int iNtPlayCount;
    }

    //游戏开始
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct S_C_GameBegin
    {
        /// <summary>
        /// GameUI copies i64AreaMaxZhu into GameConfig as the per-area limit for the new round.
        /// </summary>
        public int iNowNtStation;
        public long i64NtMoney;
        public long i64NtWinMoney;
        public int iNtPlayCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public long[] i64AreaMaxZhu;
    }

    //发牌
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct S_C_SendCard
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] byUserCard;   //0-2闲 3-5庄, 0没有牌
    }

    /// <summary>
    /// Areas: 0 庄, 1 庄天王, 2 庄对子, 3 闲, 4 闲天王, 5 闲对子, 6 和, 7 同点和.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct S_C_ShowWinAreas
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] byWinAreas;
    }

    //结算
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct S_C_GameResult
    {
        /// <summary>
        /// Marshals to 192 bytes: area scores (64), three longs (24), a 4-byte float and the
        /// 100-byte road.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public long[] i64UserAreaScore;     //各区域得分
        public long i64UserScoreSum;        //总得分
        public long i64UserMoney;           //结算后的金币
        public long i64UserWin;             //成绩
        public float fUserPercent;          //胜率
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public LuziData[] TLuziData;
    }
}
