/*
 * Declares the numeric codes and fixed-layout records that mirror a native message layout byte for
 * byte, with enums naming the result, status and kind values those records carry. Every struct
 * uses sequential layout with Pack=1, so fields sit back to back with no alignment padding. Each
 * sbyte array marked ByValArray is inlined at its SizeConst length rather than held as a pointer.
 * Field order, field types and array lengths together fix each record's size, so changing any of
 * them shifts every later offset.
 */
using System;
using System.Runtime.InteropServices;

namespace ClientPlat
{
    /// <summary>
    /// Byte-backed, so it takes one byte inside a packed record; FAST and NORMAL get the implicit
    /// values 0 and 1.
    /// </summary>
    public enum RegisterType : byte  //注册方式 
    { 
         /// <summary>
         ///快速注册 
         /// </summary>
        FAST,    
         /// <summary>
        /// 普通注册
         /// </summary>
        NORMAL,
         /// <summary>
        ///微信 
         /// </summary>
        WEIXIN,
         /// <summary>
        ///QQ 
         /// </summary>
        QQ = 2
    }

    //手机注册返回结果码
    public enum RegisterCode : uint
    {
        /// <summary>
        /// Values are explicit and must keep matching the numbers received; 3 is not a member, so
        /// casting 3 yields an unnamed RegisterCode that none of these cases covers.
        /// </summary>
        rs_hall_register_error = 0,
        rs_hall_register_ok =1,
        rs_hall_register_name_exist =2,
        res_hall_register_promoter_error =4,
        res_hall_register_agency_error =5,
    }
    /// <summary>
    /// Codes run without gaps from 50 to 69, and despite its prefix 50 is the success case; 0, the
    /// default of an unset value, is not a named member.
    /// </summary>
    public enum UserSitError : uint
    {
        
         [HNPropertiesDesc("成功坐下")]
        ERR_GR_SIT_SUCCESS = 50, ///成功坐下
         [HNPropertiesDesc("游戏已经开始，请选择其他游戏桌")]
        ERR_GR_BEGIN_GAME = 51, ///游戏已经开始，请选择其他游戏桌
         [HNPropertiesDesc("该座位已经被别人捷足先登啦。请选择其他座位")]
        ERR_GR_ALREAD_USER = 52, ////该座位已经被别人捷足先登啦。请选择其他座位
         [HNPropertiesDesc("密码错误")]
        ERR_GR_PASS_ERROR = 53, //密码错误
         [HNPropertiesDesc("IP 相同")]
        ERR_GR_IP_SAME = 54, //IP 相同
         [HNPropertiesDesc(" 断线率太高")]
        ERR_GR_CUT_HIGH = 55, //断线率太高
         [HNPropertiesDesc("经验值太低")]
        ERR_GR_POINT_LOW = 56, // 经验值太低
         [HNPropertiesDesc("经验值太高")]
        ERR_GR_POINT_HIGH  = 57, // 经验值太高
         [HNPropertiesDesc("不受欢迎")]
        ERR_GR_NO_FRIEND  = 58, //不受欢迎
         [HNPropertiesDesc("经验值不够")]
        ERR_GR_POINT_LIMIT  = 59, //经验值不够
         [HNPropertiesDesc("不能离开")]
        ERR_GR_CAN_NOT_LEFT = 60,// 不能离开
         [HNPropertiesDesc("不是这位置")]
        ERR_GR_NOT_FIX_STATION  = 61,// 不是这位置
         [HNPropertiesDesc("比赛结束")]
        ERR_GR_MATCH_FINISH  = 62,// 比赛结束
         [HNPropertiesDesc("金币太低")]
        ERR_GR_MONEY_LIMIT = 63, //金币太低
         [HNPropertiesDesc("比赛场排队提示")]
        ERR_GR_MATCH_WAIT = 64,//比赛场排队提示
         [HNPropertiesDesc("IP前3 相同")]
        ERR_GR_IP_SAME_3 = 65,// IP前3 相同
         [HNPropertiesDesc("IP前4 相同")]
        ERR_GR_IP_SAME_4 = 66, //IP前4 相同
         [HNPropertiesDesc("不允许旁观")]
        ERR_GR_UNENABLE_WATCH = 67, //不允许旁观
         [HNPropertiesDesc("百家乐 桌子座位满了，无法分配座位给玩家 ")]
        ERR_GR_DESK_FULL = 68,
         [HNPropertiesDesc("快速坐下失败")]
        ERR_GR_FAST_SIT = 69,
    }

    /// <summary>
    /// Int-backed, with -1 for no status, so the named states order numerically as none, in
    /// progress, success, failed.
    /// </summary>
    public enum Spreader_Staus
    {
        Spreader_Status_NO = -1,
        Spreader_Status_ING = 0,
        Spreader_Status_Success  = 1,
        Spreader_Status_Failed = 2
    }

    //道具枚举
    public enum PropType
    {
        /// <summary>
        /// Only the first value is explicit and the rest count up, giving Flower 2 through kicker
        /// 9; PropCount is therefore 10, one past the highest real prop, while there are 9 props.
        /// </summary>
        ResetNegative=1,
        Flower,
        Brick,
        SmallTrumpet,
        BigTrumpet,
        SmallPointCard,
        BigPointCard,
        PreventKicker,
        kicker,
        PropCount
    }

    //喇叭类型
    public enum TrumpetType
    {
        /// <summary>
        /// Numbering differs from PropType, where SmallTrumpet is 4 and BigTrumpet 5, so a prop
        /// value cannot be cast straight to a TrumpetType.
        /// </summary>
        Big = 1,
        Small  =2
    }
    /// <summary>
    /// With Pack=1 the record is 106 bytes: 32 for the name, three 4-byte ints, 50 for the prop
    /// name, then three more ints.
    /// </summary>
    [Serializable]  
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct MSG_PROP_S_BUYVIP
    {
        /// <summary>
        /// Inlined as exactly 32 bytes of raw characters, so turning them into a string and finding
        /// where the text ends is left to whoever reads the record.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public sbyte[] szTargetUser;                    //购买用户名称
        public int dwUserID;                //用户ID
        public int nPropID;                //购买的道具ID
        public int nHoldCount;            //剩余该物品的数目
        /// Return Type: char[50]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public sbyte[] szPropName;                //道具名称
        public int attribAction;        //道具属性
        public int attribValue;            //属性值
        public int dwCost;                //道具开销
    }

    /// <summary>
    /// 100 bytes in total; without padding the first long, llWallet, starts at offset 76 (64 + 3 ×
    /// 4) instead of an 8-aligned 80.
    /// </summary>
    [Serializable]  
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct NET_HALL_BANK_OPEN_RESULT
    {
        /// Return Type: char[64]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public sbyte[] szPswd;                        // 银行密码
        /// <summary>
        /// These limits are unsigned 32-bit while the balances below are signed 64-bit, so
        /// arithmetic that mixes them is carried out in long.
        /// </summary>
        public uint uTransMoneyLimit;                // 转账最小额度
        public uint uTransTax;                        // 转账金额的百分之几
        public uint uTransMaxTax;                    // 转账手续费最大额度 
        public long llWallet;                        // 用户钱包
        public long llBank;                            // 用户存款
        public long llDragon;                        // 元宝余额 
    }

    /// <summary>
    /// 80 bytes: two 22-byte names, one uint fee, then four longs starting at offset 48.
    /// </summary>
    [Serializable]  
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct NET_HALL_BANK_TRANS_RESULT
    {
        /// Return Type: char[22]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
        public sbyte[] szSrcName;                    // 源帐号
        /// Return Type: char[22]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
        public sbyte[] szDestName;                    // 目标帐号
        public uint uTaxMoney;                    // 传输手续费
        public long llMoney;                        // 传输金额
        public long llSrcBank;                    // 源帐号余额
        public long llDestBank;                    // 目标帐号余额
        public long llActualMoney;                // 实际到账金额
    }
    /// <summary>
    /// 126 bytes: 22 for the nickname, 100 for the text, and the 4-byte target ID at offset 122.
    /// </summary>
    [Serializable]  
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct NET_HALL_IM_ADDFRIEND 
    {
        /// Return Type: char[22]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
        public sbyte[] szSrcNick;                // 添加者昵称
        /// Return Type: char[100]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public sbyte[] szContent;                // 内容
        public uint uDestUserID;                // 被添加好友ID
    }
    /// <summary>
    /// Same size and string layout as NET_HALL_IM_ADDFRIEND, with only the meaning of the trailing
    /// ID changed, so the two records cannot be told apart by length.
    /// </summary>
    [Serializable]  
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct NET_HALL_IM_ADDFRIEND_TRANS_RESULT 
    {
        /// Return Type: char[22]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
        public sbyte[] szSrcNick;                // 添加者昵称
        /// Return Type: char[100]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public sbyte[] szContent;                // 内容
        public uint uSrcUserID;                // 添加者ID
    }
    /// <summary>
    /// 62 bytes: names of 20 and 30 bytes, followed by three uint IDs at offsets 50, 54 and 58.
    /// </summary>
    [Serializable]  
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct NET_HALL_IM_ENTERROOM
    {
        /// Return Type: char[20]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public sbyte[] szGameName;            // 游戏名
        /// Return Type: char[30]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
        public sbyte[] szRoomName;            // 房间名
        public uint uKindID;                // 游戏类型ID
        public uint uNameID;                // 游戏ID
        public uint uRoomID;                // 房间ID
    }
    /// <summary>
    /// 66 bytes; the extra uFriendID comes before the other three IDs, so they land at 54, 58 and
    /// 62 instead of the offsets used in NET_HALL_IM_ENTERROOM.
    /// </summary>
    [Serializable]  
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct NET_HALL_IM_ENTERROOM_RESULT
    {
        /// Return Type: char[20]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public sbyte[] szGameName;            // 游戏名
        /// Return Type: char[30]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
        public sbyte[] szRoomName;            // 房间名
        public uint uFriendID;                // 好友ID
        public uint uKindID;                // 游戏类型ID
        public uint uNameID;                // 游戏ID
        public uint uRoomID;                // 房间ID
    }
    /// <summary>
    /// 61 bytes; the single-byte byOnline at offset 44 leaves every following uint unaligned, at
    /// offsets 45, 49, 53 and 57.
    /// </summary>
    [Serializable]  
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct NET_HALL_IM_GETFRIEND_RESULT 
    {
        /// Return Type: char[22]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
        public sbyte[] szNick;                // 用户昵称
        /// Return Type: char[22]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
        public sbyte[] szSocialName;            // 社团名称
        public sbyte byOnline;                // 是否在线？
        public uint uGroupID;                // 组
        public uint uSocialID;                // 社团ID
        public uint uLogoID;                // 头像
        public uint uFriendID;                // 聊天室中里的好友ID=用户ID+600000
    }
    /// <summary>
    /// 188 bytes: names of 22, 22 and 120 bytes, four uint fields, then the 8-byte creation time at
    /// offset 180.
    /// </summary>
    [Serializable]  
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    public struct NET_HALL_IM_GETSOCIAL_RESULT
    {
        /// Return Type: char[22]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
        public sbyte[] szCreatorNick;        // 创建者昵称
        /// Return Type: char[22]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
        public sbyte[] szSocialName;            // 社团名称
        /// Return Type: char[120]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 120)]
        public sbyte[] szNotice;                // 社团宣言
        public uint uSocialID;                // 社团ID
        public uint uCreatorID;                // 创建者ID
        public uint uMemCount;                // 社团成员数
        public uint uMaxCount;                // 社团最大成员数
        public long llCreateTime;            // 社团创建时间
    }
    
    /// <summary>
    /// Marked Obsolete, so every use compiles with a warning; its total size also depends on the
    /// size of E_Virtual_Four_User, which decides where all the later long fields fall.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    [Obsolete]
    public struct U3DUserInfoStruct                   //玩家信息
    {
        /// Return Type: wchar_t[22]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
        public sbyte[] szName;                            ///根据ID 计算的结果
         /// Return Type: wchar_t[22]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
        public sbyte[] nickName;                            ///根据ID 计算的结果
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
        public sbyte[] szRanksName;                         ///经验级别名称
        /// <summary>
        /// The three 22-byte arrays above take 66 bytes, so this int starts at offset 66.
        /// </summary>
        public int    dwUserID;                            ///用户I
        public int    dwAccID;                             ///用户ID
        public int    dwPoint;                             ///用户积分
        public uint   uWinCount;                           ///胜局数
         public uint uLostCount;                          ///失败局数
         public uint uCutCount;                           ///逃跑局数
        public uint uMidCount;                           ///平局数
        public uint bLogoID;                             ///用户头像
        /// <summary>
        /// Desk and seat are one byte each, so each can only range from 0 to 255.
        /// </summary>
        public byte    bDeskNO;                             ///用户的游戏桌号
        public byte    bDeskStation;                        ///用户的游戏座位
        public byte    bUserState;                          ///用户状态
        public byte   bGameMaster;                         ///游戏管理员等级
        public uint    dwUserIP;                            ///用户联接 IP
        public byte   bBoy;                                ///男生传 1 女 传 0 qp
        public int    dwFascination;                       ///魅力值
        public int    iVipTime;                            ///会员时限
        public int    iVipGrade;                           ///VIP等级
        public int    iRanks;                              ///经验级别
        public int    iProtectTime;                        ///保护时间
        public int    isRobot;                             ///是否为机器人 
        /// <summary>
        /// Lands at offset 131: 66 bytes of names, eight 4-byte counters and IDs, four single
        /// bytes, the IP, bBoy, then six ints. The size of this enum type decides where i64Money
        /// and every later field start.
        /// </summary>
        public E_Virtual_Four_User     isVirtual;                       ///是否为虚拟玩家
        public long    i64Money;                      ///玩家携带游戏币
        public long    i64Bank;                       ///银行游戏币
        public long    i64DragonMoney;                ///元宝
        public long    i64GamePoint;                      ///游戏积分
        public int    iSigned;                           ///报名标志
        public int    iMatchID;                          ///报名比赛的ID
        public long   i64ContestScore;                   ///比赛分数
        public int    iContestCount;                     ///回合数
        /// Return Type: char[8]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public sbyte[] timeLeft;                          ///剩余时间
        public int    iRankNum;                          ///当前排名
        public int    iRemainPeople;                     ///剩余人数
        public int    iChanpionCount;                    ///冠军数
        public int    iContestTimes;                     ///参赛次数
        public int    iBestNum;                          ///最好成绩
        /// <summary>
        /// Last field; with Pack=1 nothing is padded after it, so the record ends right after these
        /// 4 bytes.
        /// </summary>
        public uint userInfoEx2;                    //玩家权限

    }
    
    /// <summary>
    /// Values start at 1 and count up, so SHARED_AWARD is 2 and OTHER_AWARD is 3; 0 has no name.
    /// </summary>
    public enum MissionType
    {
        ONLINE_AWARD = 1,      //在线
        SHARED_AWARD,         //分享
        OTHER_AWARD,          //其他
    }
    /// <summary>
    /// Explicit values 1 and 2 with no 0 member, so default(OtherType) matches neither name.
    /// </summary>
    public enum OtherType
    {
        FIRST_REGISTER = 1,
        BIND_PHONE     = 2,
    }
}
