/*
 * Drives the Baccarat table UI from EventCenter events and sends the player's actions to
 * GameLogicTable. State shared across handlers lives in the GameConfig singleton (timers, per-area
 * limits, the betting and banker flags, the chosen chip) and in the last-shown areaAllNote and
 * myNote arrays. Init must run first: it finds the child objects, wires the buttons and
 * subscribes. Station events restore the full state, while NoticeXiaZhu, SendCard, ShowWinAreas
 * and GameResult step through the phases using the timers the stations stored.
 */
using UnityEngine;
using UnityEngine.UI;
using EventHandleModel;
using ShareData;
using Tools;

namespace Baccarat
{
    /// <summary>
    /// The table's UI: banker, own and settlement panels, the phase display, the chips and the 8 bet
    /// areas (0 庄, 1 庄天王, 2 庄对子, 3 闲, 4 闲天王, 5 闲对子, 6 和, 7 同点和), the banker
    /// apply/quit buttons, the road map and the super user panel.
    /// </summary>
    public class GameUI : MonoBehaviour
    {
        public static GameUI Instance;

        /// <summary>
        /// 筹码面值
        /// </summary>
        public static readonly long[] ChipValues = { 100, 1000, 10000, 100000, 1000000, 5000000 };

        SettleMentUI settleMentUI;
        Text LuziText;
        GameObject SuperPanel;
        Text SuperResultText;

        Text[] AllNoteTexts = new Text[8];
        Text[] MyNoteTexts = new Text[8];
        GameObject[] WinImgs = new GameObject[8];

        /// <summary>
        /// These are the totals currently displayed. BetFun checks limits against areaAllNote, and
        /// UserNoteFun keeps myNote when another seat bets.
        /// </summary>
        long[] areaAllNote = new long[8];
        long[] myNote = new long[8];

        public void Init()
        {
            transform.FindChild("BankerInfo").GetComponent<BankerInfoUI>();
            transform.FindChild("UserInfo").GetComponent<UserInfoUI>();
            transform.FindChild("State").GetComponent<StateUI>();
            settleMentUI = transform.FindChild("SettleMent").GetComponent<SettleMentUI>();
            // Stays hidden until GameResultFun shows it; NoticeXiaZhuFun hides it again.
            settleMentUI.gameObject.SetActive(false);
            LuziText = transform.FindChild("Luzi_Text").GetComponent<Text>();

            for (int i = 0; i < ChipValues.Length; i++)
            {
                // Copying the loop index gives each listener its own value; capturing i directly
                // would make every chip use 6, the value i has after the loop.
                int index = i;
                transform.FindChild("Chips/Chip" + i).GetComponent<Button>().onClick.AddListener(() => ChooseChip(index));
            }
            for (int i = 0; i < 8; i++)
            {
                int area = i;
                // The prefab needs Areas/Area0 to Area7, each with AllNote_Text, MyNote_Text and
                // Win children; if one is missing, FindChild returns null and Init throws.
                Transform tr = transform.FindChild("Areas/Area" + i);
                tr.GetComponent<Button>().onClick.AddListener(() => BetFun(area));
                AllNoteTexts[i] = tr.FindChild("AllNote_Text").GetComponent<Text>();
                MyNoteTexts[i] = tr.FindChild("MyNote_Text").GetComponent<Text>();
                WinImgs[i] = tr.FindChild("Win").gameObject;
                // Win markers and the super panel start hidden until events turn them on.
                WinImgs[i].SetActive(false);
            }

            // 1 applies for banker and 0 quits, matching bShangZhuang.
            transform.FindChild("ApplyZhuang_Btn").GetComponent<Button>().onClick.AddListener(() => ApplyZhuangFun(1));
            transform.FindChild("QuitZhuang_Btn").GetComponent<Button>().onClick.AddListener(() => ApplyZhuangFun(0));

            SuperPanel = transform.FindChild("Super").gameObject;
            SuperPanel.SetActive(false);
            SuperResultText = SuperPanel.transform.FindChild("Result_Text").GetComponent<Text>();
            SuperPanel.transform.FindChild("Zhuang_Btn").GetComponent<Button>().onClick.AddListener(() => SuperSetFun(1));
            SuperPanel.transform.FindChild("Xian_Btn").GetComponent<Button>().onClick.AddListener(() => SuperSetFun(2));
            SuperPanel.transform.FindChild("He_Btn").GetComponent<Button>().onClick.AddListener(() => SuperSetFun(3));

            AddListener();
        }

        void AddListener()
        {
            // Each id maps to one handler; the station ids restore state and the rest follow the
            // round.
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationBase, GameStationWaitNextFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationBet, GameStationBetFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationSendCard, GameStationSendCardFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameStationShowWin, GameStationShowWinFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.NoticeXiaZhu, NoticeXiaZhuFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.NoNtStation, NoNtStationFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.ApplyZhuangResult, ApplyZhuangResultFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.UserNoteData, UserNoteFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.SendCard, SendCardFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.ShowWinAreas, ShowWinAreasFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameResult, GameResultFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.IsSuperUser, IsSuperUserFun);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.SuperUserSetData, SuperUserSetDataFun);
        }

        void RemoveListener()
        {
            // Removal is skipped when EventCenter's instance is null. The list below must match
            // AddListener id for id.
            if (HNBehaviourSingleton<EventCenter>.Instance == null)
                return;
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationBase, GameStationWaitNextFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationBet, GameStationBetFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationSendCard, GameStationSendCardFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameStationShowWin, GameStationShowWinFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.NoticeXiaZhu, NoticeXiaZhuFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.NoNtStation, NoNtStationFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.ApplyZhuangResult, ApplyZhuangResultFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.UserNoteData, UserNoteFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.SendCard, SendCardFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.ShowWinAreas, ShowWinAreasFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.GameResult, GameResultFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.IsSuperUser, IsSuperUserFun);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.SuperUserSetData, SuperUserSetDataFun);
        }

        void OnDestroy()
        {
            RemoveListener();
        }

        int SelfSeat
        {
            // Compared with the desk stations and banker seats in events to pick out this player's
            // own data.
            get { return HNSingleton<PersonalData>.Instance.UserInfo.LogicSeat; }
        }

        #region 断线重回
        /// <summary>
        /// What every station carries: the timers, the banker limit, who is banker and the road.
        /// </summary>
        void SetStation(int xiaZhuTime, int kaiPaiTime, int freeTime, int showWinTime, long limit, int ntStation, LuziData[] luzi)
        {
            // Every station handler calls this first, so the timers and the road are refreshed
            // before the phase-specific data.
            GameConfig config = HNSingleton<GameConfig>.Instance;
            config.iXiaZhuTime = xiaZhuTime;
            config.iKaiPaiTime = kaiPaiTime;
            config.iFreeTime = freeTime;
            config.iShowWinTime = showWinTime;
            config.iShangZhuangLimitMoney = limit;
            // The banker flag is recomputed from the station, so BetFun refuses bets while this
            // player is banker.
            config.isSelf_Z = ntStation == SelfSeat;
            // Betting is closed here; only GameStationBetFun reopens it, after this call.
            config.IsXiaZhuTime = false;
            ShowLuzi(luzi);
        }

        void GameStationWaitNextFun(IEvent e)
        {
            GameStationBase data = (e as GameStationBase_Event).data;
            SetStation(data.iXiaZhuTime, data.iKaiPaiTime, data.iFreeTime, data.iShowWinTime, data.i64ShangZhuangLimit, data.iNtStation, data.TLuziData);
            // The idle station carries no notes, so every area shows zero.
            ShowNotes(new long[8], new long[8]);
            // With no banker (-1) the Default phase is shown, otherwise Free.
            StateUI.Intance.StateShow((int)(data.iNtStation == -1 ? StateUI.HowToPlay.Default : StateUI.HowToPlay.Free));
            StateUI.Intance.SetTime(data.iRemainTime);
        }

        void GameStationBetFun(IEvent e)
        {
            GameStation_Bet data = (e as GameStationBet_Event).data;
            SetStation(data.iXiaZhuTime, data.iKaiPaiTime, data.iFreeTime, data.iShowWinTime, data.i64ShangZhuangLimit, data.iNtStation, data.TLuziData);
            // BetFun checks every later bet in this round against this array.
            HNSingleton<GameConfig>.Instance.lAreaMaxZhu = data.i64AreaMaxZhu;
            // Set after SetStation, which would otherwise leave betting closed.
            HNSingleton<GameConfig>.Instance.IsXiaZhuTime = true;
            ShowNotes(data.i64AreaAllNote, data.i64UserAllNote);
            StateUI.Intance.StateShow((int)StateUI.HowToPlay.XiaZhu);
            StateUI.Intance.SetTime(data.iRemainTime);
        }

        void GameStationSendCardFun(IEvent e)
        {
            GameStation_SendCard data = (e as GameStationSendCard_Event).data;
            SetStation(data.iXiaZhuTime, data.iKaiPaiTime, data.iFreeTime, data.iShowWinTime, data.i64ShangZhuangLimit, data.iNtStation, data.TLuziData);
            ShowNotes(data.i64AreaAllNote, data.i64UserAllNote);
            // The send-card station shows the KaiPai phase with the notes, leaving the win markers
            // as they were.
            StateUI.Intance.StateShow((int)StateUI.HowToPlay.KaiPai);
            StateUI.Intance.SetTime(data.iRemainTime);
        }

        void GameStationShowWinFun(IEvent e)
        {
            GameStation_ShowWin data = (e as GameStationShowWin_Event).data;
            SetStation(data.iXiaZhuTime, data.iKaiPaiTime, data.iFreeTime, data.iShowWinTime, data.i64ShangZhuangLimit, data.iNtStation, data.TLuziData);
            ShowNotes(data.i64AreaAllNote, data.i64UserAllNote);
            // Of the station handlers, only this one sets the win markers.
            ShowWinAreas(data.byWinAreas);
            StateUI.Intance.StateShow((int)StateUI.HowToPlay.ShowWin);
            StateUI.Intance.SetTime(data.iRemainTime);
        }
        #endregion

        #region 游戏流程
        //游戏开始，开始下注
        void NoticeXiaZhuFun(IEvent e)
        {
            S_C_GameBegin data = (e as NoticeXiaZhu_Event).data;
            GameConfig config = HNSingleton<GameConfig>.Instance;
            config.isSelf_Z = data.iNowNtStation == SelfSeat;
            config.lAreaMaxZhu = data.i64AreaMaxZhu;
            config.IsXiaZhuTime = true;
            settleMentUI.gameObject.SetActive(false);
            // A fresh round clears the win markers and notes and hides last round's settlement.
            ShowWinAreas(new byte[8]);
            ShowNotes(new long[8], new long[8]);
            StateUI.Intance.StateShow((int)StateUI.HowToPlay.XiaZhu);
            // The countdown comes from GameConfig, filled by the last station event, not from this
            // message.
            StateUI.Intance.SetTime(config.iXiaZhuTime);
        }

        void NoNtStationFun(IEvent e)
        {
            // Only -1 clears the banker flag; any other seat leaves it unchanged.
            if ((e as NoNtStation_Event).data.iNowNtStation == -1)
            {
                HNSingleton<GameConfig>.Instance.isSelf_Z = false;
            }
        }

        void ApplyZhuangResultFun(IEvent e)
        {
            S_C_ApplyZhuangResult data = (e as ApplyZhuangResult_Event).data;
            // Every reply updates the banker flag, whoever applied; the tip appears only for this
            // player's own failed request.
            HNSingleton<GameConfig>.Instance.isSelf_Z = data.iNowNtStation == SelfSeat;
            if (data.byDeskStation == SelfSeat && data.bSuccess == 0)
            {
                // The tip text follows the request: bShangZhuang 1 means apply, anything else
                // means quit.
                TextTip.Instance.ShowTip(data.bShangZhuang == 1 ? "申请上庄失败!" : "申请下庄失败!");
            }
        }

        //下注结果
        void UserNoteFun(IEvent e)
        {
            C_S_UserNoteResult data = (e as UserNoteResult_Event).data;
            // Area totals always come from the message, but own totals change only for own bets.
            // If seat 3 bets while this player sits at seat 1, myNote stays as shown.
            ShowNotes(data.i64AreaAllNote, data.byDeskStation == SelfSeat ? data.i64UserAllNote : myNote);
        }

        //发牌，停止下注
        void SendCardFun(IEvent e)
        {
            // Closing betting here makes BetFun ignore clicks during the deal.
            HNSingleton<GameConfig>.Instance.IsXiaZhuTime = false;
            StateUI.Intance.StateShow((int)StateUI.HowToPlay.KaiPai);
            StateUI.Intance.SetTime(HNSingleton<GameConfig>.Instance.iKaiPaiTime);
        }

        void ShowWinAreasFun(IEvent e)
        {
            ShowWinAreas((e as ShowWinAreas_Event).data.byWinAreas);
            StateUI.Intance.StateShow((int)StateUI.HowToPlay.ShowWin);
            StateUI.Intance.SetTime(HNSingleton<GameConfig>.Instance.iShowWinTime);
        }

        //结算
        void GameResultFun(IEvent e)
        {
            S_C_GameResult data = (e as GameResult_Event).data;
            settleMentUI.gameObject.SetActive(true);
            // The settlement stays visible until NoticeXiaZhuFun hides it at the next round.
            settleMentUI.GameResultFun(data);
            ShowLuzi(data.TLuziData);
            StateUI.Intance.StateShow((int)StateUI.HowToPlay.Free);
            // The free countdown also comes from the timers stored by the last station.
            StateUI.Intance.SetTime(HNSingleton<GameConfig>.Instance.iFreeTime);
        }

        void IsSuperUserFun(IEvent e)
        {
            // Any value but 1 hides the panel.
            HNSingleton<GameConfig>.Instance.IsSuperUser = (e as IS_SUPER_USER_Event).data.bIsSuper == 1;
            SuperPanel.SetActive(HNSingleton<GameConfig>.Instance.IsSuperUser);
        }

        void SuperUserSetDataFun(IEvent e)
        {
            SuperUserSetData data = (e as SuperUserSetData_Event).data;
            // Only 1 counts as success.
            HNSingleton<GameConfig>.Instance.IsSetSuperSuc = data.bSuccess == 1;
            SuperResultText.text = data.bSuccess == 1 ? "设置成功" : "设置失败";
        }
        #endregion

        #region 操作
        //选择筹码
        void ChooseChip(int index)
        {
            // Stores the index, not the value; BetFun maps it through ChipValues.
            HNSingleton<GameConfig>.Instance.iCoinType = index;
        }

        /// <summary>
        /// 下注：只在下注时间，庄家不能下注，不能超过自己的金币和区域限注
        /// </summary>
        void BetFun(int area)
        {
            GameConfig config = HNSingleton<GameConfig>.Instance;
            long money = ChipValues[config.iCoinType];
            // Checks in order: betting must be open and this player not the banker, then the chip
            // must be within own money, then within the area limit. For example, chip 10000 on
            // area 0 with 95000 already placed and a limit of 100000 would make 105000, so nothing
            // is sent.
            if (!config.IsXiaZhuTime || config.isSelf_Z)
            {
                return;
            }
            if (money > UserInfoUI.Instance.GetSelfMoney || areaAllNote[area] + money > config.lAreaMaxZhu[area])
            {
                return;
            }
            C_S_UserNote node = new C_S_UserNote();
            // Only the seat, area and amount are sent; the new totals arrive later through
            // UserNoteFun.
            node.byDeskStation = (byte)SelfSeat;
            node.iArea = area;
            node.i64Money = money;
            GameLogicTable.Instance.PlayerBet(node);
        }

        //申请上庄 1 / 下庄 0
        void ApplyZhuangFun(byte shangZhuang)
        {
            C_S_ApplyShangZhuang node = new C_S_ApplyShangZhuang();
            node.byDeskStation = (byte)SelfSeat;
            node.bShangZhuang = shangZhuang;
            GameLogicTable.Instance.ApplyToRanker(node);
        }

        //超端设置 1庄 2闲 3和
        void SuperSetFun(byte winType)
        {
            SuperUserSetData node = new SuperUserSetData();
            node.byDeskStation = (byte)SelfSeat;
            node.byWinType = winType;
            GameLogicTable.Instance.SuperSet(node);
        }
        #endregion

        #region 显示
        void ShowNotes(long[] allNote, long[] selfNote)
        {
            // The arrays are kept by reference, so areaAllNote is the message's own array until
            // the next call; both arrays must hold at least eight items.
            areaAllNote = allNote;
            myNote = selfNote;
            for (int i = 0; i < 8; i++)
            {
                AllNoteTexts[i].text = allNote[i].ToString();
                MyNoteTexts[i].text = selfNote[i].ToString();
            }
        }

        void ShowWinAreas(byte[] winAreas)
        {
            for (int i = 0; i < 8; i++)
            {
                // Only a value of exactly 1 lights a marker, so a zeroed array hides all eight.
                WinImgs[i].SetActive(winAreas[i] == 1);
            }
        }

        /// <summary>
        /// 路子：每局一个字，庄 闲 和；255 为空记录
        /// </summary>
        void ShowLuzi(LuziData[] luzi)
        {
            string str = string.Empty;
            foreach (LuziData item in luzi)
            {
                // A record is skipped whenever byXpoint is 255.
                if (item.byXpoint == 255)
                {
                    continue;
                }
                // A higher byZPoint gives 庄, a higher byXpoint gives 闲, and equal points give 和: 7
                // and 5 give 庄, 3 and 6 give 闲, 4 and 4 give 和.
                str += item.byZPoint > item.byXpoint ? "庄" : item.byZPoint < item.byXpoint ? "闲" : "和";
            }
            LuziText.text = str;
        }
        #endregion
    }
}
