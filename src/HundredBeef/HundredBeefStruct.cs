/*
 * Message layouts exchanged with the game server. Sequential layout with Pack = 1 lays fields out
 * in declaration order with no padding, so field order and types fix the byte layout and must not
 * change on one side only.
 */
using System;
using System.Runtime.InteropServices;

namespace HundredBeef
{
    //空闲等待（庄家信息）
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct DENG_DAI
    {
        //上庄列表
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 362)]
        public Int16[] dzhuangstation;
        public int iZhuangBaShu; //庄家把数
        public int iZhuang; //庄家位置
        public Int64 iNtWin; //庄家成绩
    }

    //超端用户
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct TagSuperUser
    {
        public byte byStation; //超端玩家位置
        public byte bIsSuper; //是否超端
    }

    //超端设置
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct TagSuperSet
    {
        public byte byStation; //超端玩家位置
        public byte bSuccesse; //是否设置成功
        /// <summary>
        /// ByValArray arrays are inlined at their SizeConst length: 4 ints here, one per betting
        /// area, and 362 Int16 in DENG_DAI.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public int[] iAreaContrl; //各区域控制 0不控制 1赢 -1输
    }

    //奖池
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct AwardInfo
    {
        /// <summary>
        /// An Int64 takes 8 bytes and an int takes 4, so AwardInfo marshals to 12 bytes.
        /// </summary>
        public int iUser_Id; //中奖玩家位置
        public Int64 iAwardMoney; //奖金
    }

    //游戏银行-打开
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct MSG_GR_OpenBank
    {
        public int UserID; // 玩家ID
    }

    //游戏银行-存取结果
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct MSG_GR_Check
    {
        public int dwUserID; // 玩家ID
        public Int64 moneyInRoom; // 房间金币
        public Int64 moneyInBank; // 银行金币
    }
}
