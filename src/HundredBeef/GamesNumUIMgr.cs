/*
 * Forwards the two counters, in the same order, to the GamesNumUI instance; it keeps no state of
 * its own.
 */
namespace HundredBeef
{
    /// <summary>
    /// 游戏圈数和局数
    /// </summary>
    public class GamesNumUIMgr : Singleton<GamesNumUIMgr>
    {
        public void SetGamesNumUIData(int iGameCount, int iGameBeen)
        {
            SingletonMono<GamesNumUI>.GetInstance.SetGamesNumUI(iGameCount, iGameBeen);
        }
    }
}
