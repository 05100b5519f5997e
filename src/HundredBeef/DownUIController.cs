/*
 * Handles the bottom-bar buttons by forwarding each click to another singleton. The flag
 * GameConfig.isKai records whether the bottom-left panel is shown, and every toggle flips it after
 * swapping the panel and its button. The coin-type buttons store a chip index from 0 to 5 in
 * GameConfig and then highlight that choice.
 */
using UnityEngine;

namespace HundredBeef
{
    public class DownUIController : SingletonMono<DownUIController>
    {
        /// <summary>
        /// Pages the LuziInfoUIMgr view back by one step. LuziRightBtn pages forward with +1.
        /// </summary>
        public void LuziLeftBtn()
        {
            Singleton<LuziInfoUIMgr>.GetInstance.SetLuziInfoUIData(-1);
        }

        public void LuziRightBtn()
        {
            Singleton<LuziInfoUIMgr>.GetInstance.SetLuziInfoUIData(1);
        }

        /// <summary>
        /// Sets the flag and then toggles, so the argument means "the panel is shown now". true
        /// hides the panel and leaves isKai false, while false shows the panel and leaves isKai
        /// true. GameUIController uses this to force a known state at round start and at the
        /// waiting phase.
        /// </summary>
        public void DownUILeftUIOn_OffClicked(bool isKai)
        {
            Singleton<GameConfig>.GetInstance.isKai = isKai;
            DownUILeftUIOn_OffClicked();
        }

        /// <summary>
        /// Branches on the stored flag and then writes the opposite value. Two calls in a row
        /// therefore return the panel to where it started.
        /// </summary>
        public void DownUILeftUIOn_OffClicked()
        {
            if (Singleton<GameConfig>.GetInstance.isKai)
            {
                SingletonMono<DownUILeftBg>.GetInstance.HideDownUILeftBG();
                SingletonMono<DownUILeftUIOn_Off>.GetInstance.ShowKaiBtn();

                Singleton<GameConfig>.GetInstance.isKai = false;
            }
            else
            {
                SingletonMono<DownUILeftBg>.GetInstance.ShowDownUILeftBG();
                SingletonMono<DownUILeftUIOn_Off>.GetInstance.ShowGuanBtn();

                Singleton<GameConfig>.GetInstance.isKai = true;
            }
        }

        /// <summary>
        /// All six coin handlers write the index first and then pass the stored value back in. The
        /// effect always matches what GameConfig holds.
        /// </summary>
        public void CoinTypeBtn0()
        {
            Singleton<GameConfig>.GetInstance.iChouMaType = 0;
            SingletonMono<DownUIRightBg>.GetInstance.ShowCoinTypeEffect(Singleton<GameConfig>.GetInstance.iChouMaType);
        }
        public void CoinTypeBtn1()
        {
            Singleton<GameConfig>.GetInstance.iChouMaType = 1;
            SingletonMono<DownUIRightBg>.GetInstance.ShowCoinTypeEffect(Singleton<GameConfig>.GetInstance.iChouMaType);
        }
        public void CoinTypeBtn2()
        {
            Singleton<GameConfig>.GetInstance.iChouMaType = 2;
            SingletonMono<DownUIRightBg>.GetInstance.ShowCoinTypeEffect(Singleton<GameConfig>.GetInstance.iChouMaType);
        }
        public void CoinTypeBtn3()
        {
            Singleton<GameConfig>.GetInstance.iChouMaType = 3;
            SingletonMono<DownUIRightBg>.GetInstance.ShowCoinTypeEffect(Singleton<GameConfig>.GetInstance.iChouMaType);
        }
        public void CoinTypeBtn4()
        {
            Singleton<GameConfig>.GetInstance.iChouMaType = 4;
            SingletonMono<DownUIRightBg>.GetInstance.ShowCoinTypeEffect(Singleton<GameConfig>.GetInstance.iChouMaType);
        }
        public void CoinTypeBtn5()
        {
            Singleton<GameConfig>.GetInstance.iChouMaType = 5;
            SingletonMono<DownUIRightBg>.GetInstance.ShowCoinTypeEffect(Singleton<GameConfig>.GetInstance.iChouMaType);
        }
    }
}
