/*
 * Acts as the single meeting point between the hall and a game. It holds the room socket service
 * that the game talks through and answers questions about a game's downloaded content by name id.
 * The installed and update checks both run over one bundle list that GameBundles rebuilds on each
 * call: the loading icon, room and desk bundles, then the game's resource bundles. The VIP-room
 * check looks the game up in GameInfoModule instead.
 */
using System.Collections.Generic;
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

        /// <summary>
        /// Returns null until SetSocketSevice has been called; after that it returns the service
        /// that was set last.
        /// </summary>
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
            // The cast runs unchecked by default, so a uint above int.MaxValue wraps to a negative
            // id before the lookup.
            return IsInstalledGame((int)nameId);
        }

        /// <summary>
        /// TrueForAll requires every bundle to exist locally and to have finished writing. A single
        /// bundle that is only partly written makes the whole game count as not installed.
        /// </summary>
        public bool IsInstalledGame(int nameId)
        {
            // 进入游戏要用的资源包（加载图标、房间、桌子、游戏资源）都已下载完成
            return GameBundles(nameId).TrueForAll(b => AssetsManager.AssetManager.Instance.CheckLocalAssetExits(b) && AssetsManager.AssetManager.Instance.isWritingFinished(b));
        }

        /// <summary>
        /// 游戏是否有更新
        /// </summary>
        public bool isUpdateGameAvailable(int nameId)
        {
            // Exists stops at the first bundle that reports a newer version, so one outdated
            // bundle is enough to return true.
            return GameBundles(nameId).Exists(AssetsManager.AssetManager.Instance.CheckLatestAssetAvailbale);
        }

        private static List<string> GameBundles(int nameId)
        {
            // The order is fixed: loading icon, room and desk bundles first, then every resource
            // bundle appended after them.
            List<string> bundles = new List<string> { AssetBundleStr.GetGameLoadingIconBundle(nameId), AssetBundleStr.GetRoomBundle(nameId), AssetBundleStr.GetDeskBundle(nameId) };
            bundles.AddRange(AssetBundleStr.GetGameResourceBundles(nameId));
            return bundles;
        }

        /// <summary>
        /// 游戏是否有vip房间（购买房间）
        /// </summary>
        public bool IsBuyRoom(uint nameId)
        {
            // An unknown name id yields false instead of throwing.
            INameInfo game = GameInfoModule.Instance.FindGameNameByNameID(nameId);
            return game != null && game.IsBuyRoom;
        }
    }
}
