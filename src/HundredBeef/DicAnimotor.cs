/*
 * Forwards the end of the dice animation to DicMode by calling its ShowPNumber method.
 */
using UnityEngine;

namespace HundredBeef
{
    /// <summary>
    /// 骰子摇完结束动画执行完毕后调用的逻辑
    /// </summary>
    public class DicAnimotor : SingletonMono<DicAnimotor>
    {
        public void AnimotorJieSu()
        {
            SingletonMono<DicMode>.GetInstance.ShowPNumber();
        }
    }
}
