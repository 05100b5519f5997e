/*
 * Handlers for the top bar. The back button only opens the GameBackUI confirmation, the bank
 * button opens BankUI, and SurReturnHall is the call that actually leaves for the lobby.
 */
using UnityEngine;

namespace HundredBeef
{
    /// <summary>
    /// 上方按钮：返回（先确认）和银行
    /// </summary>
    public class UpUIController : SingletonMono<UpUIController>
    {
        public void GameBackBtnClicked()
        {
            SingletonMono<GameBackUI>.GetInstance.ShowSelf();
        }

        public void BankBtnClicked()
        {
            SingletonMono<BankUI>.GetInstance.ShowBankUI();
        }

        /// <summary>
        /// 确认后离开桌子回大厅
        /// </summary>
        public void SurReturnHall()
        {
            UIQuitGameControl.Instance.gameReturnHall();
        }
    }
}
