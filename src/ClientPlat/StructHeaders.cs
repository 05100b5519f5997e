/*
 * Defines the fixed-layout messages the client exchanges with the platform server, and the numeric
 * IDs that label them. The messages cover registration, logon, password change, SMS codes, phone
 * binding, agents, props, broadcasts and VIP desks. Every message type uses sequential layout with
 * Pack = 1, and every text field is an sbyte buffer whose length is fixed by ByValArray SizeConst,
 * so each type marshals to a known number of bytes with no padding. The class types allocate their
 * buffers in field initializers. The struct types leave them null until Init (or init) is called.
 * RGB converts between three colour bytes and a packed uint. ProtocalID holds the main IDs, the
 * assistant IDs under them, and the result codes carried in replies.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using System;
using Tools;

namespace ClientPlat
{
    #region 和平台通信的Struct
    /// <summary>
    /// The fields marshal in declaration order with no gaps: 1+1+64+64+50+64+4+50+1+256+64+4+50 =
    /// 673 bytes. Because this is a class with array initializers, a freshly constructed instance
    /// already has every buffer at its SizeConst length and can be filled at once.
    /// </summary>
    [System.Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class MSG_GP_S_Register
    {
        public byte byFromPhone;//是否来源于手机平台  0-来自PC  1-来自手机
        public byte byFastRegister;   // 是否为快速注册  0-非快速  1-快速
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public sbyte[] szHardID = new sbyte[64];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public sbyte[] szUserName = new sbyte[64];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public sbyte[] szMobileNo = new sbyte[50];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public sbyte[] szPass = new sbyte[64];
        public uint LogonTimes;//登录次数  累积注册次数
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public sbyte[] szWeiXinName = new sbyte[50];
        public byte bBoy;// 1 男  0 女
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public sbyte[] szHeadUrl = new sbyte[256];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public sbyte[] szUionID = new sbyte[64];
        /// <summary>
        /// The initializer makes -1 the value sent whenever the caller never assigns this field;
        /// the other numeric fields default to 0.
        /// </summary>
        public int iTGUserID = -1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public sbyte[] szAgentName = new sbyte[50];
    }

    /// <summary>
    /// Packed size is 4+64+128+52+64+24+24+64+8+4+4 = 440 bytes. The two int fields after the
    /// buffers land at offsets 432 and 436 only because Pack = 1 prevents alignment padding.
    /// </summary>
    [System.Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class MSG_GP_S_LogonByNameStruct
    {
        public uint uRoomVer;				//版本

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public sbyte[] szName = new sbyte[64];				//用户昵称 / 帐号
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public sbyte[] TML_SN = new sbyte[128];                 //连连支付动态码
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 52)]
        public sbyte[] szMD5Pass = new sbyte[52];			//用户密码

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public sbyte[] szMathineCode = new sbyte[64];       //MAC地址
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public sbyte[] szCPUID = new sbyte[24];				    //CPU的序列号
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public sbyte[] szHardID = new sbyte[24];				//硬盘序列号
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public sbyte[] szIDcardNo = new sbyte[64];			    //身份证号码
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public sbyte[] szMobileVCode = new sbyte[8];            //手机验证码
        //不足部分补0
        public int gsqPs;						//加图基串  未使用
        public int iUserID;                     //直接用ID登陆
    }

    /// <summary>
    /// As a struct, new MSG_GP_S_ChPassword() or default leaves all three arrays null, so Init must
    /// run before any element is written, or the write throws NullReferenceException. Copying the
    /// struct copies the array references, so both copies share the same buffers. Packed size is
    /// 4+24+80+80 = 188 bytes.
    /// </summary>
    [System.Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MSG_GP_S_ChPassword
    {
        public int dwUserID;							//用户ID
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public sbyte[] szHardID;				    //硬盘序列号
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 80)]
        public sbyte[] szMD5OldPass;				//MD5原密码
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 80)]
        public sbyte[] szMD5NewPass;				//MD5新密码
        /// <summary>
        /// Each allocation matches its SizeConst, so the marshalled lengths line up with the
        /// declared layout. Calling Init again replaces the arrays and drops whatever was written
        /// into them.
        /// </summary>
        public void Init()
        {
            szHardID = new sbyte[24];
            szMD5OldPass = new sbyte[80];
            szMD5NewPass = new sbyte[80];
        }

    }

    /// <summary>
    /// The three buffers take 61+50+36 = 147 bytes, so nType sits at offset 147. Without Pack = 1
    /// it would be aligned to 148, and the server would read it from the wrong place. Total size is
    /// 151 bytes.
    /// </summary>
    [System.Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MSG_GP_SmsVCode
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
        public sbyte[] szName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public sbyte[] szMobileNo;//绑定手机号码
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
        public sbyte[] szVCode;//短信验证码

        public uint nType;	//发送亲情电话还是普通电话

        /// <summary>
        /// Init must precede filling, because the struct's arrays start out null.
        /// </summary>
        public void Init()
        {
            szName = new sbyte[61];
            szMobileNo = new sbyte[50];
            szVCode = new sbyte[36];
        }
    }

    /// <summary>
    /// Two uints followed by a 50-byte buffer give 58 bytes. dwCommanType selects the operation, so
    /// the same layout serves all three commands.
    /// </summary>
    [System.Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MSG_GP_S_BindMobile
    {
        public uint dwUserID;
        public uint dwCommanType;//0 : bind 1: unBind 2: GetBind

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public sbyte[] szMobileNo;//绑定手机号码


        /// <summary>
        /// Only szMobileNo needs allocating here, since the two uint fields are value types that
        /// default to 0.
        /// </summary>
        public void Init()
        {
            szMobileNo = new sbyte[50];
        }
    }

    /// <summary>
    /// Packed layout is a 64-byte name, an int at offset 64, then a 100-byte buffer, for 168 bytes.
    /// </summary>
    [System.Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct MSG_GP_SC_Agent
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public sbyte[] UserName;
        public int iOperaType;	//0请求上级代理，1绑定上级代理，2修改上级代理

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public sbyte[] szAgentName;

        /// <summary>
        /// This struct's initializer is spelled init rather than Init. Code that sets up the other
        /// structs by calling Init will not find it here.
        /// </summary>
        public void init()
        {
            szAgentName = new sbyte[100];
            UserName = new sbyte[64];
        }
    }
    #endregion

    #region 道具信息
    /// <summary>
    /// Three ints, a 50-byte name and five more ints give 12+50+20 = 82 bytes. attribAction is at
    /// offset 62 because the name is not padded.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct MSG_PROP_S_GETPROP
    {
        public int byUserID;							//用户ID
        public int byPropID;							//商品ID
        public int iHoldCount;							//拥有数目(有时间限制的以月为单位)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
        public sbyte[] szPropName;						//商品名称
        public int attribAction;						//道具属性
        public int attribValue;
        public int dwCost;								//消耗量
        public int iPrice;								//道具价格
        public int iVipPrice;							//vip购买价格

        /// <summary>
        /// Without this call szPropName is null, and any write into it throws.
        /// </summary>
        public void Init() { szPropName = new sbyte[50]; }			//属性初始化

    }
    #endregion

    #region 小喇叭广播
    /// <summary>
    /// The order is three 4-byte fields, a 2-byte iLength at offset 12, the 32-byte name at offset
    /// 14, and the 256-byte message at offset 46, for 302 bytes. iLength is a separate field from
    /// the buffer, so it is set by whoever fills szMessage rather than derived from the array.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct _TAG_BOARDCAST
    {
        public int nPropID;									//道具ID
        public int dwUserID;								//用户ID 
        public uint crColor;								//广播颜色  RGB格式 (XX XX XX)
        public short iLength;								//广播信息长度
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public sbyte[] szUserName;							//用户昵称
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public sbyte[] szMessage;							//广播信息

        /// <summary>
        /// Both buffers must be allocated before the text is copied in, since the struct's arrays
        /// start out null.
        /// </summary>
        public void Init()
        {
            szUserName = new sbyte[32];
            szMessage = new sbyte[256];
        }
    }
    #endregion

    /*
 * 结构表示一个RGB颜色。这个结构定义了一个RGB颜色，它是三个颜色构成的：红色，绿色和蓝色。
 */
    public class RGB
    {
        /// <summary>
        /// The three components are held as plain bytes, so each is limited to 0–255, and the
        /// parameterless constructor leaves all three at 0.
        /// </summary>
        public byte r;
        public byte g;
        public byte b;

        public RGB()
        {

        }

        /// <summary>
        /// Delegates to ToRGB, so the byte order of the result depends entirely on what
        /// StructToBytes produces for a uint.
        /// </summary>
        public RGB(uint COLORREF)
        {
            ToRGB(COLORREF);
        }

        public RGB(byte r, byte g, byte b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        /*
         * COLORREF——在所有平台上都代表了windows变量的使用：24位，包含三个分量：
         * 红：0x000000FF
         * 绿：0x0000FF00
         * 蓝：0x00FF0000
         */
        public void ToRGB(uint COLORREF)
        {
            // Takes the first three bytes of the serialized value as r, g and b and ignores the
            // rest. This matches the layout described above only when StructToBytes emits the
            // lowest byte first.
            byte[] bytes = HNNetToolKit.Instance.StructToBytes(COLORREF);
            r = bytes[0];
            g = bytes[1];
            b = bytes[2];
        }

        public uint ToCOLORREF()
        {
            // Red goes in the lowest byte, green in the next and blue in the third, leaving the
            // top byte 0. For example, r=0x12, g=0x34, b=0x56 gives 0x12 + 0x3400 + 0x560000 =
            // 0x563412. The casts to uint make the multiplication unsigned.
            uint COLORREF = r + g * (uint)(0x100) + b * (uint)0x100 * (uint)0x100;
            return COLORREF;
        }

    }

    //各游戏共同的协议ID号，所有游戏都要用到的协议ID
    public class ProtocalID
    {
        //竞赛ip接口UI_REGIST_NAME_TAG
        public const uint MDM_GP_GET_CONTEST_ROOMID = 51;
        /// <summary>
        /// Constants come in groups: a main ID identifies the message family, and the assistant IDs
        /// below it pick the operation within that family. Here main 51 pairs with assistant 0. An
        /// assistant number therefore means something only together with its main ID.
        /// </summary>
        public const uint Ass_GP_GET_CONTEST_ROOMID = 0;

        //时段赛时间
        public const uint MDM_GP_GET_TIMINGMATCH_TIME = 52;
        public const uint ASS_GP_GET_TIMINGMATCH_TIME = 1;

        /// <summary>
        /// 注册
        /// </summary>
        public const uint MDM_GP_REGISTER = 99;
        public const uint ASS_GP_REGISTER = 0;


        /// <summary>
        /// 获取游戏参数
        /// </summary>
        public const uint MDM_GP_REQURE_GAME_PARA = 102;
        public const uint GET_RES_KEY = 103;

        /// <summary>
        /// 网络检测消息
        /// </summary>
        public const uint MainID_net_connect = 1;
        /// <summary>
        /// These three assistant IDs live under main ID 1 and are separate from the logon
        /// assistants, even though the numbers overlap.
        /// </summary>
        public const uint ASSID_net_connect_test = 1;
        public const uint ASSID_net_test = 2;
        public const uint ASS_CONNECT_SUCCESS = 3;

        /// <summary>
        /// 登录消息 
        /// </summary>
        public const uint MDM_GP_LOGON = 100;
        //默认大厅登录为  用帐号直接登录大厅
        public const uint ASS_GP_LOGON_BY_NAME = 1;
        /// <summary>
        /// Assistants 1–4 select how the client logs on. Values 5–8 are replies and states under
        /// the same main ID 100, so one dispatcher can tell success (5) from error (6) by the
        /// assistant number.
        /// </summary>
        public const uint ASS_GP_LOGON_BY_ACC = 2;
        public const uint ASS_GP_LOGON_BY_MOBILE = 3;
        public const uint ASS_GP_LOGON_REG = 4;
        public const uint ASS_GP_LOGON_SUCCESS = 5;
        public const uint ASS_GP_LOGON_ERROR = 6;
        public const uint ASS_GP_LOGON_ALLO_PART = 7;
        public const uint ASS_GP_LOGON_LOCK_VALID = 8;
        //飞猪协议专用 
        public const uint ASS_GP_LOGON_BY_SOFTWARE = 10;//飞猪协议专用
        public const uint ASS_GP_LOGON_MOBILE_VALID = 11;//手机验证码登录

        /// <summary>
        /// 列表消息
        /// </summary>
        public const uint ManID_GP_LIST = 101;
        public const uint ASS_GP_LIST_KIND = 1;
        public const uint ASS_GP_LIST_NAME = 2;
        public const uint ASS_GP_LIST_ROOM = 3;
        public const uint ASS_GP_LIST_COUNT = 4;
        public const uint ASS_GP_ROOM_LIST_PEOCOUNT = 5;
        public const uint ASS_GP_ROOM_PASSWORD = 6;
        public const uint ASS_GP_GET_SELLGAMELIST = 7;

        /// <summary>
        /// 消息通知    公告等消息
        /// </summary>
        public const uint MDM_GP_MESSAGE = 103;
        public const uint ASS_GP_NEWS_SYSMSG = 1;//消息通知  和平台特定消息
        public const uint ASS_GP_DUDU = 2;//都都消息    平台广播，发送小icon
        public const uint ASS_GP_TALK_MSG = 3;//聊天消息处理



        //绑定手机
        public const uint MainID_GP_Bind_Moblie = 112;
        public const uint ASS_GP_Bind_Moblie = 1;

        //修改头像
        public const uint MainID_GP_SET_LOGO = 113;
        public const uint ASS_GP_SET_LOGO = 1;

        //用户基本信息
        public const uint MainID_GP_UserInfo = 115;
        public const uint ASS_GP_UserInfo_Update_Base = 1;//用户修改信息
        public const uint ASS_GP_UserInfo_Update_Detail = 2;
        public const uint ASS_GP_UserInfo_Update_PassWord = 3;
        public const uint ASS_GP_UserInfo_Accept = 5;
        public const uint DTR_GP_Update_UserInfo_Accept = 47;//同意
        public const uint DTR_GP_Update_UserInfo_NOAccept = 48;
        public const uint ASS_GP_UserInfo_NOAccept = 6;
        public const uint ASS_GP_UserInfo_NickNameOrID = 10;


        public const uint MainID_GP_SMS = 117;
        public const uint ASS_GP_SMS_VCODE = 1;

        /// <summary>
        /// 获取用户在线数
        /// </summary>
        public const uint MDM_GP_LOGONUSERS = 119;
        public const uint ASS_GP_LOGONUSERS_COUNT = 1;


        /// <summary>
        /// 银行
        /// </summary>
        public const uint MDM_GP_BANK = 121;
        /// <summary>
        /// 开通银行帐号
        /// </summary>
        /// 
        // ASS_GP_BANK_OPEN 开通帐号请求  服务器 --> 客户端
        //     HC_GP_BANK_OPEN_SUC    成功
        //     HC_GP_BANK_OPEN_ERR     失败
        //     HC_GP_BANK_OPEN_ERR_PSW    帐号信息错 
        public const uint ASS_GP_BANK_OPEN = 21;
        /// <summary>
        /// These result codes come back with ASS_GP_BANK_OPEN. They start at 1, unlike the check
        /// results below, where 0 means success.
        /// </summary>
        public const uint HC_GP_BANK_OPEN_SUC = 1;
        public const uint HC_GP_BANK_OPEN_ERR = 2;
        public const uint HC_GP_BANK_OPEN_ERR_PSW = 3;

        /// <summary>
        /// 存钱
        /// </summary>
        // ASS_GP_BANK_CHECK存钱  客户端 --> 服务器  
        // HC_GP_BANK_CHECK_SUC 成功
        // HC_GP_BANK_CHECK_NO_USER 没有用户
        // HC_GP_BANK_TRANSFER_ERROR 没有用户
        // HC_GP_BANK_TRANSFER_MULTIPLE 存转金币要为100倍数
        // HC_GP_BANK_TRANSFER_NOT_ENOUGH 金币不足
        // HC_GP_BANK_TRANSFER_TOO_MANY_TIME 转帐超过了3次
        public const uint ASS_GP_BANK_CHECK = 23;

        /// <summary>
        /// 成功
        /// </summary>
        public const uint HC_GP_BANK_CHECK_SUC = 0;
        /// <summary>
        /// For a check, 0 means success and nonzero values are the failure reasons. Value 3 is not
        /// assigned in this group.
        /// </summary>
        public const uint HC_GP_BANK_CHECK_NO_USER = 1;
        public const uint HC_GP_BANK_CHECK_ERR_PWD = 2;
        public const uint HC_GP_BANK_CHECK_NOT_MONEY = 4;
        public const uint HC_GP_BANK_CHECK_CAN_NOT_OPEN = 5;

        // 转帐   客户端 --> 服务器
        //		没有用户返回 HC_GP_BANK_TRANSFER_ERROR
        //      成功返回  HC_GP_BANK_TRANSFER_SUC
        //		目标用户帐号错误 HC_GP_BANK_TRANSFER_NO_DEST
        //		银行密码 错误戏  HC_GP_BANK_TRANSFER_PASSWORD_ERROR
        //		银行密金币过少 	HC_GP_BANK_TRANSFER_TOTAL_LESS
        //		转金币过少		HC_GP_BANK_TRANSFER_TOO_LESS
        //      转必要为100倍数 HC_GP_BANK_TRANSFER_MULTIPLE
        //      银行金币不足  HC_GP_BANK_TRANSFER_NOT_ENOUGH
        //      转帐超过了3次  HC_GP_BANK_TRANSFER_TOO_MANY_TIME

        public const uint ASS_GP_BANK_TRANSFER = 24;
        /// <summary>
        /// For transfers, success is 2 and the error codes surround it, so a reply handler cannot
        /// treat zero as success here the way it can for checks.
        /// </summary>
        public const uint HC_GP_BANK_TRANSFER_ERROR = 1;
        public const uint HC_GP_BANK_TRANSFER_SUC = 2;
        public const uint HC_GP_BANK_TRANSFER_NO_DEST = 3;
        public const uint HC_GP_BANK_TRANSFER_PASSWORD_ERROR = 4;
        public const uint HC_GP_BANK_TRANSFER_TOTAL_LESS = 5;
        public const uint HC_GP_BANK_TRANSFER_TOO_LESS = 6;
        public const uint HC_GP_BANK_TRANSFER_MULTIPLE = 7;
        public const uint HC_GP_BANK_TRANSFER_NOT_ENOUGH = 8;
        public const uint HC_GP_BANK_TRANSFER_TOO_MANY_TIME = 9;
        /// <summary>
        /// Values 10–12 follow the transfer error codes under the same assistant ID. They appear to
        /// be used for rebate-related replies rather than failures of a transfer.
        /// </summary>
        public const uint HC_GP_BANK_TRANSFER_UPDATE_REBATE = 10;
        public const uint HC_GP_BANK_TRANSFER_UPDATE_USER_REBATE = 11;
        public const uint HC_GP_BANK_TRANSFER_SET_REBATE_RES = 12;

        //银行 交费金币记录
        public const uint ASS_GP_BANK_TRANS_RECORD = 25;

        //银行修改密码
        public const uint ASS_GP_BANK_CHPWD = 28;



        /// <summary>
        /// 每日有奖
        /// </summary>
        //每日查看奖励状态
        public const uint MainID_GP_AwardByDay = 132;
        public const uint ASS_GP_Get_AwardInfo = 1;
        public const uint ASS_GP_Excute_Award = 2;

        /// <summary>
        /// 胜率榜消息
        /// </summary>
        public const uint MDM_GP_PAIHANGBANG = 133;

        /// <summary>
        /// 每日签到
        /// </summary>
        public const uint MDM_GP_SIGN = 134;
        public const uint ASS_GP_SIGN_CHECK = 1;
        public const uint ASS_GP_SIGN_DO = 2;

        /// <summary>
        /// 在线领取奖励
        /// </summary>
        public const uint MDM_GP_ONLINE_AWARD = 135;
        public const uint ASS_GP_ONLINE_AWARD_CHECK = 1;
        public const uint ASS_GP_ONLINE_AWARD_DO = 2;

        /// <summary>
        /// VIP房
        /// </summary>
        public const uint MDM_GP_DESK_VIP = 136;
        public const uint ASS_GP_BUY_DESK = 0;
        public const uint ASS_GP_BUY_DESK_RES = 1;
        public const uint ASS_GP_ENTER_DESK = 2;
        public const uint ASS_GP_ENTER_DESK_RES = 3;
        public const uint ASS_GP_DESK_VIP_CONFIG = 4;
        public const uint ASS_GP_DESK_VIP_CONFIG_RES = 5;
        public const uint ASS_GP_MONEYTOJEWEL = 6;
        public const uint ASS_GP_JEWELTOMONEY = 7;
        public const uint ASS_GP_GETRECORDSHEET = 8;

        /// <summary>
        /// 代理人信息
        /// </summary>
        public const uint MDM_GP_AGENTS = 138;
        public const uint ASS_GP_AGENT = 1;//请求代理人信息

        /// <summary>
        /// 房间名和服务器IP
        /// </summary>
        public const uint MDM_GP_CUTNET_ROOMINFO = 139;
        public const uint ASS_GP_CUTNET_GET_ROOMINFO = 0;

        /// <summary>
        /// 道具信息
        /// </summary>
        public const uint MDM_GP_PROP = 140;
        /// <summary>
        /// The values 1 and 2 repeat those of ASS_PROP_GETUSERPROP and ASS_PROP_GETPROPINFO, so
        /// which meaning applies depends on the field or message the number is read from.
        /// </summary>
        public const uint BRD_MSG_BIG = 1;       //大喇叭
        public const uint BRD_MSG_SMALL = 2;       //小喇叭	
        public const uint ASS_PROP_GETUSERPROP = 1;       //得到用户资料
        public const uint ASS_PROP_GETPROPINFO = 2;       //得到道具信息
        public const uint ASS_PROP_BUY = 3;       //购买道具
        public const uint ASS_PROP_GIVE = 4;       //赠送道具
        public const uint ASS_PROP_VIP_CHECKTIME = 5;       //检查VIP时间
        public const uint ASS_PROP_KICKUSER = 6;       //踢人道具
        public const uint ASS_PROP_BIG_BOARDCASE = 7;       //大喇叭广播
        public const uint ASS_PROP_SMALL_BOARDCASE = 8;       //小喇叭广播
        public const uint ASS_PROP_NEW_KICKUSER = 9;		   // 踢人请求
        public const uint ASS_PROP_NEW_KICKISER_INFO = 10;       // 踢人广播
        public const uint ASS_PROP_BUY_NEW = 11;      //购买道具new
        public const uint ASS_PROP_USEPROP = 16;      //使用道具
        public const uint ASS_PROP_RESULT = 17;      //购道信息
        public const uint ASS_PROP_BUY_VIP = 18;      //购买VIP
        public const uint ASS_PROP_GIVE_VIP = 19;      //赠送VIP
        public const uint ASS_PROP_BIG_BOARDCASE_BUYANDUSE = 20;      //购买并且使用大喇叭

        /// <summary>
        /// The result-code sets below reuse the same numbers: 10, 20 and 80 appear in several of
        /// them. A code has to be read against the request it answers.
        /// </summary>
        public const uint DTR_GR_PROP_USE_ERR_PARAM_INVALID = 10;   //道具使用错误
        public const uint DTR_GR_PROP_USE_ERR_UNKNOW = 20;			//道具错误未知道具
        public const uint DTR_GR_PROP_USE_ERR_NOPROP = 30;			//没有道具
        public const uint DTK_GR_PROP_USE_SUCCEED = 80;			//道具使用成功

        public const uint DTK_GP_PROP_BUY_ERROR = 10;	        //购买道具错误
        public const uint DTK_GP_PROP_BUY_NOMONEY = 20;		//金币不够
        /// <summary>
        /// 80 marks a plain purchase success, and 81 marks a purchase that was also used
        /// immediately, as sent for ASS_PROP_BIG_BOARDCASE_BUYANDUSE.
        /// </summary>
        public const uint DTK_GP_PROP_BUY_SUCCEED = 80;	        //购买道具成功
        public const uint DTK_GP_PROP_BUYANDUSE_SUCCEED = 81;	//购买并且使用道具成功

        public const uint DTK_GP_PROP_GIVE_ERROR = 10;         //错误 
        public const uint DTK_GP_PROP_GIVE_NOENOUGH = 20;      //道具不足
        public const uint DTK_GP_PROP_GIVE_FAILEDSEND = 50;    //发送失败
        public const uint DTK_GP_PROP_GIVE_NOTARGETUSER = 60;  //目标用户不存在
        /// <summary>
        /// The two success codes differ by side: 70 goes to the receiver and 80 to the sender of
        /// the same gift.
        /// </summary>
        public const uint DTK_GP_PROP_GIVE_SUCCEED_BEGIVER = 70;   // 被赠送者得到道具
        public const uint DTK_GP_PROP_GIVE_SUCCEED_GIVER = 80;     // 赠送道具成功

        public const uint DTK_GP_VIP_BUY_ERROR = 10;           //错误 
        public const uint DTK_GP_VIP_BUY_NOMONEY = 20;         //道具不足
        public const uint DTK_GR_VIP_BUY_SUCCEED = 30;         // 购买成功
        public const uint DTK_GR_VIP_BUY_NOUSER = 40;          //没有此用户
        public const uint DTK_GR_VIP_GIVE_SUCCESS = 50;        //成功赠送


        //最大广播长度
        public const int MAX_BLOCK_PROP_SIZE = 512;//道具
        /// <summary>
        /// 255 is one less than the 256-byte szMessage buffer in _TAG_BOARDCAST.
        /// </summary>
        public const int BROADCAST_MESSAGE_MAX = 255;				//广播字符量

        /// <summary>
        /// 支付有奖
        /// </summary>
        //交费后领取奖励
        public const uint MainID_Hall_Pay = 143;
        /// <summary>
        /// Main ID 143 carries two assistants: 0 to query the pay-award state and 1 to claim it.
        /// </summary>
        public const uint ASS_GP_GET_PayAwardInfo = 0;
        public const uint ASS_GP_EXCUTE_PayAward = 1;

        /// <summary>
        /// 每日任务
        /// </summary>
        public const uint MDM_GP_MISSION = 144;
        /// <summary>
        /// Under main ID 144, assistant 0 checks missions and 1–4 claim particular awards, so
        /// claims are told apart only by assistant number.
        /// </summary>
        public const uint ASS_GP_MISSION_CHECK = 0;
        public const uint ASS_GP_MISSION_GET_AWARD = 1;
        public const uint ASS_GP_MISSION_FIRST_REGISTER = 2;
        public const uint ASS_GP_MISSION_BIND_PHONE = 3;
        public const uint ASS_GP_MISSION_GET_OTHER_AWARD = 4;

        /// <summary>
        /// 分享有奖
        /// </summary>
        public const uint MDM_GP_SHARED_AWARD = 143;
        /// <summary>
        /// Assistant 0 records the share, 1 checks its state and 2 claims the award.
        /// </summary>
        public const uint ASS_GP_SHARED_AWARD_DO_SHARED = 0;
        public const uint ASS_GP_SHARED_AWARD_CHECK = 1;
        public const uint ASS_GP_SHARED_AWARD_GET = 2;

        //-------------硬件验证返回错误信息
        public const uint ERR_GP_PASS_LIMITED = 7;					//密码受限制
        public const uint ERR_GP_IP_NO_ORDER = 8;						//IP禁止
        public const uint ERR_GP_LIST_PART = 9;						//列表发送
        public const uint ERR_GP_LIST_FINISH = 10;					//列表完成	
        public const uint ERR_GP_USER_LOGON = 11;					//用户已经登录	
        public const uint ERR_GP_USERNICK_EXIST = 12;					// 用户昵称已经存在
        public const uint ERR_GP_USER_BAD = 13;						//帐户出问题	
        public const uint ERR_GP_IP_FULL = 14;						//人太多，IP已经满	
        /// <summary>
        /// Values 15–21 form the machine-lock family: 15 and 17 are success replies for lock and
        /// unlock, and the others are lock failures or states.
        /// </summary>
        public const uint ERR_GP_LOCK_SUCCESS = 15;					//拷机称功
        public const uint ERR_GP_ACCOUNT_HAS_LOCK = 16;				//拷机称功
        public const uint ERR_GP_UNLOCK_SUCCESS = 17;					//拷机称功
        public const uint ERR_GP_NO_LOCK = 18;						//帐户没有拷机
        public const uint ERR_GP_CODE_DISMATCH = 19;					//拷机拷机混失败失败失败
        public const uint ERR_GP_ACCOUNT_LOCKED = 20;					//帐户被拷机
        public const uint ERR_GP_MATHINE_LOCKED = 21;					//物理机被拷机
        public const uint ERR_GP_USER_NOT_EXIST = 30;					//用户不在
        public const uint ERR_GP_USER_OVERDATE = 31;					//用户超时了
        public const uint EXP_GP_ALLO_PARTY = 50;						//分配方出问题
    }
    #region  vip创建房间相关结构体

    /// <summary>
    /// Four single-byte fields come first, then a 1000-byte message, for 1004 bytes in total. As a
    /// class, its buffer is allocated at construction.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public class PC_Client_MSG_GM_S_GameInfo
    {
        public byte bGameStation;							//游戏状态
        public byte bWatchOther;								//允许旁观
        public byte bWaitTime;								//等待时间
        public byte bReserve;								//保留
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1000)]
        public sbyte[] szMessage = new sbyte[1000];		//消息内容
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct MSG_GP_S_BUY_DESK
    {
        public int iUserID;
        /// <summary>
        /// 钻石价格不再写死。具体价格是：(桌子数*人数/2)*9钻石
        /// </summary>
        public int iJewels;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public sbyte[] szGameName;

        public void Init()
        {
            // The name buffer is allocated to its SizeConst of 15, so the struct marshals at its
            // declared size.
            szGameName = new sbyte[15];
        }

    }

    /// <summary>
    /// Two ints and a 20-byte buffer make 28 bytes. iPassWordLen comes before the buffer, so it is
    /// read first and sets how the buffer is interpreted.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct MSG_GP_S_ENTER_VIPDESK
    {
        public int iUserID;
        public int iPassWordLen;		//标记后面参数的类型
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public sbyte[] szInputPassWord;		//传过来的，可以是字符串表示的数字，也可以是直接的数字

        public void Init()
        {
            // Must run before szInputPassWord is written, since the struct leaves the array null.
            szInputPassWord = new sbyte[20];
        }
    }
    #endregion
}
