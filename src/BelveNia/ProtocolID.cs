using UnityEngine;

namespace BelveNia
{
    /// <summary>   协议ID的类型    </summary>
    public class ProtocolID
    {
        //SUB_S(服务器->客户端)
        /// <summary> 游戏配置 </summary>
        public const uint SUB_S_GAME_CONFIG = 100;
        /// <summary> 鱼阵 </summary>
        public const uint SUB_S_FISH_TRACE = 101;
        /// <summary> 鱼阵队列 </summary>
        public const uint SUB_S_FISH_GROUP_TRACE = 102;
        /// <summary> 兑换鱼币 </summary>
        public const uint SUB_S_EXCHANGE_FISHSCORE = 103;
        /// <summary> 用户射击 </summary>
        public const uint SUB_S_USER_FIRE = 104;
        /// <summary> 捕获鱼 </summary>
        public const uint SUB_S_CATCH_FISH = 105;
        /// <summary> 子弹离子 </summary>
        public const uint SUB_S_BULLET_ION_TIMEOUT = 106;
        /// <summary> 锁定消息 </summary>
        public const uint SUB_S_LOCK_TIMEOUT = 107;
        /// <summary> 捕获扫荡鱼 </summary>
        public const uint SUB_S_CATCH_SWEEP_FISH = 108;
        /// <summary> 扫荡鱼结果 </summary>
        public const uint SUB_S_CATCH_SWEEP_FISH_RESULT = 109;
        /// <summary> 击中李逵 </summary>
        public const uint SUB_S_HIT_FISH_LK = 110;
        /// <summary> 切换场景 </summary>
        public const uint SUB_S_SWITCH_SCENE = 111;
        /// <summary> 库存操作结果 </summary>
        public const uint SUB_S_STOCK_OPERATE_RESULT = 112;
        /// <summary> 场景结束 </summary>
        public const uint SUB_S_SCENE_END = 113;
        /// <summary> 捕获扫荡鱼扩展结果 </summary>
        public const uint SUB_S_CATCH_SWEEP_FISH_RESULT_EX = 115;
        /// <summary>系统通知客户端下，使之退出游戏</summary>
        public const uint SUB_S_GAMEOUT = 114;
        /// <summary> 玩家进入 </summary>
        public const uint SUB_S_USER_COME = 120;
        /// <summary> 更新概率信息 </summary>
        public const uint S_C_UPDATE_CONTROL_INFO_SIG = 121;
        /// <summary> 更新个控信息 </summary>
        public const uint S_C_UPDATE_SPECIAL_INFO_SIG = 123;
        /// <summary> 结束个控信息 </summary>
        public const uint S_C_END_SPECIAL_INFO_SIG = 124;
        /// <summary> 更新场景用户概率信息 </summary>
        public const uint S_C_UPDATE_ONLINEUSER_INFO_SIG = 125;
        /// <summary> 开关信息 </summary>
        public const uint S_C_SWITCH_INFO_SIG = 127;
        /// <summary> 鱼点限制倍数信息 </summary>
        public const uint S_C_UPDATE_FISH_NAME_SIG = 128;
        /// <summary> 超端用户配置 </summary>
        public const uint S_C_SUPER_CONFIG_SIG = 129;
        /// <summary> 结束更新场景用户信息 </summary>
        public const uint S_C_END_UPDATE_ONLINEUSER_INFO_SIG = 126;

        //SUB_C(客户端->服务器)
        /// <summary>发射炮弹 </summary>
        public const uint SUB_C_USER_FIRE = 2;
        /// <summary>捕获鱼 </summary>
        public const uint SUB_C_CATCH_FISH = 3;
        /// <summary> 捕获扫荡鱼 </summary>
        public const uint SUB_C_CATCH_SWEEP_FISH = 4;
        /// <summary> 命中鱼.当捕获扫荡鱼，炸弹，闪电等，使用这个消息命中其他鱼 </summary>
        public const uint SUB_C_HIT_FISH_I = 5;
        /// <summary> 库存操作 </summary>
        public const uint SUB_C_STOCK_OPERATE = 6;
        /// <summary> AV 炮弹倍率 </summary>
        public const uint SUB_C_ANDROID_BULLET_MUL = 10;
        /// <summary> 更新概率信息 </summary>
        public const uint C_S_UPDATE_SUPER_INFO_SIG = 11;
        /// <summary> 添加概率信息 </summary>
        public const uint C_S_ADD_CONTROL_INFO_SIG = 12;
        /// <summary> 删除概率信息 </summary>
        public const uint C_S_DELETE_CONTROL_INFO_SIG = 13;
        /// <summary> 添加个控信息 </summary>
        public const uint C_S_ADD_SPECIAL_SIG = 14;
        /// <summary> 删除个控信息 </summary>
        public const uint C_S_DELETE_SPECIAL_SIG = 15;
        /// <summary> 切换概率开关 </summary>
        public const uint C_S_SWITCH_CONTROL_SIG = 16;
        /// <summary> 切换个控开关 </summary>
        public const uint C_S_SWITCH_SPECIAL_SIG = 17;
    }
}
