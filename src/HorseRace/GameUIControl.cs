/*
 * Turns the table-state snapshot sent by the server into the shared GameConfig and the visible
 * layout, and shows the wait-for-banker tip and the super-user mark. OnEnable routes four state
 * events to GameStation and two more to WaitNT and SuperUserState; OnDisable removes the same six.
 * GameStation writes every config field first and then drives BetPanelUIControl, BottomUIControl
 * and ResultManager through their static instances, so those components need to have run Awake
 * before a state event arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using EventHandleModel;
using Tools;
using ShareData;

namespace HorseRace
{
    /// <summary>
    /// 游戏主界面：进桌时的游戏状态、倒计时、设置界面、等待上庄提示和超端标记
    /// </summary>
    public class GameUIControl : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it stays null until this component has woken.
        /// </summary>
        public static GameUIControl instance;
        public Text timeText;//倒计时
        public GameObject timeImage;//倒计时背景
        public GameObject setPanel;//设置界面
        public GameObject superUser;//超端标记

        void Awake()
        {
            instance = this;
        }

        public void OnEnable()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_Next, GameStation);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_Free, GameStation);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_Betting, GameStation);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_Opening, GameStation);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_WaitNT, WaitNT);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_SuperUserState, SuperUserState);
        }

        public void OnDisable()
        {
            // Removal is skipped when the event center instance is null, so disabling during
            // teardown does not reach a null instance here.
            if (HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_Next, GameStation);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_Free, GameStation);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_Betting, GameStation);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_Opening, GameStation);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_WaitNT, WaitNT);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_SuperUserState, SuperUserState);
            }
        }

        /// <summary>
        /// 进桌：游戏状态填入配置并刷新界面
        /// </summary>
        public void GameStation(IEvent ive)
        {
            GameStation_Base s;
            GameConfig config = HNSingleton<GameConfig>.Instance;
            // The state code comes from the event type: 1 for betting, 2 for opening, 0 for free
            // or next.
            if (ive is GameStationBetting)
            {
                s = (ive as GameStationBetting).data;
                config.GameState = 1;
            }
            else if (ive is GameStationOpening)
            {
                s = (ive as GameStationOpening).data;
                config.GameState = 2;
            }
            else
            {
                // Any event that is neither betting, opening nor free is read as GameStationNext.
                s = ive is GameStationFree ? (ive as GameStationFree).data : (ive as GameStationNext).data;
                config.GameState = 0;
            }
            IUserInfo UserInfo = HNSingleton<PersonalData>.Instance.UserInfo;
            config.myName = UserInfo.NickName;
            config.iMoney = s.i64PlayerGrade;
            config.iFreeTime = s.byFreeTime;
            config.iBetTime = s.byBetTime;
            config.iSendTime = s.bySendTime;
            config.iRemaindTime = s.byRemaindTime;
            config.iNtStation = s.byNtStation;
            config.iNtWaitList = s.byWaitNtList;
            config.iNtPlayCount = s.iNtPlayCount;
            config.iNtGrade = s.i64NtGrade;
            // This player is banker when the banker seat equals their logic seat, e.g. byNtStation
            // 3 with LogicSeat 3.
            config.iIsNT = s.byNtStation == UserInfo.LogicSeat;
            config.iMultiplys = s.Peilv;

            // The panels are refreshed only after every config field above is set.
            BetPanelUIControl.instance.InitMultiply();
            BetPanelUIControl.instance.InitData();
            BottomUIControl.instance.InitData();
            ResultManager.instance.ShowLuzi(s.byLuziList);
            // The banker always gets ApplyNT and the banker bottom bar; a non-banker gets ApplyNT
            // only when CheckIsApplyNt returns true.
            if (config.iIsNT)
            {
                BetPanelUIControl.instance.ApplyNT();
                BottomUIControl.instance.BeBanker();
            }
            else if (BetPanelUIControl.instance.CheckIsApplyNt())
            {
                BetPanelUIControl.instance.ApplyNT();
            }
            // In betting, the bet panel and timer show for everyone, but the bet base buttons stay
            // hidden for the banker. In other states the bet controls are hidden, and the timer
            // shows in free time but not while opening.
            if (config.GameState == 1)
            {
                if (!config.iIsNT)
                {
                    BetPanelUIControl.instance.ShowBetBaseBtns();
                }
                BetPanelUIControl.instance.ShowBetPanel();
                ShowTimeImage();
            }
            else
            {
                BetPanelUIControl.instance.HideBetBaseBtns();
                BetPanelUIControl.instance.HideBetPanel();
                if (config.GameState == 2)
                {
                    HideTimeImage();
                }
                else
                {
                    ShowTimeImage();
                }
            }
        }

        /// <summary>
        /// 没有庄家，等待玩家上庄
        /// </summary>
        public void WaitNT(IEvent ive)
        {
            TextTip.Instance.ShowTip("等待玩家上庄", true, true, 1f, true);
        }

        /// <summary>
        /// 超端用户标记
        /// </summary>
        public void SuperUserState(IEvent ive)
        {
            // Reads the flag already stored in GameConfig; nothing from the event itself is used.
            superUser.SetActive(HNSingleton<GameConfig>.Instance.isSuper);
        }

        public void HideTimeImage()
        {
            timeImage.SetActive(false);
        }

        public void ShowTimeImage()
        {
            timeImage.SetActive(true);
        }

        /// <summary>
        /// 设置按钮：打开或关上设置界面
        /// </summary>
        public void OpenSetBtnClick()
        {
            // Each click flips the panel relative to its own activeSelf.
            setPanel.SetActive(!setPanel.activeSelf);
        }
    }
}
