/*
 * Packed structs for the fish game's messages, matched by byte layout: shots and catches, stock
 * operations, super-user switches, online users, and the control and special-fish tables. Pack = 1
 * removes padding, so each struct's size is the plain sum of its fields (int and float 4, short 2,
 * long 8, byte 1), and fixed arrays take their length from MarshalAs SizeConst. Adding, removing
 * or reordering a field shifts every later byte. Paired CMD_C_ and CMD_S_ structs of one action
 * hold different fields and are not interchangeable.
 */
namespace Fisherman
{
    #region FPoint  点
    /// <summary>
    /// A point of the server's 1400x900 fish space: 8 bytes.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct FPoint
    {
        public float x;
        public float y;
    }
    #endregion

    #region GameStation  场景数据
    /// <summary>
    /// The station sent after the game info: the status, then the configuration (168 + 732 bytes).
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct GameStation
    {
        /// <summary>
        /// Status comes first, so the configuration begins at byte 168.
        /// </summary>
        public CMD_S_GameStatus GameStatus;
        public CMD_S_GameConfig gameConfig;
    }
    #endregion

    #region CMD_C_UserFire  发射子弹
    /// <summary>
    /// 21 bytes; angle is a 4-byte float between the two ints.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CMD_C_UserFire
    {
        public int bullet_kind;
        public float angle;
        public int bullet_mulriple;
        public int lock_fishid;
        public int bullet_id;
        public byte bIsRobot;
    }
    #endregion

    #region CMD_S_UserFire  玩家开炮
    /// <summary>
    /// 31 bytes. chair_id is a 2-byte short at offset 8, so angle starts at offset 10 and
    /// fish_score at 22.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CMD_S_UserFire
    {
        public int bullet_kind;
        public int bullet_id;
        public short chair_id;
        public float angle;
        public int bullet_mulriple;
        public int lock_fishid;
        /// <summary>
        /// The shooter's score after the shot.
        /// </summary>
        public long fish_score;
        public byte bIsRobot;
    }
    #endregion

    #region CMD_C_CatchFish  子弹击中鱼
    /// <summary>
    /// 18 bytes; the short chair_id comes first, so fish_id sits at offset 2.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CMD_C_CatchFish
    {
        public short chair_id;
        public int fish_id;
        public int bullet_kind;
        public int bullet_id;
        public int bullet_mulriple;
    }
    #endregion

    #region CMD_S_CatchFish  捕获鱼
    /// <summary>
    /// 27 bytes, at offsets chair 0, fish_id 2, fish_kind 6, bullet_ion 10, fish_score 11,
    /// i64UserFishScore_ 19.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CMD_S_CatchFish
    {
        public short chair_id;
        public int fish_id;
        public int fish_kind;
        /// <summary>
        /// 1 when the catch powers up the cannon (energy cannon).
        /// </summary>
        public byte bullet_ion;
        public long fish_score;
        public long i64UserFishScore_;
    }
    #endregion

    #region CMD_S_CatchSweepFish  炸弹鱼被捕获
    /// <summary>
    /// 6 bytes: a short chair and an int fish id.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CMD_S_CatchSweepFish
    {
        public short chair_id;
        public int fish_id;
    }
    #endregion

    #region CMD_C_StockOperate  库存操作
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CMD_C_StockOperate
    {
        /// <summary>
        /// 0 query, 1 clear, 2 add.
        /// </summary>
        public byte operate_code;
    }

    /// <summary>
    /// 9 bytes: the echoed operate code, then an 8-byte stock score at offset 1.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CMD_S_StockOperateResult
    {
        public byte operate_code;
        public long stock_score;
    }
    #endregion

    #region 超端
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct S_C_SUPER_CONFIG
    {
        public byte bSuperUser;
    }

    /// <summary>
    /// 2 bytes, one per switch.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct S_C_SWITCH_INFO
    {
        public byte special_switch_;
        public byte control_switch_;
    }

    /// <summary>
    /// The first of the four special fish kinds.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct S_C_FISH_NAME
    {
        public byte byFishKind;
    }

    /// <summary>
    /// 77 bytes: nickName's 61 slots start at offset 4, deskNo at 65 and i64UserMoney at 69.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct OnLineUserInfo
    {
        public int userID;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 61)]
        public sbyte[] nickName;
        public int deskNo;
        public long i64UserMoney;
    }

    /// <summary>
    /// 78 bytes: a 1-byte flag followed by one user record.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct S_C_ON_LINE_USER
    {
        public byte bStart;
        public OnLineUserInfo user_info_;
    }

    /// <summary>
    /// 输赢控制: win_or_lose_ 0 lose, 1 win.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct ControlInfo
    {
        /// <summary>
        /// 17 bytes per entry.
        /// </summary>
        public byte win_or_lose_;
        public int user_id_;
        public int catch_rate_;
        public long limit_score_;
    }

    /// <summary>
    /// Up to 20 controlled users; a user id of 0 is an empty slot.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct S_C_UPDATE_CONTROL_INFO
    {
        /// <summary>
        /// Marshalled as exactly 20 entries, 20 × 17 = 340 bytes.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public ControlInfo[] control_infos_;
    }

    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct C_S_DELETE_CONTROL_INFO
    {
        public int user_id_;
    }

    /// <summary>
    /// 9 bytes per fish.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct SpecialFish
    {
        public byte fish_kind_;
        public int left_num_;
        public int catch_rate_;
    }

    /// <summary>
    /// A user's four special fish.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct SpecialUser
    {
        /// <summary>
        /// 4 × 9 = 36 bytes of fish, then user_id_ at offset 36, for 40 bytes in all.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
        public SpecialFish[] special_fish_;
        public int user_id_;
    }

    /// <summary>
    /// Up to 20 special users; a user id of 0 is an empty slot.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct S_C_UPDATE_SPECIAL_INFO
    {
        /// <summary>
        /// Marshalled as exactly 20 users, 20 × 40 = 800 bytes.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public SpecialUser[] special_infos_;
    }

    /// <summary>
    /// 13 bytes. It holds SpecialFish's fields plus a user id, ordered fish_kind_, user_id_,
    /// left_num_, catch_rate_, which differs from SpecialFish.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct C_S_ADD_SPECIAL
    {
        public byte fish_kind_;
        public int user_id_;
        public int left_num_;
        public int catch_rate_;
    }

    /// <summary>
    /// 8 bytes. fish_kind_ is a 4-byte int here, unlike the byte in C_S_ADD_SPECIAL and
    /// SpecialFish, so a kind is widened when filling it.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct C_S_DELETE_SPECIAL
    {
        public int user_id_;
        public int fish_kind_;
    }
    #endregion
}
