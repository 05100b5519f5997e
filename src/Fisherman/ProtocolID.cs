namespace Fisherman
{
    /// <summary>
    /// 捕获鱼命令信息
    /// </summary>
    public class ProtocolID
    {
        /// <summary>
        /// 游戏配置
        /// </summary>
		public const uint SUB_S_GAME_CONFIG = 100;
        /// <summary>
        /// 鱼跟踪
        /// </summary>
        public const uint SUB_S_FISH_TRACE = 101;
        /// <summary>
        /// 鱼组跟踪
        /// </summary>
        public const uint SUB_S_FISH_GROUP_TRACE = 102;
        /// <summary>
        /// 兑换鱼币
        /// </summary>
        public const uint SUB_S_EXCHANGE_FISHSCORE = 103;

        /// <summary>
        /// 发射子弹
        /// </summary>
        public const uint SUB_S_USER_FIRE = 104;

        /// <summary>
        /// 捕获鱼
        /// </summary>
        public const uint SUB_S_CATCH_FISH = 105;

        /// <summary>
        /// 子弹超时
        /// </summary>
        public const uint SUB_S_BULLET_ION_TIMEOUT = 106;

        /// <summary>
        /// 锁定超时
        /// </summary>
        public const uint SUB_S_LOCK_TIMEOUT = 107;

        /// <summary>
        /// 炸弹炸鱼
        /// </summary>
        public const uint SUB_S_CATCH_SWEEP_FISH = 108;

        /// <summary>
        /// 炸弹结果
        /// </summary>
        public const uint SUB_S_CATCH_SWEEP_FISH_RESULT = 109;

        /// <summary>
        /// 击中鱼  
        /// </summary>
        public const uint SUB_S_HIT_FISH_LK = 110;

      
        /// <summary>
        /// 场景切换
        /// </summary>
        public const uint SUB_S_SWITCH_SCENE = 111;

        /// <summary>
        /// 请求服务器上下分
        /// </summary>
        public const uint SUB_S_STOCK_OPERATE_RESULT = 112;

        /// <summary>
        /// 场景结束
        /// </summary>
        public const uint SUB_S_SCENE_END = 113;

		//广播炸弹结果
		public const uint SUB_S_CATCH_SWEEP_FISH_RESULT_EX = 115;
		//服务端强行让客户端退出
		public const uint SUB_S_GAMEOUT = 114;
		//用户进入游戏
		public const uint SUB_S_USER_COME = 120;

		//------增加接口-----------------------
		//控制信息
		public const uint S_C_UPDATE_CONTROL_INFO_SIG = 121;
		//特殊信息
		public const uint S_C_UPDATE_SPECIAL_INFO_SIG = 122;
		//在线人数信息
		public const uint S_C_UPDATE_ONLINEUSER_INFO_SIG = 123;
		//金币场开关信息
		public const uint S_C_SWITCH_INFO_SIG = 124;
		//鱼的昵称信息
		public const uint S_C_UPDATE_FISH_NAME_SIG = 125;
        //管理员信息
        public const uint S_C_SUPER_CONFIG_SIG = 126;
        //在线人数信息更新结束
		public const uint S_C_END_UPDATE_ONLINEUSER_INFO_SIG = 127;
		#region 客户端发给服务器

		/// <summary>
		/// Client-to-server IDs start here. Like the server IDs above, each value is the assistant
		/// ID in the packet head, so it must match the server's table. The two directions use
		/// separate ranges: 2 to 17 here, against 100 to 127 above.
		/// </summary>
		public const uint SUB_C_USER_FIRE = 2;
        public const uint SUB_C_CATCH_FISH = 3;
        public const uint SUB_C_CATCH_SWEEP_FISH = 4;
        public const uint SUB_C_HIT_FISH_I = 5;
        /// <summary>
        /// 请求服务器上下分
        /// </summary>
        public const uint SUB_C_STOCK_OPERATE = 6;
		public const uint SUB_C_ANDROID_BULLET_MUL = 10;

		//客户端向服务器是请求 超端信息
		public const uint C_S_UPDATE_SUPER_INFO_SIG = 11;
		//客户端添加控制信息
		public const uint C_S_ADD_CONTROL_INFO_SIG = 12;
		//客户端删除控制信息
		public const uint C_S_DELETE_CONTROL_INFO_SIG = 13;
		//客户端添加特殊信息
		public const uint C_S_ADD_SPECIAL_SIG= 14;
		//客户端删除特殊信息
		public const uint C_S_DELETE_SPECIAL_SIG = 15;
		//开关大小开
		public const uint C_S_SWITCH_CONTROL_SIG=16;
		//开关特殊开
		public const uint C_S_SWITCH_SPECIAL_SIG=17;
		#endregion
	
    }
}
