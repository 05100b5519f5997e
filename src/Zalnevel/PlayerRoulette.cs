/*
 * Base class for a table seat, holding what the local player and the AI seats share. That includes
 * seat numbers, money, the round's bet totals and win flags, and the chip tray found at wake-up.
 * Subclasses supply the betting actions and round hooks. Initialize must come after ViewSeat is
 * set, since it derives LogicSeat from it, loads the seat's money and refreshes the tray.
 * Unitialize clears the tray, marks the seat as left and removes its chips from the table.
 */
using System;
using System.Collections.Generic;
using ShareData;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 玩家基类,声明信息及方法(把玩家段加到这个类里面)
/// </summary>
namespace Zalnevel
{
    public abstract class PlayerRoulette : MonoBehaviour
    {
        public bool IsSuperUser;

        /// <summary>
        /// 上次中奖
        /// </summary>
        public long LastWin;

        /// <summary>
        /// Both seats stay -1 until assigned. View seat 0 is the local player.
        /// </summary>
        public int ViewSeat = -1;
        public int LogicSeat = -1;

        /// <summary>
        /// A starting value, replaced in Initialize when the table has a user on this seat.
        /// </summary>
        public long Money = 10000000000;
        /// <summary>
        /// True until Initialize runs; while it is set, Name is empty.
        /// </summary>
        public bool Leave = true;

        public bool IsPlayer
        {
            get { return this.ViewSeat == 0; }
        }

        protected GUIChipTray _GUIChipTray = null;
        public bool DisplayWin = false;
        public Transform PayPlace;

        public virtual string Name
        {
            get
            {
                // Name comes from one of three places: empty for a seat that has left, the local
                // profile nickname for view seat 0, and otherwise the table's name for the logic
                // seat.
                if (Leave)
                {
                    return string.Empty;
                }
                else if (IsPlayer)
                {
                    return PersonalData.Instance.UserInfo.NickName;
                }
                else
                {
                    return GameLogicTable.Instance.GetNickNamebyLogicSeat(LogicSeat);
                }

            }
        }

        public virtual long TotalBet
        {
            get;
            set;
        }

        public abstract long TotalLastBet(CellType _Cell,out List<BetInfo> lastBetInfo);

        private void Awake()
        {
            PayPlace = transform.FindChild("PayPlace");

            var chipTray = transform.FindChild("ChipTray");
            // Without a ChipTray child the tray stays null, and both Initialize and Unitialize use
            // it.
            if (chipTray == null || chipTray.gameObject == null)
            {
                Debug.LogError("no find ChipTray ");
                return;
            }
            this._GUIChipTray = chipTray.gameObject.GetComponent<GUIChipTray>();
            // Reuses a tray component already on the child and adds one only when none exists.
            if (this.GUIChipTray == null)
            {
                this._GUIChipTray = chipTray.gameObject.AddComponent<GUIChipTray>();
            }

        }

        public virtual void Initialize()
        {
            DisplayWin = false;
            Leave = false;
            // Relies on ViewSeat being set before this call.
            LogicSeat = GameLogicTable.Instance.ViewToLogicSeatNo(ViewSeat);

            //check if it has user info with it
            var info = GameLogicTable.Instance.GetUserByDeskStation(this.LogicSeat);
            if(info != null)
                this.Money = info.Money;
            // The tray is laid out for the money just taken from the seat's user.
            GUIChipTray.Refresh();
            HNLogger.Log("玩家加入:logicseat:" + LogicSeat + ",ViewSeat:" + ViewSeat);
        }

        public virtual void Unitialize()
        {
            HNLogger.Log("玩家离开:" + ViewSeat);
            GUIChipTray.Clear();
            Leave = true;
            // Removes this seat's chips from the table once its tray has been cleared.
            Roulette.Instance.ChipAnimator.RemoveChipsForPlayer(this);
        }

        public abstract void BeginPlay();

        public abstract void EndPlay();

        public abstract void Process(float _Time);

        public abstract void OnRepeatChip(params BetInfo[] _Bets);
        public abstract void RememberRepeatedChips(params BetInfo[] _Bets);
        public abstract void CreateBets(bool _InstantBets, params BetInfo[] _Bets);

        public abstract void SelectCell(Cell Selected);

        public abstract void SelectChip(ChipType _Type, bool _RepeatSelection = true);

        public abstract void ClearAllBets();

        public abstract void ClearLastBet();

        public abstract void RepeatAllBets();

        public GUIChipTray GUIChipTray { get { return _GUIChipTray; } }

        public virtual bool IsWin { get; set; }
        public virtual long WinCount { get; set; }

        public abstract void EnableWinnerEffect();
        public virtual int ChipColor { get; set; }

        public virtual bool BetsConfirmed { get; set; }

        public abstract void SetDisplayMoneyTween(long Account);

    }
}
