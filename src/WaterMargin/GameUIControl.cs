/*
 * Drives the main game screen: it opens and closes the back, bank, settings and 4+1 panels, and it
 * shows the money and line count. While the component is enabled it listens on the EventCenter for
 * Game_Begin and Game_agree. Game_Begin sets GameConfig's GameState to 1 and clears changeState,
 * which the GameStateUIControl phase methods set back to true. Game_agree resets the money and
 * copies the line count from the event. Destroying the component also destroys the GameConfig
 * singleton.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WaterMargin
{
    /// <summary>
    /// UI管理
    /// </summary>
    public class GameUIControl : MonoBehaviour
    {
        #region 变量定义
        /// <summary>
        /// Set in Awake so that other code can reach this component.
        /// </summary>
        public static GameUIControl instance;

        public GameObject backPanel;

        public GameObject bankPanel;

        public Text myMoneyText;

        public Text winMoneyText;

        public GameObject setPanel;

        public GameObject superPanel;

        public GameObject superBtn;

        public Text LineCount;
        #endregion

        #region 基本方法
        /// <summary>
        /// The instance is assigned before the audio and game-info calls, which need
        /// WaterMarginAudioManager.instance and GameLogicTable.Instance to already exist.
        /// </summary>
        private void Awake()
        {
            instance = this;
            WaterMarginAudioManager.instance.PlayBackgroundAudio();
            GameLogicTable.Instance.SendGameInfo();
            GameLogicTable.Instance.ToString();
        }

        /// <summary>
        /// Registration in OnEnable is paired with removal in OnDisable, so the handlers are only
        /// subscribed while the component is active.
        /// </summary>
        public void OnEnable()
        {
            AddEventListener();
        }

        public void OnDisable()
        {
            RemoveEventListener();
        }

        void OnDestroy()
        {
            GameConfig.Instance.DestroySelf();
        }

        private void AddEventListener()
        {
            //开始旋转
            EventHandleModel.EventCenter.Instance.AddEventListener(GameEventID.Game_Begin, GameBeginFun, false);
            //协商结果
            EventHandleModel.EventCenter.Instance.AddEventListener(GameEventID.Game_agree, GameAgree, false);

        }

        private void RemoveEventListener()
        {
            // The null check allows removal to run even when the event center is already gone.
            // Adding listeners has no such check.
            if (EventHandleModel.EventCenter.Instance != null)
            {
                EventHandleModel.EventCenter.Instance.RemoveEventListener(GameEventID.Game_Begin, GameBeginFun);
                EventHandleModel.EventCenter.Instance.RemoveEventListener(GameEventID.Game_agree, GameAgree);
            }
        }

        #endregion

        #region 逻辑控制修改界面

        /// <summary>
        /// 监听开始旋转
        /// </summary>
        public void GameBeginFun(EventHandleModel.IEvent evt)
        {
            // Clearing changeState marks that a spin has started. The next ChangeTo call on
            // GameStateUIControl sets it back to true.
            GameConfig.Instance.GameState = 1;
            GameConfig.Instance.changeState = false;
        }

        /// <summary>
        /// 监听游戏开始
        /// </summary>
        public void GameAgree(EventHandleModel.IEvent evt)
        {
            // The Game_agree event has to carry a GameStationArgee. With any other type, model is
            // null and the next read of model.data throws.
            GameStationArgee model = evt as GameStationArgee;

            GameConfig.Instance.iMoney = 0;
            // For example, an iLineCount of 9 becomes BetLineNum 9, and the LineCount label then
            // shows "9".
            GameConfig.Instance.BetLineNum = model.data.iLineCount;

            ShowSuperBtn(GameConfig.Instance.isSuper);

            LineCount.text = GameConfig.Instance.BetLineNum.ToString();

        }

        /// <summary>
        /// This method only ever shows the button and never hides it. A false value leaves it in
        /// its current state.
        /// </summary>
        public void ShowSuperBtn(bool isSuper)
        {
            if (isSuper)
            {
                superBtn.SetActive(true);
            }
        }

        /// <summary>
        /// Copies the current iMoney and iWinMoney values into the labels. Nothing here calls it
        /// automatically, so callers must call it after changing those values.
        /// </summary>
        public void SetMoney()
        {
            myMoneyText.text = GameConfig.Instance.iMoney.ToString();
            winMoneyText.text = GameConfig.Instance.iWinMoney.ToString();
        }

        #endregion

        #region 公用功能面板
        /// <summary>
        /// 打开一般模式操作面板回到比赛大厅
        /// </summary>
        public void BackBtnFun()
        {
            backPanel.SetActive(true);
        }

        /// <summary>
        /// 关闭退出面板
        /// </summary>
        public void CloseBackFun()
        {
            backPanel.SetActive(false);
        }

        /// <summary>
        /// 退出用户界面
        /// </summary>
        void QuitGame()
        {
            // The return to the hall runs before GameLogicTable destroys itself.
            UIQuitGameControl.Instance.gameReturnHall();
            GameLogicTable.Instance.DestroySelf();
        }

        /// <summary>
        /// 确定退出到大厅
        /// </summary>
        public void SureBackFun()
        {
            // QuitGame is handed to UIShowBox along with the confirmation text, so quitting goes
            // through that dialog instead of happening immediately.
            UIShowBox.Instance.ShowBoxMsg("确定退出到大厅？", QuitGame, null, false);
        }
        /// <summary>
        /// 4+1 模式挑战按钮
        /// </summary>
        public void SuperBtnFun()
        {
            superPanel.gameObject.SetActive(true);
        }

        /// <summary>
        /// 关闭4+1模式界面
        /// </summary>
        public void CloseSuperBtnFun()
        {
            superPanel.gameObject.SetActive(false);
        }

        public void OpenBankFun()
        { }

        /// <summary>
        /// 关闭银行功能面板
        /// </summary>
        public void CloseBankFun()
        {
            bankPanel.SetActive(false);
        }

        /// <summary>
        /// 打开设置面板
        /// </summary>
        public void SetBtnFun()
        {
            setPanel.SetActive(true);
        }

        /// <summary>
        /// 关闭设置面板
        /// </summary>
        public void CloseSetPanelFun()
        {
            setPanel.SetActive(false);
        }

        public void HelpBtnFun()
        {
        }
        #endregion

        /// <summary>
        /// Checks every frame and re-activates the super button whenever isSuper is set, even if
        /// the button was hidden after ShowSuperBtn ran.
        /// </summary>
        void Update()
        {
            if (GameConfig.Instance.isSuper)
                if (!superBtn.activeSelf)
                    superBtn.SetActive(true);
        }
    }
}
