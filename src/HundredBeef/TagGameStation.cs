/*
 * Declares packed, sequential-layout structs whose scalar fields and fixed-length inline arrays
 * map byte for byte onto binary messages, so the Marshal class can copy them to and from unmanaged
 * buffers. TagGameStation_OpenCard and TagGameStation_ShowResult share the same fields through
 * byCardCount, a 1295-byte prefix, and differ only in their tail fields. Pack = 1 removes all
 * padding, so field order, field types and every SizeConst fix the offsets, and changing any of
 * them shifts every field after it.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
namespace  HundredBeef
{
    /// <summary>
    /// 游戏状塔携带数据结构
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1),System.Serializable]
    public struct TagGameStation_OpenCard
    { 
        //游戏状态
        public byte byGameStaion;
        // 庄家最大可下注倍数
        public byte bMaxBase;
        // 扑克牌型所能承受的压倍 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
        public byte[] bCardShapeBase;
        /// <summary>
        /// With Pack = 1 the eight int fields start unaligned at byte 13 (1 + 1 + 11) and end at
        /// byte 45, where i64NtWin begins.
        /// </summary>
        public int iXiaZhuTime; // 下注剩余时间
        public int iKaiPaiTime; // 开牌剩余时间
        public int iFreeTime; // 空闲时间
        public int iRemaindTime; // 当前状态剩余时间
        public int iNowNtStation; // 当前庄家位置
        public int iGameBeen;  // 游戏局数
        public int iZhuangBaShu; // 做庄局数
        public int iGameCount;  // 游戏盘数

        public Int64 i64NtWin;  // 庄家收分
        //开出的路子数据
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 288)]
        public sbyte[] iResultInfo;
        /// <summary>
        /// Each Int16 takes two bytes, so this array fills 724 bytes, from offset 341 to 1065.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 362)]
        public Int16[] idzhuangstation;		// 三维立体墙中庄家的位置


 
        public Int64 i64ShangZhuangLimit;   //  申请上庄的金额限制
        public Int64 i64MaxNote;      //  允许单局下注上限

        /// <summary>
        /// A default-constructed struct leaves every array field null, so each one must be
        /// allocated with exactly its SizeConst length before the struct is marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int64[] i64RectNoteMax;  //  不同区域的下注上限

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Int64[] i64ChoumaValue;  //  当前游戏为用户提供的筹码值
        public Int64 iZhongZhu; // 总注
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int64[] iQuYuZhu;      //  记录4个区域中的下注总和

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int64[] iQuYuZhuTrue; //记录各区域 总注金额
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int64[] iMyZhu;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
        public byte[] byCard;					//庄或闲家牌
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] byCardCount;			//庄或闲牌的数目
        /// <summary>
        /// This is the only field that differs from TagGameStation_ShowResult. Its four ints add 16
        /// bytes after the shared 1295-byte prefix, so this struct marshals to 1311 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public int[] iComputePoint;		//庄或闲的牌点数
    };


    /// <summary>
    /// 发牌结果数据结构
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1),System.Serializable]
    public struct TagGameStation_ShowResult
    {
        /// <summary>
        /// From here through byCardCount the fields match TagGameStation_OpenCard in order, type
        /// and length, so both structs put every one of these fields at the same offset.
        /// </summary>
        public byte byGameStaion;
        // 庄家最大可下注倍数
        public byte bMaxBase;
        // 扑克牌型所能承受的压倍 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
        public byte[] bCardShapeBase;
        public int iXiaZhuTime; // 下注剩余时间
        public int iKaiPaiTime; // 开牌剩余时间
        public int iFreeTime; // 空闲时间
        public int iRemaindTime; // 当前状态剩余时间
        public int iNowNtStation; // 当前庄家位置
        public int iGameBeen;  // 游戏局数
        public int iZhuangBaShu; // 做庄局数
        public int iGameCount;  // 游戏盘数
        public Int64 i64NtWin;  // 庄家收分

        //开出的路子数据
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 288)]
        public sbyte[] iResultInfo;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 362)]
		public Int16[] idzhuangstation;		// 三维立体墙中庄家的位置
        
         
        public Int64 i64ShangZhuangLimit;   //  申请上庄的金额限制
        public Int64 i64MaxNote;      //  允许单局下注上限


        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int64[] i64RectNoteMax;  //  不同区域的下注上限

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Int64[] i64ChoumaValue;  //  当前游戏为用户提供的筹码值
        public Int64 iZhongZhu; // 总注
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int64[] iQuYuZhu;      //  记录4个区域中的下注总和
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int64[] iQuYuZhuTrue; //记录各区域 总注金额
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int64[] iMyZhu;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
        public byte[] byCard;					//庄或闲家牌
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public byte[] byCardCount;			//庄或闲牌的数目
        //玩家输赢变量
		public Int64 iZhuangFen;    //庄分   //庄家输赢金币
		/// <summary>
		/// Together with iZhuangFen above and iUserFen below, these Int64 fields add 24 bytes to
		/// the shared prefix, for 1319 bytes in all, against 1311 for TagGameStation_OpenCard.
		/// </summary>
		public Int64 iXianFen;      //闲分   //闲家数赢金币
        public Int64 iUserFen;    //玩家输赢金币
    };


    /// <summary>
    /// 用户下注数据
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1),System.Serializable]
    public struct TagXiaZhu
    {
        /// <summary>
        /// Three single-byte fields come first, so the ints below start at offset 3, and the whole
        /// struct packs to 135 bytes.
        /// </summary>
        public byte bReachMax; // 是否下注达到上限
        public byte bIsAi;			//是否是机器人下注
        public byte byStation;	//	当前下注选手位置
        public int iBetArea;		// 	下注区域    		
        public int iChouMaType;		//筹码种类
        public int iMoney;		//	下注的金额
        public Int64 iMaxZhu;  // 当次下注上限
        public Int64 iZhongZhu;

        /// <summary>
        /// This array holds five entries, while iQuYuZhu and iQuYuZhuTrue below hold four each;
        /// each array's marshalled length follows its own SizeConst.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public Int64[] iUserXiaZhu;		// 玩家当次的下注数组
        //本局游戏已下注数额
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int64[] iQuYuZhu;		//记录4个区域中的下注总和
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int64[] iQuYuZhuTrue;			//记录各区域 总注金额
    };


    /// <summary>
    /// Packs to 644 bytes: two 288-byte arrays around a 4-byte array, then four Int64 totals and a
    /// four-entry Int64 array.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1),System.Serializable]
    public struct tagResult
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 288)]
        public byte[] byNoteInfo;  // 本次开牌各区域的结果
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] byUserDeskStation;

        /// <summary>
        /// Matches iResultInfo in the game-station structs in element type and length. byNoteInfo
        /// above has the same length but holds unsigned bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 288)]
        public sbyte[] iResultInfo;

        public Int64 iZhuangFen;
        public Int64 iXianFen;
        public Int64 iUserFen;
        public Int64 iNtWin;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int64[] iGradeInfo;
    }
}
