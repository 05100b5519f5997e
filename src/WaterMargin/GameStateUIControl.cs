/*
 * Keeps the game's control buttons in step with each round phase: waiting, betting, marquee,
 * result, big-or-small, finish and the XiaFen mode. Each ChangeTo method sets the interactable
 * flags for a fixed set of buttons and leaves the rest as the previous phase left them, so the
 * final state depends on the order of calls. Every method except ChangeToXiaFen then sets
 * GameConfig.Instance.changeState to true. Other code reaches the component through the static
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;
using EventHandleModel;

namespace WaterMargin
{
    /// <summary>
    /// UIManager视图状态控制
    /// 包括通用的UI界面，公用控制面板的状态切换
    /// </summary>
    public class GameStateUIControl : MonoBehaviour
    {
        #region 变量定义
        /// <summary>
        /// Assigned in Awake. If more than one instance exists, the last one to wake is the one
        /// kept.
        /// </summary>
        public static GameStateUIControl instance;
        public Button BeginButton;
        public Button StopButton;
        public Button BigOrSmallButton;
        public Button AutoButton;
        public Button HandButton;
        public Button GetMoneyButton;
        public Button BetButton;
        public Button ShangFenButton;
        public Button XiaFenButton;
        #endregion
        #region 基础信息
        private void Awake()
        {
            instance = this;
        }
        #endregion

        #region 等待开始
        /// <summary>
        /// Disables all nine buttons, so no input is possible until a later phase turns some back
        /// on.
        /// </summary>
        public void ChangeToWait()
        {
            BeginButton.interactable = false;
            BigOrSmallButton.interactable = false;
            StopButton.interactable = false;
            AutoButton.interactable = false;
            HandButton.interactable = false;
            GetMoneyButton.interactable = false;
            ShangFenButton.interactable = false;
            XiaFenButton.interactable = false;
            BetButton.interactable = false;
            GameConfig.Instance.changeState = true;
        }
        #endregion
        #region 旋转等待
        /// <summary>
        /// Only three buttons are touched here, so Begin, Stop and the others keep whatever state
        /// the previous phase gave them.
        /// </summary>
        public void ChangeToBet()
        {
            ShangFenButton.interactable = true;
            BetButton.interactable = true;
            BigOrSmallButton.interactable = false;
            GameConfig.Instance.changeState = true;
        }

        /// <summary>
        /// During the marquee only Stop, Hand and ShangFen are clickable, and every other button is
        /// switched off.
        /// </summary>
        public void ChangeToMarquee()
        {
            BeginButton.interactable = false;
            StopButton.interactable = true;
            BigOrSmallButton.interactable = false;
            GetMoneyButton.interactable = false;
            AutoButton.interactable = false;
            HandButton.interactable = true;
            BetButton.interactable = false;
            ShangFenButton.interactable = true;
            XiaFenButton.interactable = false;
            GameConfig.Instance.changeState = true;
        }

        /// <summary>
        /// Hand, ShangFen and XiaFen are left unchanged, so they keep the values set by
        /// ChangeToMarquee when that ran before.
        /// </summary>
        public void ChangeToResult()
        {
            BeginButton.interactable = false;
            StopButton.interactable = false;
            BetButton.interactable = false;
            GetMoneyButton.interactable = false;
            AutoButton.interactable = false;
            BigOrSmallButton.interactable = false;
            GameConfig.Instance.changeState = true;
        }
        #endregion
        
        #region 押注
        /// <summary>
        /// 进入押注状态
        /// </summary>
        public void ChangeToBigOrSmall()
        {
            BigOrSmallButton.interactable = true;
            // Auto play overrides the line above. With IsAuto true the button ends up disabled,
            // and otherwise it stays enabled.
            if (GameConfig.Instance.IsAuto)
            {
                BigOrSmallButton.interactable = false;
            }
            GetMoneyButton.interactable = true;
            AutoButton.interactable = true;
            HandButton.interactable = true;
            BeginButton.interactable = false;
            BetButton.interactable = false;
            GameConfig.Instance.changeState = true;
        }
        #endregion
        #region 水果机游戏结束
        /// <summary>
        /// Reopens Begin, Bet, XiaFen, Auto and Hand for the next round. Stop and ShangFen are not
        /// touched here.
        /// </summary>
        public void ChangeToFinish()
        {
            XiaFenButton.interactable = true;
            BetButton.interactable =  true;
            AutoButton.interactable = true;
            HandButton.interactable = true;
            BeginButton.interactable = true;
            BigOrSmallButton.interactable = false;
            GetMoneyButton.interactable = false;
            GameConfig.Instance.changeState = true;
        }
        #endregion
        #region 下分模式按钮状态
        /// <summary>
        /// ShangFen is the only button left enabled. Unlike the other phase methods, this one does
        /// not set GameConfig.Instance.changeState.
        /// </summary>
        public void ChangeToXiaFen()
        {
            BeginButton.interactable = false;
            BigOrSmallButton.interactable = false;
            StopButton.interactable = false;
            AutoButton.interactable = false;
            HandButton.interactable = false;
            GetMoneyButton.interactable = false;
            ShangFenButton.interactable = true;
            XiaFenButton.interactable = false;
            BetButton.interactable = false;
        }
        #endregion
    }
}
