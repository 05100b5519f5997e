/*
 * Runs one race round. Awake asks GameLogicTable for game info and starts the waiting music. When
 * the send-card event arrives, PlayGame sets GameState to 2 and the send-time countdown, locks and
 * hides the bet panel, splits the winning byte into two horse codes and stores speeds and ranks.
 * GameBegin then calls MajiuControl.GameBegin, and one second later BeginLater starts the horses
 * and the background scroll, whose end calls GameEnd. The remaining methods are button handlers
 * for settings, sound and returning to the hall.
 */
using UnityEngine;
using EventHandleModel;
using Tools;
using Object = UnityEngine.Object;
using DG.Tweening;

namespace HorseRace
{
    class GameControl : MonoBehaviour
    {
        public static GameControl instance;
        private GameObject backPanel;//退出界面

        /// <summary>
        /// Taken from the low four bits of byWinPrize in PlayGame and passed to HorseUIControl in
        /// BeginLater.
        /// </summary>
        private int firstCode;//第一个跑马
        /// <summary>
        /// Taken from the high four bits of byWinPrize.
        /// </summary>
        private int secondCode;//第二个跑马
        void Awake()
        {
            instance = this;
            GameLogicTable.Instance.SendGameInfo();
            GameLogicTable.Instance.ToString();
            HorseRaceAudioManager.instance.PlayWaitBackgroundAudio();//开始游戏背景音效
            FindMyChild();
        }
        public void FindMyChild()
        {
            backPanel = transform.parent.FindChild("UI/BackPanel").gameObject;
        }
        public void OnEnable()
        {
            AddEventListener();
        }

        public void OnDisable()
        {
            RemoveEventListener();
        }
        private void AddEventListener()
        {
            //开始游戏
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_BeginSendCard, PlayGame);
        }
        private void RemoveEventListener()
        {
            if (HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_BeginSendCard, PlayGame);
            }
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        public void PlayGame(IEvent evt)
        {
            HNSingleton<GameConfig>.Instance.iRemaindTime = HNSingleton<GameConfig>.Instance.iSendTime;
            HNSingleton<GameConfig>.Instance.GameState = 2;
            GameUIControl.instance.HideTimeImage();
            BetPanelUIControl.instance.HideBetBaseBtns();
            BetPanelUIControl.instance.HideBetPanel();

            // The event must be a GameBeginSendCard; otherwise b is null and the reads below
            // throw.
            GameBeginSendCard b = evt as GameBeginSendCard;
            // Splits the byte into two 4-bit values: for 0x35 the mask gives firstCode 5, and 0x30
            // divided by 16 gives secondCode 3.
            firstCode = (int)(b.data.byWinPrize & 0x0F);
            secondCode = (int)(b.data.byWinPrize & 0xF0);
            secondCode = secondCode / 16;
            HNSingleton<GameConfig>.Instance.speeds = b.data.speeds;
            HNSingleton<GameConfig>.Instance.ranks = b.data.ranks;
            //直接开前两个
            GameBeginBtFun();
        }

        /// <summary>
        /// 游戏结束
        /// </summary>
        public void GameEnd()
        {
            HorseUIControl.instance.GameEnd();
            MajiuControl.instance.GameEnd();
        }

        /// <summary>
        /// 开始游戏按钮方法
        /// </summary>

        public void GameBeginBtFun()
        {
            GameBegin();
        }

        /// <summary>
        /// 开始游戏
        /// </summary>

        public void GameBegin()
        {
            MajiuControl.instance.GameBegin();
            // Invoke calls BeginLater by name after one second, so renaming that method stops the
            // race from starting.
            Invoke("BeginLater",1f);
        }


        //马跑开始
        public void BeginLater()
        {
            HorseRaceAudioManager.instance.PlayRunAudio();
            HorseRaceAudioManager.instance.PlayGameBackgroundAudio();
            HorseUIControl.instance.GameBegin(firstCode, secondCode);
            // BgControl.Begin starts the 15 s scroll, whose completion leads back to GameEnd.
            BgControl.instance.Begin();
        }

        /// <summary>
        /// 设置按钮方法
        /// </summary>
        public void OpenSetBtnFun()
        {
            GameUIControl.instance.OpenSetBtnClick();
        }

        /// <summary>
        /// 关闭音乐按钮方法
        /// </summary>
        public void CloseMusicBtnFun()
        {
            SetPanelControl.instance.CloseMusic();
        }

        /// <summary>
        /// 打开音乐按钮方法
        /// </summary>
        public void OpenMusicBtnFun()
        {
            SetPanelControl.instance.OpenMusic();
        }

        /// <summary>
        /// 关闭音效按钮方法
        /// </summary>
        public void CloseSoundBtnFun()
        {
            SetPanelControl.instance.CloseSound();
        }

        /// <summary>
        /// 打开音效按钮方法
        /// </summary>
        public void OpenSoundBtnFun()
        {
            SetPanelControl.instance.OpenSound();
        }

        /// <summary>
        /// 返回大厅
        /// </summary>
        void BackToHall()
        {
            // Resets the shared config before returning to the hall and destroying the logic
            // table.
            HNSingleton<GameConfig>.Instance.InitData();
            UIQuitGameControl.Instance.gameReturnHall();
            GameLogicTable.Instance.DestroySelf();
        }

        /// <summary>
        /// 返回大厅按钮方法
        /// </summary>
        public void BackToHallBtnFun()
        {
            // Leaving is offered only in GameState 0, the free phase set by BeginFree; during
            // betting (1) or the race (2), the back panel is shown instead.
            if (HNSingleton<GameConfig>.Instance.GameState != 0)
            {
                ShowBackPanel();
                return;
            }
            UIShowBox.Instance.ShowBoxMsg("确定退出到大厅？", BackToHall, null);
        }

        /// <summary>
        /// 显示退出界面
        /// </summary>
        public void ShowBackPanel()
        {
            backPanel.SetActive(true);
        }

        /// <summary>
        /// 退出界面确定按钮
        /// </summary>
        public void BackPanelSureFun()
        {
            backPanel.SetActive(false);
        }
    }
}
