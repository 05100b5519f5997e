/*
 * Defines the fishing game's event IDs, fish and bullet kinds, game states and the packed server
 * message layouts. Every struct uses Pack = 1 with fixed-length arrays, so its size is the plain
 * sum of its fields. Each array must hold exactly its SizeConst elements when the struct is
 * marshalled to unmanaged memory. Several array lengths line up with enum counts: the 32-slot
 * per-fish arrays in CMD_S_GameConfig match FISH_KIND_COUNT, and its 8-slot bullet arrays match
 * BULLET_KIND_COUNT.
 */
namespace Fisherman
{
    #region TEvent  事件的枚举
    /// <summary>
    /// Values run from 0 in declaration order, so UserFire is 1 and SweepFishEx is 17. Inserting or
    /// reordering a member shifts every later value.
    /// </summary>
    public enum DataEventID : int
    {
        FishTrace = 0,
        UserFire,
        CatchFish,
        FishArry,
        FishArryEnd,
        SweepFish,
        SweepFishRes,
        FishGroupTrace,
        UnLockFish,
        SuperConfig,
        UpdateOnLineUserInfo,
        UpdateStock,
        S_C_SWITCH_INFO_EVENT,
        S_C_FISH_NAME_EVENT,
        S_C_UPDATE_SPECIAL_INFO_SIG_EVENT,
        S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT,
        S_C_UPDATE_CONTROL_INFO_EVENT,
        SweepFishEx
    }
    #endregion

    #region TFish  鱼的枚举
    /// <summary>
    /// Kinds are numbered 0 to 31 and FISH_KIND_COUNT follows implicitly at 32, so it can serve as
    /// a loop bound or array length. A new kind added before it raises the count to 33, while the
    /// 32-element arrays in CMD_S_GameConfig stay at 32.
    /// </summary>
    public enum FishKind : int
    {
        FISH_KIND_1 = 0,                    //大鱼
        FISH_KIND_2 = 1,                    //小鱼

        FISH_KIND_3 = 2,                    //隆头鱼
        FISH_KIND_4 = 3,                    //清道夫
        FISH_KIND_5 = 4,                    //河豚
        FISH_KIND_6 = 5,                    //珊瑚虫
        FISH_KIND_7 = 6,                    //小王八
        FISH_KIND_8 = 7,                    //紫剑
        FISH_KIND_9 = 8,                    //黄金鲤鱼
        FISH_KIND_10 = 9,                   //小鲨鱼
        FISH_KIND_11 = 10,                  //花鱼
        FISH_KIND_12 = 11,                  //红珊瑚鱼
        FISH_KIND_13 = 12,                  //水母
        FISH_KIND_14 = 13,                  //大王八
        FISH_KIND_15 = 14,                  //银鲨
        FISH_KIND_16 = 15,                  //金鲨
        FISH_KIND_17 = 16,                  //黄金狮子虾
        FISH_KIND_18 = 17,                  //青龙
        FISH_KIND_19 = 18,                  //白虎
        FISH_KIND_20 = 19,                  //玄武
        FISH_KIND_21 = 20,                  //朱雀
        FISH_KIND_22 = 21,                  //蓝鲸
        FISH_KIND_23 = 22,                  //金蟾
        FISH_KIND_24 = 23,                  //玉蟾
        FISH_KIND_25 = 24,                  //幸运星

        FISH_KIND_26 = 25,                  //钻头蟹
        FISH_KIND_27 = 26,                  //武老虎
        FISH_KIND_28 = 27,                  //游龙
        FISH_KIND_29 = 28,                  //炸弹
        FISH_KIND_30 = 29,                  //鱼潮
        FISH_KIND_31 = 30,                  //大三元
        FISH_KIND_32 = 31,                  //大四喜

        FISH_KIND_COUNT,                    //鱼的总数
    };
    #endregion
    #region CMD_S_SwitchScene  切换场景
    /// <summary>
    /// 2012 bytes in all: three ints (12), fish_id (980), fish_kindEx (40) and fish_kind (980).
    /// fish_id and fish_kind share a capacity of 245 entries, while fish_kindEx holds only 10.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CMD_S_SwitchScene
    {
        public int scene_kind;
        public int Scene_Style_;
        public int fish_count;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 245)]
        public int[] fish_id;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] fish_kindEx;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 245)]
        public int[] fish_kind;
    }
    #endregion
    #region TraceType  轨迹类型
    /// <summary>
    /// Int-backed, so a value fits the int trace_type field of FishTrace when cast.
    /// </summary>
    public enum TraceType : int
    {
        TRACE_LINEAR = 0,
        TRACE_BEZIER = 1,
    };
    #endregion
    #region GameState  游戏状态枚举
    /// <summary>
    /// Backed by a byte, so a state takes one byte when stored or sent.
    /// </summary>
    public enum GameState : byte
    {
        GS_WAIT_SETGAME = 0,
        GS_WAIT_AGREE = 1,
    };
    #endregion
    #region BulletKind  炮的类型
    /// <summary>
    /// Normal kinds are 0 to 3 and ion kinds are 4 to 7, so the level n ion kind is n + 3; for
    /// example, level 2 ion is 5. BULLET_KIND_COUNT is 8, the length of bullet_speed and net_radius
    /// in CMD_S_GameConfig.
    /// </summary>
    public enum BulletKind : int
    {
        BULLET_KIND_1_NORMAL=0,           // 1 级普通炮台
        BULLET_KIND_2_NORMAL,               // 2 级普通炮台
        BULLET_KIND_3_NORMAL,               // 3 级普通炮台
        BULLET_KIND_4_NORMAL,               // 4 级普通炮台
        BULLET_KIND_1_ION,                  // 1 级离子炮台
        BULLET_KIND_2_ION,                  // 2 级离子炮台
        BULLET_KIND_3_ION,                  // 3 级离子炮台
        BULLET_KIND_4_ION,                  // 4 级离子炮台
        BULLET_KIND_COUNT,                  // 炮台类型数目
    };
    #endregion

    #region CMD_S_GameStatus  游戏状态数据
    /// <summary>
    /// 168 bytes: two ints (8), eight ints (32), then two arrays of eight longs (64 each), with
    /// fish_score starting at offset 40.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CMD_S_GameStatus
    {
        public int game_version;
        public int Scene_Style_Kind_;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] iUserFireBase;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
        public long[] fish_score;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
        public long[] exchange_fish_score;
    }
    #endregion
    #region CMD_S_CatchSweepFishResultEx  捕获扫射鱼
    /// <summary>
    /// 406 bytes: a 61-byte room name, three ints, a 61-byte nickname, an int, a long and a
    /// 260-byte name. With Pack = 1, the first int starts at offset 61 with no alignment.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CMD_S_CatchSweepFishResultEx
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 61)]
        public sbyte[] szRoomName;
        public int exchange_ratio_userscore;
        public int exchange_ratio_fishscore;
        public int deskNO;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 61)]
        public sbyte[] nickName;
        public int fish_kind;
        public long fishScore;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 260)]
        public sbyte[] fishName;
    }
    #endregion

    #region FishTrace  轨迹
    /// <summary>
    /// init_pos and fish_kind_ex each have five slots. The struct's byte size also depends on the
    /// layout of FPoint.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct FishTrace
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 5)]
        public FPoint[] init_pos;
        public int init_count;
        public int fish_kind;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 5)]
        public int[] fish_kind_ex;
        public int fish_id;
        public int trace_type;
    }
    #endregion

    #region CMD_S_CatchSweepFishResult  捕获扫射鱼
    /// <summary>
    /// 1626 bytes. The two-byte chair_id is followed by fish_id at offset 2, and the two 200-slot
    /// int arrays take 800 bytes each before the two longs.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CMD_S_CatchSweepFishResult
    {
        public short chair_id;
        public int fish_id;
        public int catch_fish_count;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 200)]
        public int[] catch_fish_id;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 200)]
        public int[] fish_score;
        public long fish_score_Sum;
        public long i64UserFishScore_;
    }
    #endregion

    #region CMD_S_GameConfig 游戏配置
    /// <summary>
    /// 732 bytes: seven ints (28), five 32-int arrays (640) and two 8-int arrays (64).
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CMD_S_GameConfig
    {
        public int exchange_ratio_userscore;
        public int exchange_ratio_fishscore;
        public int exchange_count;
        public int min_bullet_multiple;
        public int max_bullet_multiple;
        public int bomb_range_width;
        public int bomb_range_height;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public int[] fish_multiple;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public int[] fish_speed;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public int[] fish_bounding_box_width;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public int[] fish_bounding_box_height;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public int[] fish_hit_radius;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] bullet_speed;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] net_radius;
    }
    #endregion
    #region CMD_S_GroupFishTrace  集体鱼轨迹
    /// <summary>
    /// 2025 bytes. The one-byte byIndex puts fish_count at offset 1, followed by the 250-int
    /// fish_kind (1000), the 5-int fish_red_kind (20) and the 250-int fish_id (1000).
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct CMD_S_GroupFishTrace
    {
        public byte byIndex;
        public int fish_count;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 250)]
        public int[] fish_kind;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 5)]
        public int[] fish_red_kind;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 250)]
        public int[] fish_id;
    }
    #endregion
}
