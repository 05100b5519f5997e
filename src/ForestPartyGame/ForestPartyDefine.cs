/*
 * Defines the game's enums for animals, draw steps and message ids, and the fixed-layout structs
 * exchanged with the server.
 */
namespace ForestPartyGame
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// 动物：1-4 普通动物，5-8 金色动物（与普通动物同一模型）
    /// </summary>
    public enum Animal : byte
    {
        /// <summary>
        /// Gold animals are the normal values plus 4.
        /// </summary>
        none = 0,
        rabbit = 1,
        monkey = 2,
        panda = 3,
        lion = 4,
        GoldRabbit = 5,
        GoldMonkey = 6,
        GoldPanda = 7,
        GoldenLion = 8,
    }

    /// <summary>
    /// 开奖环节（T_SC_Result.bySetpType, THistory.byChildStep）
    /// </summary>
    public enum GameType : byte
    {
        GS_CHILD_NORMAL = 1,        //单动物单色
        GS_CHILD_BIG_THREE = 2,     //大三元：一个动物三种颜色
        GS_CHILD_BIG_FOUR = 3,      //大四喜：一种颜色四个动物
        GS_CHILD_LINGHTNING = 4,    //闪电：倍率翻倍
        GS_CHILD_SEND_LAMP = 5,     //送灯：转多次
        GS_CHILD_HANDSEL = 6,       //彩金
    }

    /// <summary>
    /// 游戏消息（MDM_GM_GAME_NOTIFY 下的辅助ID），数值见 ProtocolDefine
    /// </summary>
    public enum MsgID : uint
    {
        /// <summary>
        /// Each member takes its value from the matching ProtocolDefine constant.
        /// </summary>
        S_C_GAME_FINISH_RESULT = ProtocolDefine.ASS_BEGIN,
        S_C_BET_MONEY_RESULT = ProtocolDefine.ASS_XIAZHU_RESULT,
        S_C_GAMR_RESULT = ProtocolDefine.ASS_PLAY_GAME,
        S_C_DROP_BET_MONEY_MSG = ProtocolDefine.ASS_NEWTURN_START,
        S_C_EXCHANGE_RESULT = ProtocolDefine.ASS_EXCHANGE_RESULT,
        S_C_IS_SUPERCLIENT = ProtocolDefine.ASS_S_C_ISSUPER,
        S_C_SUPER_SET = ProtocolDefine.T_S_C_SUPERCONTROL_RES,
        C_S_Rate = ProtocolDefine.S_C_CHANGE_MULTIPLY,
        /// <summary>
        /// These two members cast their constants to uint explicitly; the others convert without a
        /// cast.
        /// </summary>
        S_C_SET_JACKPOTS_RESULT = (uint)ProtocolDefine.S_C_SET_JACKPOTS_RESULT,
        S_C_GET_USER_BET_MONEY_RESULT = (uint)ProtocolDefine.S_C_GET_USER_BET_MONEY_RESULT,
        S_C_GET_INFO_RESULT = ProtocolDefine.C_S_GET_ALL_INFOR_RESULT,
    }

    /// <summary>
    /// 下注状态（GS_BET, GS_COLLECTION_BET）场景数据
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct T_SC_GameBetStation
    {
        /// <summary>
        /// This struct and the ones after it use sequential layout with Pack = 1, so fields sit
        /// back to back with no padding and marshalled sizes match the byte stream field by field.
        /// </summary>
        public T_SC_GameStationBase baseinfo;
    }

    /// <summary>
    /// 开奖状态（GS_PLAY_GAME）场景数据：本局结果和自己的下注
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct T_SC_GamePlayStation
    {
        /// <summary>
        /// The shared base block comes first, then the result and the player's own note values.
        /// </summary>
        public T_SC_GameStationBase baseinfo;
        public T_SC_Result result;
        /// <summary>
        /// ByValArray embeds a fixed 16 ints, 64 bytes, inline in the struct's bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public int[] iOwnNotes;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct T_S_C_IsSuper
    {
        public byte bFlag;          //1 超端
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct S_C_SuperControlRes
    {
        public byte bSuccess;
        public byte byError;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct S_C_SuperGetAllUserMoneyResult
    {
        /// <summary>
        /// Fixed at 15 entries of 8 bytes each, so this struct is 120 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public long[] i64Money;     //各区域下注
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct S_C_The_Multiply
    {
        /// <summary>
        /// Fixed at 15 ints, 60 bytes in all.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public int[] iMultiply;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct C_S_Jackpots
    {
        /// <summary>
        /// With Pack = 1 this struct is 12 bytes: 8 for the long and 4 for the int.
        /// </summary>
        public long i64Jackpots;    //奖池库存
        public int iAttenuation;    //衰减值
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct C_S_SuperGetAllUserMoney
    {
        public byte byGetMode;      //0 虚拟用户，1 真实用户，2 全部用户，3 指定用户
        public byte byDeskStation;  //指定用户的座位
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [Serializable]
    public struct C_S_GetAllInfor
    {
        /// <summary>
        /// Two one-byte fields, so the struct is 2 bytes.
        /// </summary>
        public byte byGetMode;
        public byte bOpenSuperFlag; //1 打开超端面板，0 关闭
    }
}
