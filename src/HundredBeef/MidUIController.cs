/*
 * Handles clicks in the mid-screen dialogs: the return-to-hall confirmation, the super-user
 * control panel and the bank dialog. Each handler forwards to another singleton. Only the
 * super-set click builds and sends a request itself, and only during the betting state.
 */
using ShareData;
using UnityEngine;
using UnityEngine.UI;


namespace HundredBeef
{
    public class MidUIController : SingletonMono<MidUIController>
    {
        public void GameBackUIYesClicked()
        {
            // Closes the dialog before the return to the hall starts.
            SingletonMono<GameBackUI>.GetInstance.HideSelf();

            SingletonMono<UpUIController>.GetInstance.SurReturnHall();
        }

        public void GameBackUINoClicked()
        {
            SingletonMono<GameBackUI>.GetInstance.HideSelf();
        }

        public void GameSuperSetClicked()
        {
            // Outside GS_PLACE_JETTON, the failure text is shown with an instruction added, and
            // nothing is sent.
            if(Singleton<GameConfig>.GetInstance.iState != (int)GameState.GS_PLACE_JETTON)
            {
                SingletonMono<SuperUserUI>.GetInstance.SetNoteText(Singleton<GameConfig>.GetInstance.superSetFail + "请在下注状态下控制。");
                return;
            }
            // Called before supersWin is read below.
            SingletonMono<SuperUserUI>.GetInstance.GetSuperUserInfoData();
            TagSuperSet tagSuperSet;
            tagSuperSet = new TagSuperSet();
            // The player's logic seat is narrowed to a byte for the request.
            tagSuperSet.byStation = (byte)PersonalData.Instance.UserInfo.LogicSeat;
            tagSuperSet.iAreaContrl = Singleton<GameConfig>.GetInstance.supersWin;

            GameLogicTable.Instance.SuperSet(tagSuperSet);
        }

        public void GameSuperNoClicked()
        {
            SingletonMono<SuperUserUI>.GetInstance.HideSuperUI();
        }

        public void GameSuperShield()
        {
            SingletonMono<SuperUserUI>.GetInstance.GetSuperShield();
        }

        public void BankUIYClicked()
        {
            SingletonMono<BankUI>.GetInstance.ClickOk();
        }

        public void BankUINClicked()
        {
            SingletonMono<BankUI>.GetInstance.HideBankUI();
        }

        public void BankUIToggleClicked()
        {
            SingletonMono<BankUI>.GetInstance.BankCheckOut_In();
        }

        public void BankUIAddMoneyBtnClicked(string money)
        {
            // The button's string argument must be a plain integer, because long.Parse throws on
            // any other text or on a value outside the long range.
            SingletonMono<BankUI>.GetInstance.AddInputMoney(long.Parse(money));
        }

    }

}
