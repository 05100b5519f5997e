/*
 * Keeps the local player's name, balance, winnings and hit rate on screen at a baccarat table,
 * driven by events instead of polling. Awake caches the four Text fields and the head Image by
 * child name, stores itself in the static Instance and subscribes six handlers with the shared
 * EventCenter, and OnDestroy removes them again. Four game-station handlers and the result handler
 * look up the local seat and rewrite every text through ShowSelfInfoUI, which also parses the
 * balance into selfLong. The bet handler instead subtracts the player's own stakes from selfLong,
 * so the shown balance drops between those full refreshes.
 */
using ShareData;
using UnityEngine;
using UnityEngine.UI;
using EventHandleModel;
using Tools;

namespace Baccarat
{

    public class UserInfoUI : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so other code reaches GetSelfMoney and GetSelfName through this; with
        /// several instances the last one to wake wins.
        /// </summary>
        public static UserInfoUI Instance;

        /// <summary>
        /// 用户头像
        /// </summary>
        private Image UserHeadPortraitImg;

        private Text UserNameText;
        private Text UserGameCurrencyText;
        private Text UserAchievementText;
        private Text UserHitRateText;
        void Awake()
        {
            Instance = this;

            // FindChild matches an exact name among direct children only, so renaming a child in
            // the hierarchy requires changing the matching string here.
            Transform tr = transform.FindChild("UserHead_Img");
            if (tr == null)
            {
                Debug.LogError("No Such Object");
            }
            UserHeadPortraitImg = tr.GetComponent<Image>();
            if (UserHeadPortraitImg == null)
            {
                Debug.LogError("No Such  Component");
            }

            tr = transform.FindChild("UserName_Text");
            if (tr == null)
            {
                Debug.LogError("No Such Object");
            }
            UserNameText = tr.GetComponent<Text>();
            if (UserNameText == null)
            {
                Debug.LogError("No Such  Component");
            }


            tr = transform.FindChild("UserGameCurrency_Text");
            if (tr == null)
            {
                Debug.LogError("No Such Object");
            }
            UserGameCurrencyText = tr.GetComponent<Text>();
            if (UserGameCurrencyText == null)
            {
                Debug.LogError("No Such  Component");
            }

            tr = transform.FindChild("UserAchievement_Text");
            if (tr == null)
            {
                Debug.LogError("No Such Object");
            }
            UserAchievementText = tr.GetComponent<Text>();
            if (UserAchievementText == null)
            {
                Debug.LogError("No Such  Component");
            }

            tr = transform.FindChild("UserHitRate_Text");
            if (tr == null)
            {
                Debug.LogError("No Such Object");
            }
            UserHitRateText = tr.GetComponent<Text>();
            if (UserHitRateText == null)
            {
                Debug.LogError("No Such  Component");
            }

            // Runs after every field is assigned, so no handler can fire while the cached texts
            // are still unset.
            AddListener();

        }

        void AddListener()
        {
            // Each event ID is bound to one handler, and RemoveListener must pass the same method
            // groups for the unsubscription to match.
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationBase, GameStationWaitNextFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationBet, GameStationBetFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationSendCard, GameStationSendCardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationShowWin, GameStationShowWinFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.UserNoteData, GameBetBack);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameResult, GameResultFun);
        }

        void RemoveListener()
        {
            // When the EventCenter instance is null, unsubscribing is skipped instead of
            // dereferencing it.
            if (Tools.HNBehaviourSingleton<EventCenter>.Instance == null)
                return;
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationBase, GameStationWaitNextFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationBet, GameStationBetFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationSendCard, GameStationSendCardFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationShowWin, GameStationShowWinFun);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.UserNoteData, GameBetBack);
            Tools.HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameResult, GameResultFun);
        }

        void OnDestroy()
        {
            RemoveListener();
        }

        void GameStationWaitNextFun(IEvent e)
        {

            // These four station handlers show the same fields and always reset the hit rate to
            // "0.00%"; only GameResultFun supplies a real rate.
            GameStationBase_Event evt = e as GameStationBase_Event;


            // The seat lookup is a guard: if no player sits at the local LogicSeat, the error is
            // logged and the UI is left unchanged.
            IUserInfo iUserInfo = GameLogicTable.Instance.GetUserByDeskStation(HNSingleton<PersonalData>.Instance.UserInfo.LogicSeat);
            if (iUserInfo == null)
            {
                Debug.LogError("This position has no player information");
                return;
            }
            // i64MyMoney becomes both the shown balance and, through ShowSelfInfoUI, the cached
            // selfLong.
            ShowSelfInfoUI(iUserInfo.NickName, evt.data.i64MyMoney.ToString(), evt.data.i64UserWin.ToString(), "0.00%", -1);
        }
        void GameStationBetFun(IEvent e)
        {
            GameStationBet_Event evt = e as GameStationBet_Event;

            IUserInfo iUserInfo = GameLogicTable.Instance.GetUserByDeskStation(HNSingleton<PersonalData>.Instance.UserInfo.LogicSeat);
            if (iUserInfo == null)
            {
                Debug.LogError("This position has no player information");
                return;
            }
            ShowSelfInfoUI(iUserInfo.NickName, evt.data.i64MyMoney.ToString(), evt.data.i64UserWin.ToString(), "0.00%", -1);
        }
        void GameStationSendCardFun(IEvent e)
        {
            GameStationSendCard_Event evt = e as GameStationSendCard_Event;

            IUserInfo iUserInfo = GameLogicTable.Instance.GetUserByDeskStation(HNSingleton<PersonalData>.Instance.UserInfo.LogicSeat);
            if (iUserInfo == null)
            {
                Debug.LogError("This position has no player information");
                return;
            }
            ShowSelfInfoUI(iUserInfo.NickName, evt.data.i64MyMoney.ToString(), evt.data.i64UserWin.ToString(), "0.00%", -1);
        }
        void GameStationShowWinFun(IEvent e)
        {
            GameStationShowWin_Event evt = e as GameStationShowWin_Event;

            IUserInfo iUserInfo = GameLogicTable.Instance.GetUserByDeskStation(HNSingleton<PersonalData>.Instance.UserInfo.LogicSeat);
            if (iUserInfo == null)
            {
                Debug.LogError("This position has no player information");
                return;
            }
            ShowSelfInfoUI(iUserInfo.NickName, evt.data.i64MyMoney.ToString(), evt.data.i64UserWin.ToString(), "0.00%", -1);
        }

        void GameBetBack(IEvent e)
        {
            UserNoteResult_Event evt = e as UserNoteResult_Event;

            IUserInfo iUserInfo = GameLogicTable.Instance.GetUserByDeskStation(HNSingleton<PersonalData>.Instance.UserInfo.LogicSeat);
            if (iUserInfo == null)
            {
                Debug.LogError("This position has no player information");
                return;
            }

            // Bet notifications arrive for every seat; only stakes from the local seat change the
            // balance, e.g. selfLong 1000 and i64Money 200 give 800 on screen, with winnings and
            // rate untouched.
            if (evt.data.byDeskStation == HNSingleton<PersonalData>.Instance.UserInfo.LogicSeat)
            {
                selfLong = selfLong - evt.data.i64Money;
                UserGameCurrencyText.text = selfLong.ToString();
            }


        }
        void GameResultFun(IEvent e)
        {
            GameResult_Event evt = e as GameResult_Event;

            IUserInfo iUserInfo = GameLogicTable.Instance.GetUserByDeskStation(HNSingleton<PersonalData>.Instance.UserInfo.LogicSeat);
            if (iUserInfo == null)
            {
                Debug.LogError("This position has no player information");
                return;
            }
            // fUserPercent is a fraction; multiplying by 100 and casting to int truncates it, so
            // 0.456 becomes "45%", with no decimals unlike the "0.00%" default.
            ShowSelfInfoUI(iUserInfo.NickName, evt.data.i64UserMoney.ToString(), evt.data.i64UserWin.ToString(), (int)(evt.data.fUserPercent * 100) + "%", -1);

        }

        /// <summary>
        /// Cached balance, 0 until the first station or result event; ShowSelfInfoUI overwrites it
        /// and GameBetBack lowers it.
        /// </summary>
        long selfLong = 0;

        /// <summary>
        /// Returns the cached value, which may already have local bet deductions applied before the
        /// next station or result event resets it.
        /// </summary>
        public long GetSelfMoney
        {
            get
            {

                return selfLong;
            }
        }


        /// <summary>
        /// Read straight from the Text, so it returns whatever the label held before the first
        /// ShowSelfInfoUI call.
        /// </summary>
        public string GetSelfName
        {
            get
            {
                return UserNameText.text;
            }
        }


        /// <summary>
        /// Every caller passes the balance as a long's ToString, so the parse below round-trips it
        /// exactly.
        /// </summary>
        void ShowSelfInfoUI(string NickName, string selfMoney, string winMoney, string rate = "0.00%", int imageID = -1)
        {
            //显示自己的名字和游戏币和胜利局数和胜率，等数据
            UserNameText.text = NickName;
            UserGameCurrencyText.text = selfMoney;
            UserAchievementText.text = winMoney;
            UserHitRateText.text = rate;
            // Runs after the texts are set, so a non-numeric selfMoney would throw here with the
            // labels already updated.
            selfLong = long.Parse(selfMoney);
        }
    }
}
