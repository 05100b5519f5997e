/*
 * Turns the horse-race bet panel's buttons into requests to the game server and applies the
 * server's answers to the shared GameConfig singleton. Requests go out through
 * GameLogicTable.SendData with the player's logical seat. Results come back as events from
 * EventCenter, which are subscribed only while this object is enabled. Each result handler updates
 * the bet totals, money or banker state in GameConfig and then asks BetPanelUIControl to redraw.
 * The helper methods at the end read the same GameConfig arrays to reset or summarise the current
 * round.
 */
using UnityEngine;
using UnityEngine.UI;
using EventHandleModel;
using Tools;
using ShareData;

namespace HorseRace
{
    /// <summary>
    /// 下注界面的操作：选筹码、押两匹马的组合、重复下注、清除下注、上庄下庄，以及它们的返回
    /// </summary>
    public class BetPanelControl : MonoBehaviour
    {
        public static BetPanelControl instance;
        /// <summary>
        /// Index into GameConfig.BetBaseNums of the chip currently chosen; it is 0 until a chip
        /// button is pressed.
        /// </summary>
        private int chouMaType;//当前筹码

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            BetPanelUIControl panel = BetPanelUIControl.instance;
            for (int i = 0; i < panel.betBaseBtns.Length; i++)
            {
                // Copying the loop index gives each listener its own value; capturing i directly
                // would give every listener the final value of i.
                int type = i;
                panel.betBaseBtns[i].onClick.AddListener(() => ChooseBetBase(type));
            }
            // One button per betting area, found by the names Button1 to Button15 for the 15 pair
            // entries of iBetKind; area is the zero-based index.
            for (int i = 0; i < HNSingleton<GameConfig>.Instance.iBetKind.Length; i++)
            {
                int area = i;
                transform.FindChild("Bg/BetButtons/Button" + (i + 1)).GetComponent<Button>().onClick.AddListener(() => Bet(area));
            }
            panel.betAgainBtn.onClick.AddListener(BetAgain);
            panel.clearBetBtn.onClick.AddListener(ClearBet);
            panel.applyNtBtn.onClick.AddListener(ApplyNt);
            panel.leaveNtBtn.onClick.AddListener(ApplyLeaveNt);
            panel.showButton.onClick.AddListener(panel.ShowBetPanel);
            panel.hideButton.onClick.AddListener(panel.HideBetPanel);
            BottomUIControl.instance.getBankerBtn.onClick.AddListener(ApplyNt);
            BottomUIControl.instance.leaveNtBtn.onClick.AddListener(ApplyLeaveNt);
        }

        public void OnEnable()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_HistoryBet, UpdateHistoryBet);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_ApplyNtResult, ApplyNtResult);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_ApplyLiveNtResult, ApplyLiveNtResult);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_ClearBet, BetClearResult);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_BetAgain, BetAgainResult);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_PrepareEnd, PrepareEnd);
        }

        /// <summary>
        /// EventCenter can already be destroyed during shutdown, in which case removal is skipped.
        /// </summary>
        public void OnDisable()
        {
            if (HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_HistoryBet, UpdateHistoryBet);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_ApplyNtResult, ApplyNtResult);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_ApplyLiveNtResult, ApplyLiveNtResult);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_ClearBet, BetClearResult);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_BetAgain, BetAgainResult);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_PrepareEnd, PrepareEnd);
            }
        }

        #region 请求
        /// <summary>
        /// 选择筹码
        /// </summary>
        public void ChooseBetBase(int type)
        {
            // Example: type 2 picks BetBaseNums[2] = 10000 as the stake sent by later Bet calls;
            // type must be a valid index into that array.
            chouMaType = type;
            HNSingleton<GameConfig>.Instance.BetBaseNum = HNSingleton<GameConfig>.Instance.BetBaseNums[type];
            BetPanelUIControl.instance.ChangeBaseBetBetNum(type);
        }

        /// <summary>
        /// 押注一个区域，只在下注时间且不是庄家时
        /// </summary>
        public void Bet(int area)
        {
            // GameState 1 is the betting phase, and the current banker is kept from betting.
            if (HNSingleton<GameConfig>.Instance.GameState != 1 || HNSingleton<GameConfig>.Instance.iIsNT)
            {
                return;
            }
            // Nothing changes locally here; the totals arrive later through the Game_HistoryBet
            // event. Example: area 5 is the "2-3" pair in iBetKind.
            C_S_UserBet bet = new C_S_UserBet();
            bet.byDeskStation = (byte)MySeat();
            bet.byBetArea = (byte)area;
            bet.byChouMaType = (byte)chouMaType;
            bet.i64BetNum = HNSingleton<GameConfig>.Instance.BetBaseNum;
            GameLogicTable.Instance.SendData(ProtocolID.ASS_USER_BET, bet);
        }

        public void BetAgain()
        {
            Send(ProtocolID.C_S_BET_ANGIN);
        }

        public void ClearBet()
        {
            Send(ProtocolID.C_S_BET_CLEAR);
        }

        public void ApplyNt()
        {
            Send(ProtocolID.ASS_APPLY_NT);
        }

        public void ApplyLeaveNt()
        {
            Send(ProtocolID.ASS_APPLY_LEAVE);
        }

        /// <summary>
        /// Shared by repeat bet, clear bet and the two banker requests, which carry only the desk
        /// station.
        /// </summary>
        void Send(int assID)
        {
            C_S_UserRequest request = new C_S_UserRequest();
            request.byDeskStation = (byte)MySeat();
            GameLogicTable.Instance.SendData((uint)assID, request);
        }

        int MySeat()
        {
            return HNSingleton<PersonalData>.Instance.UserInfo.LogicSeat;
        }
        #endregion

        #region 返回
        /// <summary>
        /// 各区域下注和自己的下注
        /// </summary>
        public void UpdateHistoryBet(IEvent ive)
        {
            GameUpdateHistoryBet e = ive as GameUpdateHistoryBet;
            HNSingleton<GameConfig>.Instance.iTotalBetNums = e.data.i64AreaBetAllSum;
            HNSingleton<GameConfig>.Instance.iMyBetNums = e.data.i64UserBetSum;
            BetPanelUIControl.instance.Beting();
        }

        public void ApplyNtResult(IEvent ive)
        {
            GameApplyNtResult e = ive as GameApplyNtResult;
            // A rejected application by this player shows the tip and leaves the banker state as
            // it was; results for other seats always update it.
            if (e.data.byDeskStation == MySeat() && e.data.bNtFlag == 0)
            {
                TextTip.Instance.ShowTip("金币不足，不能上庄!", true, true, 1f, true);
                return;
            }
            SetBanker(e.data.byWaitNtList, e.data.byNtStation, e.data.byNtcount, e.data.i64NtScore);
            if (e.data.byDeskStation == MySeat())
            {
                BetPanelUIControl.instance.ApplyNT();
            }
        }

        public void ApplyLiveNtResult(IEvent ive)
        {
            GameApplyLiveNtResult e = ive as GameApplyLiveNtResult;
            // A failed leave request is dropped without any tip to the player.
            if (e.data.bSuccess == 0)
            {
                return;
            }
            SetBanker(e.data.byWaitNtList, e.data.byNtStation, e.data.byNtcount, e.data.i64NtScore);
            if (e.data.byDeskStation == MySeat())
            {
                BetPanelUIControl.instance.LeaveNT();
            }
        }

        void SetBanker(byte[] waitList, byte ntStation, byte ntCount, long ntScore)
        {
            HNSingleton<GameConfig>.Instance.iNtWaitList = waitList;
            HNSingleton<GameConfig>.Instance.iNtStation = ntStation;
            HNSingleton<GameConfig>.Instance.iNtPlayCount = ntCount;
            HNSingleton<GameConfig>.Instance.iNtGrade = ntScore;
            // Recomputed on every banker update, so a player whose seat is no longer ntStation
            // loses the flag; BeBanker runs only for the new banker.
            HNSingleton<GameConfig>.Instance.iIsNT = ntStation == MySeat();
            if (HNSingleton<GameConfig>.Instance.iIsNT)
            {
                BottomUIControl.instance.BeBanker();
            }
            BetPanelUIControl.instance.InitData();
        }

        public void BetClearResult(IEvent ive)
        {
            GameBetClear e = ive as GameBetClear;
            // Area totals come from the server for every player; only the requester zeroes its own
            // 15 amounts and gets the refund added to iMoney.
            HNSingleton<GameConfig>.Instance.iTotalBetNums = e.data.i64AreaBetAllSum;
            if (e.data.byDeskStation == MySeat())
            {
                HNSingleton<GameConfig>.Instance.iMyBetNums = new long[15];
                HNSingleton<GameConfig>.Instance.iMoney += e.data.i64ReturnMoney;
            }
            BetPanelUIControl.instance.Beting();
        }

        public void BetAgainResult(IEvent ive)
        {
            GameBetAgain e = ive as GameBetAgain;
            if (e.data.bSuccess == 0)
            {
                if (e.data.byDeskStation == MySeat())
                {
                    TextTip.Instance.ShowTip("无法重复下注!", true, true, 1f, true);
                }
                return;
            }
            HNSingleton<GameConfig>.Instance.iTotalBetNums = e.data.i64AreaBetAllSum;
            if (e.data.byDeskStation == MySeat())
            {
                HNSingleton<GameConfig>.Instance.iMyBetNums = e.data.i64UserBetCount;
                // Example: iMoney of 5000 and a repeated stake of 1200 leave 3800.
                HNSingleton<GameConfig>.Instance.iMoney -= e.data.i64BetMoney;
                HorseRaceAudioManager.instance.PlayBetAudio();
            }
            BetPanelUIControl.instance.Beting();
        }

        /// <summary>
        /// 下注时间结束
        /// </summary>
        public void PrepareEnd(IEvent ive)
        {
            // The event data is not read; only the chip buttons are hidden.
            BetPanelUIControl.instance.HideBetBaseBtns();
        }
        #endregion

        /// <summary>
        /// 开始下注时清空本局下注
        /// </summary>
        public void ClearBetData()
        {
            // New arrays replace the old ones, so any earlier reference to them keeps the old
            // values.
            HNSingleton<GameConfig>.Instance.iMyBetNums = new long[15];
            HNSingleton<GameConfig>.Instance.iTotalBetNums = new long[15];
            HNSingleton<GameConfig>.Instance.iTotalBetNum = 0;
        }

        /// <summary>
        /// 本局押了几个区域
        /// </summary>
        public int MyTotalBetKinds()
        {
            int kinds = 0;
            for (int i = 0; i < HNSingleton<GameConfig>.Instance.iMyBetNums.Length; i++)
            {
                // Example: amounts {100, 0, 1000, 0, ...} count as 2 areas.
                if (HNSingleton<GameConfig>.Instance.iMyBetNums[i] > 0)
                {
                    kinds++;
                }
            }
            return kinds;
        }

        /// <summary>
        /// 本局自己的下注总额
        /// </summary>
        public long MyTotalBetNum()
        {
            long total = 0;
            for (int i = 0; i < HNSingleton<GameConfig>.Instance.iMyBetNums.Length; i++)
            {
                // With the same amounts {100, 0, 1000, 0, ...}, the total is 1100.
                total += HNSingleton<GameConfig>.Instance.iMyBetNums[i];
            }
            return total;
        }

        /// <summary>
        /// 申请上庄的人数（等待列表里的座位）
        /// </summary>
        public int TotalBankers()
        {
            int count = 0;
            for (int i = 0; i < HNSingleton<GameConfig>.Instance.iNtWaitList.Length; i++)
            {
                // 255 marks an empty slot, so {3, 7, 255, ...} gives 2.
                if (HNSingleton<GameConfig>.Instance.iNtWaitList[i] != 255)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
