using Tools;

namespace ForestPartyGame
{
    /// <summary>
    /// 游戏配置：服务器状态、初始化标志，以及相机的几个固定位置
    /// </summary>
    public class Datacinfig : HNSingleton<Datacinfig>
    {
        /// <summary>
        /// 场景中心（相机看向的点）
        /// </summary>
        public static float[] Center = { 0f, 0f, 0f };
        /// <summary>
        /// 相机下降到舞台前：位置xyz，角度xyz
        /// </summary>
        public static float[] MoveDown = { 0f, 4f, -7f, 25f, 0f, 0f };
        /// <summary>
        /// 相机拉远：位置xyz，角度xyz
        /// </summary>
        public static float[] ZoomOut = { 0f, 12f, -20f, 30f, 0f, 0f };

        /// <summary>
        /// 服务器游戏状态（SeverGameState），游戏信息下发时记录
        /// </summary>
        public byte bgamestate;
        /// <summary>
        /// 场景数据已处理，可以进入游戏场景
        /// </summary>
        public bool InitFinished;
        /// <summary>
        /// 收到开始下注通知，结算界面之后可以进入下一局
        /// </summary>
        public bool IsReadyNextGame;
        /// <summary>
        /// 送灯中途进入时，当前转到第几次
        /// </summary>
        public int CurruntResultIndex;
    }
}
