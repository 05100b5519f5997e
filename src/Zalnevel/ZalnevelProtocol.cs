/*
 * Declares the game's message ids and the structs sent to and received from the server under them.
 * Each struct is laid out sequentially with Pack = 1, so its fields sit back to back with no
 * padding and marshal to fixed sizes: C_S_UserBetMsg is 9 bytes (1 + 8), S_C_UserBetResultMsg 26
 * (1 + 1 + 3 × 8), S_C_BeginSpinMsg 2 and C_S_ConfirmBetMsg 400 (50 × 8). Reordering or retyping a
 * field changes those bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Zalnevel
{
    /// <summary>
    /// 游戏消息号（MDM_GM_GAME_NOTIFY 180 下的 AssID），与服务端一致
    /// </summary>
    public struct ProtocolID
    {
        public const int ASS_GAME_FREE = 53;        //开始空闲 S_C_BeginFreeMsg
        public const int ASS_BEGIN_BET = 54;        //开始下注（无数据）
        public const int ASS_GAME_SEND = 55;        //开始转动 S_C_BeginSpinMsg
        public const int ASS_USER_BET = 61;         //用户下注/撤销 C_S_UserBetMsg
        public const int ASS_BET_RESULT = 62;       //下注结果 S_C_UserBetResultMsg
        public const int ASS_GAME_OPEN = 63;        //开奖 S_C_BeginAward
        public const int ASS_SUPER_RESULT = 64;     //超端返回 S_C_SuperResultMsg
        public const int ASS_SUPER_USER = 65;       //超级用户 S_C_SuperUserMsg
        public const int ASS_SUPER_SET = 70;        //超端设置下一局号码 C_S_SuperSetMsg
        public const int ASS_USER_CONFIRM = 71;     //确认下注（请求结束下注） C_S_ConfirmBetMsg
    }

    /// <summary>
    /// 座位数和区域数，数组长度都以此为准
    /// </summary>
    public struct GameConst
    {
        public const int PlayerCount = 6;
        /// <summary>
        /// Must match the SizeConst of 50 on C_S_ConfirmBetMsg.i64AreaBet, which is written as a
        /// literal rather than as this constant.
        /// </summary>
        public const int AreaCount = 50;
        public const int HistoryCount = 10;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct C_S_UserBetMsg
    {
        public Byte byArea;             //下注区域 CellType
        public Int64 i64Money;          //下注金额，负数为撤销
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct S_C_UserBetResultMsg
    {
        /// <summary>
        /// A logical seat; the UI elsewhere addresses seats by ViewSeat.
        /// </summary>
        public Byte byDeskStation;      //下注玩家的逻辑座位
        public Byte byArea;             //下注区域
        public Int64 i64Money;          //下注金额，负数为撤销
        public Int64 i64UserTotalBet;   //玩家本局总下注
        public Int64 i64UserMoney;      //玩家剩余金币
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct S_C_BeginSpinMsg
    {
        public Byte byWinPrize;         //开奖号码 CellType
        public Byte bySendTime;         //转动时间
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct C_S_ConfirmBetMsg
    {
        /// <summary>
        /// The array should be allocated with 50 elements so it fills the fixed-size block this
        /// attribute declares.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public Int64[] i64AreaBet;      //每个区域本局的下注合计
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct S_C_SuperUserMsg
    {
        public Byte bIsSuper;           //1 超级用户
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct C_S_SuperSetMsg
    {
        public Byte byArea;             //下一局的号码 CellType
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct S_C_SuperResultMsg
    {
        public Byte bSuccess;           //1 设置成功
        public Byte byArea;             //设置的号码
    }
}
