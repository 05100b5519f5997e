/*
 * Passes a countdown in seconds straight to CountDownUI.
 */
namespace HundredBeef
{
    /// <summary>
    /// 倒计时
    /// </summary>
    public class CountDownUIMgr : Singleton<CountDownUIMgr>
    {
        public void SetCountDownUIData(int time)
        {
            SingletonMono<CountDownUI>.GetInstance.SetCountDownUI(time);
        }
    }
}
