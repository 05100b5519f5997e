/*
 * Stores the state in GameConfig.iState before drawing it, so the area click handlers check bets
 * against the newest state.
 */
namespace HundredBeef
{
    /// <summary>
    /// 游戏状态：记下当前状态（下注、超端设置都按它判断）并显示
    /// </summary>
    public class StateUIMgr : Singleton<StateUIMgr>
    {
        public void SetStateUIData(int state)
        {
            Singleton<GameConfig>.GetInstance.iState = state;
            SingletonMono<StateUI>.GetInstance.SetStateUI(state);
        }
    }
}
