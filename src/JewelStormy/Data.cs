/*
 * Defines event identifiers, gem kinds and board positions as enums, plus two structs with
 * identical packed 325-byte layouts. The enums mostly rely on implicit numbering, so inserting a
 * member renumbers every later one, which matters wherever their integer values are stored or
 * exchanged.
 */
using UnityEngine;  
using System;
using System.Runtime.InteropServices;



namespace JewelStormy
{ 
    /// <summary>
    /// Only GameConfig has an explicit value; the rest count up from 0 in declaration order, ending
    /// with GameOver at 16.
    /// </summary>
    public enum GameEventID
    {
        GameConfig = 0,     //配置游戏

        GameInit,           // 游戏初始化

        GameBegin,          //游戏开始
 
        ClearDrill,          //清除状态

        ClearConnectedJewel,    //消除宝石

        StartClear,          //可以消除宝石了，消除的时候通知状态表现动画

        FillGems,           // 填充宝石

        GameEnd,            //游戏结束

        GameFinish,            //结算

        AddLineNum,         //增加中奖线数

        AddLineMoney,         //增加线的钱数

        SetAutoResult,          //设置自动结果

        FindResult,                 //找结果

        SuperUpdatePond,     //超级用户更新奖池
        UpdateControlInfo,
        UpdateOnlineUser,     //更新在线玩家
        GameOver,
    };


    public enum JewelType
    {
        G_KIND_ERR = 0,

        [HNPropertiesDesc("钻头")]
        G_ZUAN_TOU = 1,

        [HNPropertiesDesc("白玉")]
        G_BAI_YU,
        [HNPropertiesDesc("碧玉")]
        G_BI_YU,
        [HNPropertiesDesc("墨玉")]
        G_MO_YU,
        [HNPropertiesDesc("玛瑙")]
        G_MA_NAO_YU,
        [HNPropertiesDesc("琥珀")]
        G_HU_PO_YU,
        [HNPropertiesDesc("祖母绿")]
        G_ZU_MU_LV,
        [HNPropertiesDesc("猫眼石")]
        G_MAO_YAN_SHI,
        [HNPropertiesDesc("紫水晶")]
        G_ZI_SHUI_JING,
        [HNPropertiesDesc("翡翠")]
        G_FEI_CUI,
        [HNPropertiesDesc("珍珠")]
        G_ZHEN_ZHU,
        [HNPropertiesDesc("红宝石")]
        G_HONG_BAO_SHI,
        [HNPropertiesDesc("绿宝石")]
        G_LV_BAO_SHI,
        [HNPropertiesDesc("黄宝石")]
        G_HUANG_BAO_SHI,
        [HNPropertiesDesc("蓝宝石")]
        G_LAN_BAO_SHI,
        [HNPropertiesDesc("钻石")]
        G_ZUAN_SHI,

        /// <summary>
        /// This count includes the error value. G_ZUAN_TOU is 1 and G_ZUAN_SHI is 16, so
        /// G_KIND_COUNT is 17, which fits as the length of an array indexed directly by kind value.
        /// </summary>
        G_KIND_COUNT,    // 种类数量
    };


    public enum DropPosition
    {
        Bottom1,
        Bottom2,
        Bottom3,
        Bottom4,
        Bottom5,
        Bottom6,

        /// <summary>
        /// Follows the six bottom slots, numbered 0 to 5, so fill_top is 6 and ReadyDestroy is 7.
        /// </summary>
        fill_top,       // 填充的宝石


        ReadyDestroy,   // 准备消除
    }


    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1), System.Serializable]
    public struct GameBegin_Data
    {
        public Byte byGameLevel;
         /// <summary>
         /// The 36 ints fill 144 bytes from offset 1, and the 42-int array then spans 145 to 313.
         /// That leaves iGameMoney at 313 and i64UserMoney at 317, for 325 bytes.
         /// </summary>
         [MarshalAs (UnmanagedType.ByValArray, SizeConst = 36)]
        public int[] iGemArraryData;
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 42)]
        public int[] iFillGemArrayData; // 不需要填充的宝石
	
        public int iGameMoney;
        public Int64 i64UserMoney;
    };

    /// <summary>
    /// 游戏结束消息结构
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1), System.Serializable]
    public struct GameFinish_Data
    {
        /// <summary>
        /// Field for field this is the same layout as GameBegin_Data, so both marshal to 325 bytes.
        /// </summary>
        public Byte byGameLevel;
         [MarshalAs (UnmanagedType.ByValArray, SizeConst = 36)]
        public int[] iGemArraryData;
         [MarshalAs(UnmanagedType.ByValArray, SizeConst = 42)]
        public int[] iFillGemArrayData; // 不需要填充的宝石


        public int iGameMoney;
        public Int64 i64UserMoney;
    };
}
