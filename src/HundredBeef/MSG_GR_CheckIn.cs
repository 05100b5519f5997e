/*
 * Deposit request body. As a class with sequential layout, its field order fixes the byte layout,
 * and iMyZhu is created at the 50 entries that SizeConst names.
 */
using System;
using System.Runtime.InteropServices;

namespace HundredBeef
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
	//游戏银行-存入游戏金币
    public class MSG_GR_CheckIn
    {
        public Int64 i64Count; // 存入金币
        public int UserID; // 玩家ID
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public sbyte[] iMyZhu = new sbyte[50];
    }
}
