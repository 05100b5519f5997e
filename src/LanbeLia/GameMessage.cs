/*
 * Message structs for the card table. Each one marked with StructLayout uses sequential order and
 * Pack = 1, so fields lie back to back with no padding and a struct's size is the plain sum of its
 * fields; reordering or retyping a field shifts every later byte. Array fields carry ByValArray
 * with a SizeConst, so each always takes that fixed number of bytes. The last two structs have no
 * layout attributes and hold plain values.
 */
using System;
using System.Runtime.InteropServices;

namespace LanbeLia
{
    /// <summary>
    /// 游戏开始
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GameBeginStruct
    {
        /// <summary>
        /// A single byte, so the struct marshals to exactly one byte.
        /// </summary>
        public byte bReserve;
    }

    /// <summary>
    /// 叫地主、抢地主（iValue 0 不叫 1 叫 2 不抢 3 抢）
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RobNTStruct
    {
        public byte byDeskStation;
        public byte byRobCount;
        /// <summary>
        /// Sits at offset 2 after the two single bytes, giving 6 bytes in all.
        /// </summary>
        public Int32 iValue;
    }

    //游戏任务数据结构体
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GameTaskStruct
    {
        public byte byBackCardType;
        public byte byTaskType;
        public byte bySpecifyShape;
        public byte bySpecifyCard;
        /// <summary>
        /// Five one-byte fields, so this struct adds 5 bytes wherever it is embedded.
        /// </summary>
        public byte byBackCardMutiple;
    }

    /// <summary>
    /// 底牌(扩展)
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BackCardExStruct
    {
        public byte iGiveBackPeople;    //底牌给谁（地主）
        public byte iBackCardCount;
        /// <summary>
        /// Always marshals MAX_CARD_SHAPE + 4 bytes, so gameTask begins at a fixed offset of 2 plus
        /// that count.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.MAX_CARD_SHAPE + 4)]
        public byte[] iBackCard;
        public GameTaskStruct gameTask;
    }

    /// <summary>
    /// 加倍
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AddDoubleStruct
    {
        public byte bDeskStation;
        public Int32 iValue;
    }

    /// <summary>
    /// 明牌（iValue 为明牌倍数）
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ShowCardStruct
    {
        public byte bDeskStation;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PAI_COUNT)]
        public byte[] iCardList;
        /// <summary>
        /// Follows the full fixed array, so it sits at offset 1 + PAI_COUNT however many cards are
        /// real.
        /// </summary>
        public byte iCardCount;
        public Int32 iValue;
    }

    /// <summary>
    /// 明牌开始
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct UserMingStruct
    {
        public byte bStart;
        public byte bMing;
        public byte bDeskStaion;
    }

    /// <summary>
    /// 开始出牌
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BeginPlayStruct
    {
        public byte iOutDeskStation;
    }

    /// <summary>
    /// 出牌（iCardCount 为 0 是不出）
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OutCardStruct
    {
        /// <summary>
        /// Four bytes here, unlike the one-byte counts of the other card structs, so the list
        /// starts at offset 4.
        /// </summary>
        public Int32 iCardCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PAI_COUNT)]
        public byte[] iCardList;
    }

    /// <summary>
    /// 出牌结果、下一个出牌者
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OutCardMsg
    {
        /// <summary>
        /// The Int32 comes first, so iCardCount is at offset 4, bDeskStation at 5 and the card list
        /// at 6.
        /// </summary>
        public Int32 iNextDeskStation;
        public byte iCardCount;
        public byte bDeskStation;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameConst.PAI_COUNT)]
        public byte[] iCardList;
    }

    /// <summary>
    /// 新一轮
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct NewTurnStruct
    {
        public byte bDeskStation;
    }

    /// <summary>
    /// 奖分（炸弹）
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AwardPointStruct
    {
        public byte bDeskStation;
    }

    /// <summary>
    /// 托管
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct AutoStruct
    {
        public byte bDeskStation;
        public byte bAuto;
    }

    /// <summary>
    /// 超级用户
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SuperUserMsg
    {
        public byte bIsSuper;
    }

    /// <summary>
    /// vip房结算（每座位一条）
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CalculateBoard
    {
        /// <summary>
        /// Field sizes 1 + 4 + 4 + 4 + 8 + 8 give 29 bytes per seat entry.
        /// </summary>
        public byte bWinner;
        public Int32 iWinCount;
        public Int32 iBombCount;
        public Int32 iMaxContinueCount;
        public Int64 iMaxWinMoney;
        public Int64 i64WinMoney;
    }

    /// <summary>
    /// 出牌倒计时
    /// </summary>
    public struct TimeDownStruct
    {
        /// <summary>
        /// No layout attributes here or on chatStruct, so nothing fixes their byte layout.
        /// </summary>
        public int seat;
        public int time;
    }

    /// <summary>
    /// 快捷语
    /// </summary>
    public struct chatStruct
    {
        public int chatIndex;
        public int seat;
    }
}
