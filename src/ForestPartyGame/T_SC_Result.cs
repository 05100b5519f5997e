using Common;
using System;
using UnityEngine;
using GameAdapter;

namespace ForestPartyGame
{
    using System;
    using System.Runtime.InteropServices;

    #region StructUtil

    /// <summary>
    /// Byte layout is sequential with no padding, so field order and every array size must match
    /// the sender exactly or later fields read shifted.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct T_SC_Result
    {



        /// <summary>
        /// 庄是否和闲一样 闲家是否蹦庄
        /// </summary>
        public byte byBankerEquAndFreeHome;
        /// <summary>
        ///1:玩家下注时间 
        /// </summary>
        public int byplaytime;
        /// <summary>
        /// 结算类型，0正常结算,1终止结算，2强退结算，3系统强退
        /// </summary>
        public byte bySetpType;

        /// <summary>
        /// 彩蛋的玩家数
        /// </summary>
        public byte byResultNum;
        /// <summary>
        /// 中奖动物个数
        /// </summary>
        public byte bySelectNum;
        /// <summary>
        /// 中奖倍率
        /// </summary>
        public byte byMultiple;
        /// <summary>
        /// 第一次开始动物
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] byfirstAnimal;
        /// <summary>
        /// 每个下标0位置为终止动物编号  1位置为上下花灯编号 2位置下花灯编号 3位置上花灯编号
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] byStopRunAinamalNum;

        /// <summary>
        /// 转轮猜拳胜利手指
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] byFinger;

        // 区域是否中奖
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
        public byte[] bywinArea;
        /// <summary>
        /// Gives how many entries of bywinArea are in use; the array always takes 11 bytes on the
        /// wire.
        /// </summary>
        public Byte ByWinAreaNum;

        /// <summary>
        /// Gives how many tHistory entries are filled, at most 10; the remaining slots are still
        /// present in the packet.
        /// </summary>
        public byte byHistoryLen;
        //每个元素 由一个颜色 和 一个动物位置表示;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public THistory[] tHistory;				//上次开奖结果  10个元素，表示历史 最多存放10个动物
        /*游戏开始给客户端看的结果*/
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
        public byte[] byResultAnimal;
        /// <summary>
        /// Paired by index with byResultAnimal, both fixed at 11 entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
        /// <summary>
        /// 结果面色
        /// </summary>
        public byte[] byResultColor;
    }
    #endregion
}
