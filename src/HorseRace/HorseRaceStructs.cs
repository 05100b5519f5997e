/*
 * Fixed binary layouts for HorseRace messages between client and server. Sequential layout with
 * Pack = 1 leaves no padding, so field order and sizes set the bytes exactly. Each ByValArray
 * field is a fixed-length inline array whose marshaled length is its SizeConst.
 */
using System;
using System.Runtime.InteropServices;

namespace HorseRace
{
    //准备阶段结束 66
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct S_C_GamePrepareStageQuit
    {
        public byte byGameStation;
    }

    //超端用户 65
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct S_C_SuperUserState
    {
        public byte bEnable;
    }

    //下庄结果 60，与上庄结果同样的庄家信息
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct S_C_ApplyLiveNtResultMsg
    {
        public byte bSuccess;
        public byte byDeskStation;
        /// <summary>
        /// 180 bytes are stored inline, so the whole struct is 1+1+180+1+1+8 = 192 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 180)]
        public byte[] byWaitNtList;
        public byte byNtStation;
        public byte byNtcount;
        public long i64NtScore;
    }

    //等待上庄 67：没有庄家，本局不开始
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct S_C_WaiteNtMsg
    {
        public byte byGameStation;
    }

    //清除下注结果 87
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CMD_S_BETCLEAR
    {
        public byte byDeskStation;
        //退还的下注
        public long i64ReturnMoney;
        /// <summary>
        /// 15 longs are stored inline as 120 bytes, so the struct totals 1+8+120 = 129 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public long[] i64AreaBetAllSum;
    }

    //重复下注结果 85
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CMD_S_BETAGAIN
    {
        public byte byDeskStation;
        public byte bSuccess;
        //本次下注总额
        public long i64BetMoney;
        /// <summary>
        /// With two 15-long arrays, the struct totals 1+1+8+120+120 = 250 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public long[] i64UserBetCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public long[] i64AreaBetAllSum;
    }

    //用户下注 61
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct C_S_UserBet
    {
        public byte byDeskStation;
        public byte byBetArea;
        public byte byChouMaType;
        /// <summary>
        /// The struct is 11 bytes: three single bytes, then an 8-byte long with no padding.
        /// </summary>
        public long i64BetNum;
    }

    //申请上庄 57、申请下庄 59、重复下注 84、清除下注 86
    [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct C_S_UserRequest
    {
        /// <summary>
        /// One shared one-byte body serves all four requests listed above.
        /// </summary>
        public byte byDeskStation;
    }
}
