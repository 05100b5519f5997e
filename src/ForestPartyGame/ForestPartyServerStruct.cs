/*
 * Declares the packed layouts the forest party game exchanges with its server, plus its state,
 * color and platform constant enums. Each struct uses Pack = 1, so fields follow one another with
 * no padding. Every ByValArray must hold exactly its SizeConst elements when marshalled to
 * unmanaged memory.
 */
namespace ForestPartyGame
{
    using System;
    using System.Runtime.InteropServices;

    #region commontyStruct

    /// <summary>
    /// With Pack = 1, the seven leading bytes put byRestTime, a 4-byte int, at offset 7. The fields
    /// other than tHistory add up to 154 bytes. The ten THistory entries come after iNoteValue and
    /// before the last two bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct T_SC_GameStationBase
    {
        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte byVersion;

        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte byVersion2;

        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte byBeginTime;

        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte byBetTime;

        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte byWaitTime;

        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte byPlayTime;

        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte byResultTime;

        /// int
        public int byRestTime;

        /// BYTE[24]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public byte[] byColor;

        /// BYTE[24]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public byte[] byAnimal;

        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte HistoryLength;

        /// int
        public int iAreaNoteLimit;

        /// int
        public int iRateMoney;

        /// int
        public int iRateBet;

        /// int[15]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public int[] iMultiplying;

        /// int[5]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public int[] iNoteValue;

        /// THistory[10]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public THistory[] tHistory;

        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte byRunRound;

        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte byRunRestTime;
    } ;


    /// <summary>
    /// Byte-backed, with values 0 to 3.
    /// </summary>
    [Flags]
    public enum ColorType : byte
    {
        none = 0x0,
        red = 0x1,
        yellow = 0x2,
        green = 0x3
    }

    /// <summary>
    /// 136 bytes: fifteen longs (120), then one long (8) and two ints (8).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    internal struct S_C_GetAllInforResult
    {

        /// __int64[15]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public long[] i64Money;

        /// __int64->Int64
        public long i64Jackpots;

        /// int
        public int iAttenuation;

        /// int
        public int iError;
    }

    /// <summary>
    /// Five bytes: one byte, then an int at offset 1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    internal struct S_C_JackpotsResult
    {

        /// BYTE->unsigned char
        [MarshalAs(UnmanagedType.U1)]
        public byte bSuccess;

        /// int
        public int iError;
    }

    #endregion
    #region GameState  游戏状态枚举
    /// <summary>
    /// Byte-backed. The values jump from 0 to 20, so casting any number from 1 to 19 yields no
    /// named state.
    /// </summary>
    public enum SeverGameState : byte
    {
        GS_WAIT_SETGAME = 0,                // 等待东家强求设置状态
        GS_BET = 20,                        // 下注状态20
        GS_COLLECTION_BET = 21,             // 最后下注统计
        GS_PLAY_GAME = 22,                  // 开牌游戏状态
        GS_WAIT_NEXT = 23,
    };
    #endregion
    #region  平台消息
    /// <summary>
    /// Holds two groups in one int enum: the MDM_ values 150 and 180, and the ASS_ values 1 to 3.
    /// </summary>
    public enum PlatformConstant : int
    {
        MDM_GM_GAME_FRAME = 150,
        MDM_GM_GAME_NOTIFY = 180,
        ASS_GM_GAME_INFO = 1,
        ASS_GM_GAME_STATION = 2,
        ASS_GM_FORCE_QUIT = 3,
    }
    #endregion
}
