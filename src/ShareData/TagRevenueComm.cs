using UnityEngine;

namespace ShareData
{
public enum CommercerType
{
	/// <summary>
	/// -1 stands for no commerce role; the real roles start at 0.
	/// </summary>
	none = -1,
	Nomal   = 0,    //普通员工
	Creater = 1,    //创建员工
	Manager = 2,    //区域经理
}
#region 接口
/// <summary>
/// 商户信息接口
/// </summary>
public interface ICommercer
{
	bool IsJoinCommerce{get;}       //是否加入商会

	/// <summary>
	/// Only meaningful when IsJoinCommerce is true.
	/// </summary>
	uint CommerceID{get;}           //商会标识

	CommercerType RoleType{get;}    //角色类型
}

/// <summary>
/// 户信息接口
/// </summary>
public interface IHallInfo
{
	/// <summary>
	/// Setters here allow the profile to be edited locally, while identity fields such as RealName
	/// and IDCardNo are read-only.
	/// </summary>
	string MobileNo{set;get;}         //手机号
	
	string TML_SN{get;}             //硬件序列号		
	
	string MD5PassWord{get;}         //密码
	
	string Signature{set;get;}        //签名
	
	string RealName{get;}            //真实姓名
	
	string IDCardNo{get;}            //身份证号码
	
	string QQNo{set;get;}            //Q  Q号码
	
	string Nationality{set;get;}     //国籍
	
	string Province{set;get;}        //省份
	
	string City{set;get;}            //城市
	
	/// <summary>
	/// Stored as a string so leading zeros are kept.
	/// </summary>
	string ZipCode{set;get;}         //邮编
	
	string Email{set;get;}           //邮箱
	
	string Address{set;get;}         //地址
	
	string Schooling{set;get;}       //学历
	
	string TelNo{set;get;}           //手机
	
	string MSNAccount{set;get;}      //MSN账号
	
	bool IsLockMatchine{set;get;}    //是否锁定机器
	
	bool IsBindMobile{set;get;}      //绑定手机
	
	bool IsAllowedAddingFriend{set;get;} //是否可以添加好友
	
	bool IsTourist{set;get;}         //是否游客
	
	bool IsSigned{set;get;}          //是否签到
	
	bool IsGetVipAward{set;get;}     //是否领取了VIP奖励
}


/// <summary>
/// 场景信息接口
/// </summary>
public interface IKindInfo
{
	string kindName{get;}    //游戏名
	
	uint KindID{get;}    //游戏标识  

	//打印函数
	string ToString();
}

/// <summary>
/// 游戏信息接口
/// </summary>
public interface INameInfo
{
	uint KindID{get;}    //游戏标识  
	
	//游戏信息
	uint NameID{get;}    //名字标识
	
	string GameName{get;}    //游戏名称
	
	string Version{get;}   //游戏版本
	
	uint OnLineCount{get;}   //在线人数
	
	bool IsBuyRoom{get;}   //是否定制用户


    string ToString();
}

/// <summary>
/// 房间信息接口
/// </summary>
public interface IRoomInfo
{ 
	/// <summary>
	/// Settable counts and ids let room entries be updated in place.
	/// </summary>
	uint GameType{set;get;} //游戏类型
	
	uint GameKindID{set;get;} //游戏标识号
	
	uint NameID{set;get;} //游戏ID号
	
	uint RoomID{set;get;} //房间ID号
	
	uint OnlineCount{set;get;} //在线人数
	
	
	
	uint VirtualUserCount{set;get;} //扩展字段，标示当前房间的虚拟用户人数
	
	uint MatchBeginPeopleCount{get;} //比赛等待开始的人数
	
    int MatchId { get; }

	uint DeskUserCount{get;} //桌子用户数量
	
	uint DeskCount{get;} //游戏桌数量
	
	uint MaxPeople{get;} 	//最大玩家数
	uint ServicePort{get;}			//游戏端口
	
	string ServiceIP{get;} 	//游戏IP
	string RoomName{get;}			//房间名字
	
	
	uint RoomRule{get;} //房间规则 
	
	
	/// <summary>
	/// The room base stake is in cents.
	/// </summary>
	int BasePoint{get;} //房间倍率 单位(分）	(房间底分)
	
	/// <summary>
	/// Entry requires a balance above this and below GoldMaxPoint.
	/// </summary>
	uint GoldLessPint{get;} //玩家进入此房间需大于的最小金币数量
	
	uint GoldMaxPoint{get;} //玩家进入此房间需小于的最大金币数量
	
	uint RoomTax{get;} //房间税收

    bool IsBuyRoom { get; }

	/// <summary>
	/// Note the lowercase name: this is a separate member, not an override of ToString.
	/// </summary>
	string toString();

    
}
#endregion 

#region 类
/// <summary>
/// 桌子状态
/// </summary>
public enum E_DeskStation : byte
{
 
    /// <summary>
    /// Values 1, 2 and 4 are distinct bits, while 255 sets them all and is used only as the invalid
    /// marker.
    /// </summary>
    DESK_NORMAL    = 0, //桌子动静态改变
	DESK_LOCK		= 1,
    DESK_VIRTUAL = 2, //桌子虚拟性
    DESK_PLAYING = 4, //桌子是否开始游戏
    DESK_INVALID = 255    //桌子全部无效
}
#endregion
}
