using System;
using System.Runtime.InteropServices;
using HNPlat;
using UnityEngine;

namespace LanbeLia
{
    /// <summary>
    /// Plain managed struct with no layout attributes, so it is not part of any fixed-size wire
    /// format below.
    /// </summary>
    public struct dravovik
    {
        /// <summary>
        /// Managed string reference; the struct cannot be marshalled as a fixed-size block as it
        /// stands.
        /// </summary>
        public string name;
        public int age;
    }

    #region UserInfoForGame
    //用户信息（游戏开始时，所有玩家的信息）
    [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
    public struct UserInfoForGame
    {
        /// <summary>
        /// 玩家昵称
        /// </summary> 	
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)] public sbyte[] szNickName;
        /// <summary>
        /// 玩家持有的金币数目
        /// </summary> 	
        public Int64 i64Money;
        /// <summary>
        /// 玩家ID
        /// </summary> 	
        public int dwUserID;
        /// <summary>
        /// 玩家IP地址
        /// </summary> 	
        public Int64 dwUserIP;
        /// <summary>
        /// 头像标志
        /// </summary> 	
        public int bLogoID;
        /// <summary>
        /// 玩家性别(1：男；0：女)
        /// </summary> 	
        public byte bBoy;
        /// <summary>
        /// 是否机器人
        /// </summary> 	
        public byte bIsRobot;
        /// <summary>
        /// 游戏管理员
        /// </summary> 	
        public byte bGameMaster;
        /// <summary>
        /// 玩家座位号
        /// </summary> 	
        public byte bDeskNO;
        /// <summary>
        /// 用户状态
        /// </summary> 	
        public byte bDeskStation;
        /// <summary>
        /// 所在城市
        /// </summary> 	
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)] public sbyte[] szCity;
    }
    #endregion
}
