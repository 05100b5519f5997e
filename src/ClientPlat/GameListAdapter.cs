using GameAdapter;
using ShareData;
using Tools;

namespace ClientPlat
{
    /// <summary>
    /// 游戏与大厅的适配：游戏使用的房间网络、游戏是否已安装
    /// </summary>
    public class GameListAdapter : HNSingleton<GameListAdapter>
    {
        /// <summary>
        /// 是否带大厅运行
        /// </summary>
        public static bool isWithHall = false;

        /// <summary>
        /// 当前游戏使用的房间网络
        /// </summary>
        private ISocketSevice socketSevice;

        public ISocketSevice GetSocketSevice()
        {
            return socketSevice;
        }

        public void SetSocketSevice(ISocketSevice sevice)
        {
            socketSevice = sevice;
        }

        /// <summary>
        /// 游戏是否已经安装
        /// </summary>
        public bool IsInstalledGame(uint nameId)
        {
            return IsInstalledGame((int)nameId);
        }

        public bool IsInstalledGame(int nameId)
        {
            return AssetsManager.GameManager.Instance.IsFinishedGame(nameId);
        }

        /// <summary>
        /// 游戏是否有更新
        /// </summary>
        public bool isUpdateGameAvailable(int nameId)
        {
            return false;
        }

        /// <summary>
        /// 游戏是否有vip房间（购买房间）
        /// </summary>
        public bool IsBuyRoom(uint nameId)
        {
            INameInfo game = GameInfoModule.Instance.FindGameNameByNameID(nameId);
            return game != null && game.IsBuyRoom;
        }
    }
}
