/*
 * Shows the current banker's name, currency, winnings and round count on a UI panel, refreshed
 * from game events. Awake looks up the child Image and Text components by name, publishes the
 * instance through the static Intance field and subscribes handlers to the shared EventCenter.
 * OnDestroy unsubscribes the same handlers. Each state handler turns the banker's seat into a user
 * through GameLogicTable and passes that user's values to ShowUserInfoUI, which writes them to the
 * cached Text fields. A no-banker notice with seat -1 clears the panel instead.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Baccarat
{
    public class BankerInfoUI : MonoBehaviour
    {

        /// <summary>
        /// Child widgets cached in Awake. This happens before AddListener subscribes the handlers
        /// that write to them.
        /// </summary>
        Image RankerHeadPortraitImg;
        Text RankerNameText;
        Text RankerGameCurrencyText;
        Text RankerAchievementText;
        Text GameNumber;

        /// <summary>
        /// Used by ShakeUIMode, which does nothing while this is null.
        /// </summary>
        Animator Ani;


        public Transform hideTag;
        public Transform showTag;

        /// <summary>
        /// Set in Awake, so other code can reach this panel statically. If several instances wake,
        /// the last one wins.
        /// </summary>
        public static BankerInfoUI Intance;


        /// <summary>
        /// Starts true, so a first ShowUIFun call returns without change.
        /// </summary>
        bool isShowing=true;


        private void Awake()
        {
            //**********************个人信息部分***********************

            Transform tr = transform.FindChild("RankerHeadPortrait_Img");
            // Each block looks up a child by its exact name and then its component, and logs an
            // error when either is missing. The names must match the prefab hierarchy.
            if (tr == null)
            {
                Debug.LogError("No Such Object");
            }
            RankerHeadPortraitImg = tr.GetComponent<Image>();
            if (RankerHeadPortraitImg == null)
            {
                Debug.LogError("No Such  Component");
            }

            tr = transform.FindChild("RankerName_Text");
            if (tr == null)
            {
                Debug.LogError("No Such Object");
            }
            RankerNameText = tr.GetComponent<Text>();
            if (RankerNameText == null)
            {
                Debug.LogError("No Such  Component");
            }

            tr = transform.FindChild("RankerGameCurrency_Text");
            if (tr == null)
            {
                Debug.LogError("No Such Object");
            }
            RankerGameCurrencyText = tr.GetComponent<Text>();
            if (RankerGameCurrencyText == null)
            {
                Debug.LogError("No Such  Component");
            }

            tr = transform.FindChild("RankerAchievement_Text");
            if (tr == null)
            {
                Debug.LogError("No Such Object");
            }
            RankerAchievementText = tr.GetComponent<Text>();
            if (RankerAchievementText == null)
            {
                Debug.LogError("No Such  Component");
            }

            tr = transform.FindChild("RankerGameNumber_Text");
            if (tr == null)
            {
                Debug.LogError("No Such Object");
            }
            GameNumber = tr.GetComponent<Text>();
            if (GameNumber == null)
            {
                Debug.LogError("No Such  Component");
            }

            // Published before subscribing, so Intance is already set when any handler runs.
            Intance = this;

            AddListener();
        }

        /// <summary>
        /// Eight event IDs map to eight handlers. RemoveListener must list the same pairs, so that
        /// nothing stays subscribed after this object is destroyed.
        /// </summary>
        void AddListener()
        {
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.GameStationBase, GameStationWaitNextFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.GameStationBet, GameStationBetFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.GameStationSendCard, GameStationSendCardFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.GameStationShowWin, GameStationShowWinFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.ApplyZhuangResult, ApplyZhuangResultFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.NoNtStation, NoNtStationFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.NoticeXiaZhu, NoticeXiaZhuFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(DataEventID.GameResult, GameResultFun);
        }

        void RemoveListener()
        {

            // The event center can be null here, for example during teardown, so unsubscribing is
            // skipped rather than calling into a missing instance.
            if (Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance == null)
            {
                return;
            }
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationBase, GameStationWaitNextFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationBet, GameStationBetFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationSendCard, GameStationSendCardFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationShowWin, GameStationShowWinFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.ApplyZhuangResult, ApplyZhuangResultFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.NoNtStation, NoNtStationFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.NoticeXiaZhu, NoticeXiaZhuFun);
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(DataEventID.GameResult, GameResultFun);
        }
        private void OnDestroy()
        {
            RemoveListener();
        }


        /// <summary>
        /// Handles the base station event: the banker seat iNtStation is resolved to a user, and
        /// that user's nickname is shown with the payload's money, winnings and play count.
        /// </summary>
        void GameStationWaitNextFun(EventHandleModel.IEvent e)
        {
            GameStationBase_Event _event = (e as GameStationBase_Event);

            ShareData.IUserInfo userInfo = GameLogicTable.Instance.GetUserByDeskStation(_event.data.iNtStation);
            // An empty seat yields null, and the panel keeps whatever it showed last.
            if (userInfo == null)
            {

                return;
            }

            ShowUserInfoUI(-1, userInfo.NickName, _event.data.i64NtMoney.ToString(), _event.data.i64NtWinMoney.ToString(), _event.data.iNtPlayCount);

        }

        /// <summary>
        /// Same flow as GameStationWaitNextFun, reading the banker fields of the bet-phase payload.
        /// </summary>
        void GameStationBetFun(EventHandleModel.IEvent e)
        {
            GameStationBet_Event _event = (e as GameStationBet_Event);


            ShareData.IUserInfo userInfo = GameLogicTable.Instance.GetUserByDeskStation(_event.data.iNtStation);
            if (userInfo == null)
            {

                return;
            }

            ShowUserInfoUI(-1, userInfo.NickName, _event.data.i64NtMoney.ToString(), _event.data.i64NtWinMoney.ToString(), _event.data.iNtPlayCount);
        }

        /// <summary>
        /// Same flow, using the send-card payload's banker fields.
        /// </summary>
        void GameStationSendCardFun(EventHandleModel.IEvent e)
        {
            GameStationSendCard_Event _event = (e as GameStationSendCard_Event);

            ShareData.IUserInfo userInfo = GameLogicTable.Instance.GetUserByDeskStation(_event.data.iNtStation);
            if (userInfo == null)
            {

                return;
            }

            ShowUserInfoUI(-1, userInfo.NickName, _event.data.i64NtMoney.ToString(), _event.data.i64NtWinMoney.ToString(), _event.data.iNtPlayCount);


        }
        /// <summary>
        /// Same flow, using the show-win payload's banker fields.
        /// </summary>
        void GameStationShowWinFun(EventHandleModel.IEvent e)
        {
            GameStationShowWin_Event _event = (e as GameStationShowWin_Event);

            ShareData.IUserInfo userInfo = GameLogicTable.Instance.GetUserByDeskStation(_event.data.iNtStation);
            if (userInfo == null)
            {

                return;
            }

            ShowUserInfoUI(-1, userInfo.NickName, _event.data.i64NtMoney.ToString(), _event.data.i64NtWinMoney.ToString(), _event.data.iNtPlayCount);


        }

        //申请上庄结果
        void ApplyZhuangResultFun(EventHandleModel.IEvent e)
        {
            // This payload carries the new banker seat in iNowNtStation. Its winnings field is
            // i64NtWin and its round count is iZhuangBaShu, and they fill the same panel slots as
            // in the other handlers.
            ApplyZhuangResult_Event _event = (e as ApplyZhuangResult_Event);

            ShareData.IUserInfo userInfo = GameLogicTable.Instance.GetUserByDeskStation(_event.data.iNowNtStation);
            if (userInfo == null)
            {

                return;
            }

            ShowUserInfoUI(-1, userInfo.NickName, _event.data.i64NtMoney.ToString(), _event.data.i64NtWin.ToString(), _event.data.iZhuangBaShu);

        }

        //无庄家
        void NoNtStationFun(EventHandleModel.IEvent e)
        {
            NoNtStation_Event _event = (e as NoNtStation_Event);

            //无庄
            if (_event.data.iNowNtStation == -1)
            {
                // Seat -1 means there is no banker. ShowUserInfoUI with all defaults blanks every
                // text, and the state panel is switched to its Default entry.
                ShowUserInfoUI();
                StateUI.Intance.StateShow((int)StateUI.HowToPlay.Default);
                return;
            }

            // Otherwise the seated banker is shown the same way as in the other handlers.
            ShareData.IUserInfo userInfo = GameLogicTable.Instance.GetUserByDeskStation(_event.data.iNowNtStation);
            if (userInfo == null)
            {

                return;
            }


            ShowUserInfoUI(-1, userInfo.NickName, _event.data.i64NtMoney.ToString(), _event.data.i64NtWinMoney.ToString(), _event.data.iNtPlayCount);

        }

        //通知玩家下庄
        void NoticeXiaZhuFun(EventHandleModel.IEvent e)
        {
            // Refreshes the panel from the banker seat and figures carried by the step-down
            // notice.
            NoticeXiaZhu_Event _event = (e as NoticeXiaZhu_Event);

            ShareData.IUserInfo userInfo = GameLogicTable.Instance.GetUserByDeskStation(_event.data.iNowNtStation);


            if (userInfo == null)
            {

                return;
            }

            ShowUserInfoUI(-1, userInfo.NickName, _event.data.i64NtMoney.ToString(), _event.data.i64NtWinMoney.ToString(), _event.data.iNtPlayCount);

        }


        //游戏结果
        void GameResultFun(EventHandleModel.IEvent e)
        {
            GameResult_Event _event = (e as GameResult_Event);
        }

        /// <summary>
        /// Plays the "baidong" state on Ani when an Animator is set.
        /// </summary>
        public void ShakeUIMode()
        {
            if (Ani != null)
            {
                Ani.Play("baidong");
            }
        }


        /// <summary>
        /// Writes the given strings straight to the text fields. Called with no arguments, it
        /// blanks name, currency and achievement. A round count of 0 shows nothing rather than "0":
        /// gameNum 5 shows "5", and gameNum 0 leaves the text empty.
        /// </summary>
        void ShowUserInfoUI(int imageID = -1, string name = "", string gameCurrency = "", string achievement = "", int gameNum = 0)
        {

            RankerNameText.text = name;
            RankerGameCurrencyText.text = gameCurrency;
            RankerAchievementText.text = achievement;
            if (gameNum == 0)
            {
                GameNumber.text = string.Empty;
            }
            else
            {
                GameNumber.text = gameNum.ToString();
            }
        }

        /// <summary>
        /// ShowUIFun and HideUIFun only flip isShowing. Each returns early when the flag already
        /// holds the requested value.
        /// </summary>
        public void ShowUIFun()
        {
            if (isShowing)
            {
                return;
            }
            isShowing = true;
        }

        public void HideUIFun()
        {
            if (isShowing == false)
            {
                return;
            }
            isShowing = false;
        }
    }
}
