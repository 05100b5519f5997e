/*
 * Withdrawal request sent by GameLogicTable.CheckOut, packed sequentially with 1-byte alignment so
 * fields sit byte for byte on the wire.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace HundredBeef
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
	//游戏银行-提出游戏金币
    public class MSG_GR_CheckOut
    {
        public Int64 i64Count; // 玩家金币 
        public int UserID; // 玩家ID
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public sbyte[] iMyZhu = new sbyte[50]; // 押注 
    }
}
