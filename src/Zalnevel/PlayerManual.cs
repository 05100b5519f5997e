/*
 * Handles the local player's betting: taps on cells and chips, clearing, undoing and repeating
 * bets, the camera view, and confirming bets at round end. User actions only send requests through
 * GameLogicTable.RequestCreatBet, with negative amounts for removals. CreateBets draws the chips
 * and appends each positive amount to m_History, which GetCellBets and every limit check read.
 * EndPlay sums m_History per cell into one confirm request and keeps it as m_PrevBets and
 * m_PrevCost for repeating. Every action stamps m_LastActionTime, and Process returns the camera
 * to perspective after five idle seconds in orthogonal view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ShareData;
using Tools;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 玩家类,真实玩家的数据控制
/// </summary>
namespace Zalnevel
{
    public class PlayerManual : PlayerRoulette
    {
        private const string LOCK_BETS_VIEW_KEY = "can_make_bets_in_perspective";
        private ViewMode m_ViewMode = ViewMode.Perspective;

        public const string START_VIEW_MODE_KEY = "start_view_mode_bets_key";
        /// <summary>
        /// Stored as an int under START_VIEW_MODE_KEY. It defaults to Orthogonal when nothing is
        /// saved.
        /// </summary>
        public static ViewMode StartViewMode
        {
            get { return (ViewMode)HNDataSave.Instance.GetInt(START_VIEW_MODE_KEY, (int)ViewMode.Orthogonal); }
            set { HNDataSave.Instance.SetInt(START_VIEW_MODE_KEY, (int)value); }
        }

        private float DragChipInertion
        {
            // 2% of the screen width in pixels, for example 38.4 on a 1920-pixel-wide screen.
            get { return 0.02f * Screen.width; }
        }
        private const float DRAG_CHIP_DELAY = 0.1f;
        private const float SELECT_CELL_TIME_OFFSET = 0.1f;
        private const float SELECT_CELL_POS_OFFSET = 5.0f;

        /// <summary>
        /// Positive bets drawn by CreateBets this round, in arrival order. ClearLastBet takes
        /// entries from the end.
        /// </summary>
        private List<BetInfo> m_History = new List<BetInfo>();
        /// <summary>
        /// A copy of m_History taken at EndPlay; m_PrevCost is the TotalBet at that moment. Both
        /// feed RepeatAllBets and RepeatIsValid.
        /// </summary>
        private List<BetInfo> m_PrevBets;
        private long m_PrevCost;
        /// <summary>
        /// Time of the last user action and the latest time given to Process. Their difference
        /// drives the idle view switch.
        /// </summary>
        private float m_LastActionTime;
        private float m_CurrTime;

        /// <summary>
        /// Stays true until the first BeginPlay, which picks the start view.
        /// </summary>
        private bool m_FirstBegin = true;

        public PlayerManual() { }
        /// <summary>
        /// This is constantly false. As a result, SelectCell bets only once the camera animation is
        /// over, and SelectChip always leaves perspective.
        /// </summary>
        public static bool CanMakeBetsInPerspective
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Set by BeginPlay and cleared by EndPlay. It decides whether a later BeginPlay resets the
        /// view.
        /// </summary>
        private bool m_BeginPlayCalled;
        public void RequestDragChip(Cell _SourcCell = null, bool _ResetTouchDownTime = false)
        {
        }

        public ViewMode GetViewMode()
        {
            return m_ViewMode;
        }

        public bool CanMakeBets()
        {
            return Roulette.Instance.IsBetstate;
        }
        public bool RepeatIsValid()
        {
            // A repeat needs a non-empty previous round and enough money for that round's full
            // cost.
            return m_PrevBets != null && m_PrevBets.Count > 0 && Money >= m_PrevCost;
        }

        /// <summary>
        /// Acts only from orthogonal view; from None or Perspective it does nothing.
        /// </summary>
        public void SwitchToViewFromOrto()
        {
            if (m_ViewMode != ViewMode.Orthogonal)
            {
                return;
            }
            SwitchView(ViewMode.Perspective);
        }

        public void SwitchToViewFromPerspective()
        {
            if(m_ViewMode != ViewMode.Perspective)
            {
                return;
            }
            SwitchView(ViewMode.Orthogonal);
        }

        public override void SelectCell(Cell Selected)
        {
            if(!CanMakeBets())
                return;

            m_LastActionTime = m_CurrTime;
            // A tap always moves the camera to orthogonal view and clears the highlighted cells
            // before any bet check.
            SwitchView(ViewMode.Orthogonal);

            // 清除下注高亮区域
            SetSpelledCells(null);

            if (GUICameraRoulette.Instance.AnimationOver || CanMakeBetsInPerspective)
            {
                ChipType chipType = UIManager.Instance.GUIControlBar.SelectedChipType;

                BetErrorCode code;
                // pAmount can be less than the chip's cost when the cell is near its maximum.
                // Example: a 500 chip with 400 of room left on the cell bets 400 and plays a 100
                // change animation back to the player.
                long pAmount = IsBetWithCurrentChipAvaibleForTheCell(Selected, chipType, out code);

                if (code == BetErrorCode.None)
                {
                    CreateBet(Vector3.zero, pAmount, Selected);
                    long amount = Roulette.Instance.GetChipCostByType(chipType) - pAmount;
                    if (amount > 0)
                    {
                        Roulette.Instance.ChipAnimator.PlayChangeAnimation(this, amount, Selected,true);
                    }
                }
                else
                {
                    RouletteSoundStore.Instance.PlayBetUnavaible();

                    // For limit errors other than an unknown chip or a lack of money, the whole
                    // chip cost is shown coming back.
                    if (code != BetErrorCode.Unknown_Chip && code != BetErrorCode.Player_Money_Limit)
                    {
                        Roulette.Instance.ChipAnimator.PlayChangeAnimation(this, Roulette.Instance.GetChipCostByType(chipType), Selected,true);
                    }

                    Debug.LogWarning("下注出现异常:" + code);
                    // show popup about error
                    ShowBetError(code);
                }
            }
        }

        /// <summary>
        /// Only the money-limit error shows a tip; other codes show nothing.
        /// </summary>
        private void ShowBetError(BetErrorCode ErrorCode)
        {
            string sOrig = string.Empty;
            switch(ErrorCode)
            {
                case BetErrorCode.Player_Money_Limit:
                    sOrig = "您的筹码不足,请选择兑换筹码";
                    TextTip.Instance.ShowTip(sOrig);
                    break;
            }
        }

        public void Drag(Transform _Event)
        {
        }

        public void Swipe(Vector2 _StartPoint, Vector2 _EndPoint)
        {
        }

        public override void SelectChip(ChipType _Type, bool _RepeatSelection = true)
        {
            // The idle timer restarts even when betting is closed.
            m_LastActionTime = m_CurrTime;
            if(!CanMakeBets())
                return;

            // With _RepeatSelection false, picking the chip that is already selected changes
            // nothing.
            if(!_RepeatSelection && UIManager.Instance.GUIControlBar.SelectedChipType == _Type)
                return;

			UIManager.Instance.GUIControlBar.SelectedChipType = _Type;

            // Because perspective betting is off, choosing a chip in perspective switches to
            // orthogonal and shows the player's own chips on every cell.
            if(m_ViewMode == ViewMode.Perspective && !CanMakeBetsInPerspective)
            {
                SwitchView(ViewMode.Orthogonal);
                Roulette.Instance.ShowOwnChipsInEveryCell();
            }
        }

        public override void ClearAllBets()
        {
            HNLogger.Log("清空所有下注","PlayerManual","ClearAllBets");
            m_LastActionTime = m_CurrTime;
            // 如果状态中不允许进行下注则返回
            if(!CanMakeBets())
                return;

            // Sums this round's history per cell, then sends one negative request for each summed
            // cell found on the table. Example: Red 100, Red 200 and Zero 50 give requests of -300
            // on Red and -50 on Zero.
            Dictionary<CellType, long> match = new Dictionary<CellType, long>();
            for (int i = 0; i < m_History.Count; i++)
            {
                BetInfo info = m_History[i];
                if(!match.ContainsKey(info.Cell))
                {
                    match[info.Cell] = 0;
                }
                match[info.Cell] += info.Amount;
            }
            Dictionary<Cell, long> result = new Dictionary<Cell, long>();
            foreach (var item in Roulette.Instance.CellObjectsList)
            {
                if(match.ContainsKey(item.Type))
                {
                    result[item] = match[item.Type];
                }
            }
            foreach (KeyValuePair<Cell, long> it in result)
            {
                BetInfo[] betInfos = new BetInfo[]
                {
                    new BetInfo(-it.Value,it.Key.Type)
                };
                GameLogicTable.Instance.RequestCreatBet(betInfos);
            }
            // History and TotalBet are reset locally as soon as the requests are sent.
            m_History.Clear();
            TotalBet = 0;
        }

        public override void ClearLastBet()
        {
            // 如果状态中不允许进行下注则返回
            m_LastActionTime = m_CurrTime;
            if(!CanMakeBets())
                return;

            if(m_History.Count > 0)
            {
                // Undoes only the most recent drawn bet by requesting its negative. Repeated calls
                // walk backwards through the history.
                BetInfo info = m_History[m_History.Count - 1];
                m_History.RemoveAt(m_History.Count - 1);
                Cell cell = Roulette.Instance.FindCellWithType(info.Cell);
                OnCancelBet(new BetInfo(-info.Amount, info.Cell));
            }
        }

        public override void RepeatAllBets()
        {
            // 如果状态中不允许进行下注则返回
            m_LastActionTime = m_CurrTime;
            if(!CanMakeBets())
                return;

            // The whole previous cost must fit in Money, yet each bet is still checked on its own
            // below.
            if(Money >= m_PrevCost)
            {
                // Clearing first empties m_History and zeroes TotalBet, and OnBetCreated adds
                // nothing to m_History. So each previous bet is checked against an empty cell,
                // independently of the others.
                ClearAllBets();

                if(m_PrevBets != null)
                {
                    foreach(BetInfo it in m_PrevBets)
                    {
                        BetInfo CheckBet = new BetInfo();
                        CheckBet.Amount = it.Amount;
                        CheckBet.Cell = it.Cell;

                        BetErrorCode Code;
                        // The amount can be clamped to the cell's remaining room. Bets that fail a
                        // limit are dropped.
                        CheckBet.Amount = GetAvaibleBet(it.Cell, it.Amount, out Code);
                        if(Code == BetErrorCode.None)
                            OnBetCreated(CheckBet);
                    }
                }
            }
            else
                HNLogger.Log("You have not money to repeat the bets");
        }

        public void RepeatCells(List<CellType> _Cells)
        {
            // 如果状态中不允许进行下注则返回
            m_LastActionTime = m_CurrTime;
            if(!CanMakeBets())
                return;

            // Adds one chip of the selected value to each listed cell, so a cell listed twice gets
            // two chips.
            ChipType SelChip = UIManager.Instance.GUIControlBar.SelectedChipType;
            if(SelChip != ChipType.Unknown)
            {
                long cAmount = Roulette.Instance.GetChipCostByType(SelChip);
                long cAdded = 0;
                Dictionary<CellType, long> cellAdded = new Dictionary<CellType, long>();
                foreach(CellType it in _Cells)
                {
                    // Each repeated cell adds one chip of the selected value; TotalBet is not
                    // raised inside this loop, so the amounts sent so far are counted locally.
                    long cPrev = cellAdded.ContainsKey(it) ? cellAdded[it] : 0;
                    // Example: with a 100 chip, a table limit of 1000 and TotalBet 850, the first
                    // cell passes at 950. The second would reach 1050, so it is only logged.
                    if(TotalBet + cAdded + cAmount > GameLogicTable.Instance.Total_Bet_Limit)
                        HNLogger.Log("You have reached the limit of the maximum bet on the table for this anonce");
                    else if(GetCellBets(it) + cPrev + cAmount > GameLogicTable.Instance.MaxBet)
                        HNLogger.Log("You have reached the limit of the maximum bet on the cell");
                    else if(Money - cAdded >= cAmount)
                    {
                        Cell cCell = Roulette.Instance.FindCellWithType(it);
                        if(cCell != null)
                        {
                            OnBetCreated(new BetInfo(cAmount, cCell.Type));
                            cAdded += cAmount;
                            cellAdded[it] = cPrev + cAmount;
                        }
                    }
                    else
                        HNLogger.Log("You cant have money for repeat this bet");
                }
            }
            else
                HNLogger.Log("Fisrt you must select chip type");
        }

        /// <summary>
        /// 请求结束下注
        /// </summary>
        public void DoSpin()
        {
            // Does nothing when betting is closed; otherwise it confirms through EndPlay.
            if (!CanMakeBets())
                return;

            // update state
            EndPlay();
        }

        /// <summary>
        /// 此方法会在玩家加入游戏时执行
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // With the mode set to None, Process makes no idle switch until a view is chosen.
            m_ViewMode = ViewMode.None;
        }

        /// <summary>
        /// 此方法会在玩家离开游戏时执行
        /// </summary>
        public override void Unitialize()
        {
            UIManager.Instance.GUIControlBar.Player = null;
            UIManager.Instance.GUIControlBar.Player = null;
            SwitchToViewFromOrto();
        }

        public override void BeginPlay()
        {
            // On the first round the game starts in perspective. On later rounds the view switches
            // to perspective only if EndPlay ran since the last BeginPlay.
            if (m_FirstBegin)
            {
                InitStartView();
            }

            if (!m_FirstBegin && !m_BeginPlayCalled)
            {
                SwitchView(ViewMode.Perspective);
            }

            this.m_LastActionTime = 0;
            this.m_CurrTime = 0;
            // Resets state for the new round; the last round's bets survive only in m_PrevBets.
            Roulette.Instance.ScaleCells = true;
            this.m_History.Clear();
            this.BetsConfirmed = false;
            this.DisplayWin = false;
            m_FirstBegin = false;
            m_BeginPlayCalled = true;
            TotalBet = 0;
            WinCount = 0;
            this.IsWin = false;

            UIManager.Instance.GUIControlBar.ShowOpponentsChips(true);
        }

        public override void OnRepeatChip(params BetInfo[] _Bets)
        {
            OnBetCreated(_Bets);
        }

        public override void RememberRepeatedChips(params BetInfo[] _Bets)
        {

        }

        public override void EndPlay()
        {
            // Cleared before the bet-state check, so the next BeginPlay resets the view even when
            // confirming was skipped.
            m_BeginPlayCalled = false;
            if (!CanMakeBets())
            {
                return;
            }

            // Copies the history, so clearing it later leaves the repeat snapshot intact.
            m_PrevBets = new List<BetInfo>(m_History);
            m_PrevCost = TotalBet;

            // None keeps the perspective camera and shows opponent chips, but stops the idle
            // switch in Process.
            SwitchView(ViewMode.None);

            List<PlayerBetInfo> betRequest = new List<PlayerBetInfo>();

            // Produces one confirm entry per cell with its summed amount. Example: Red 100 and Red
            // 200 are sent as a single 300 on Red.
            Dictionary<CellType, long> match = new Dictionary<CellType, long>();
            foreach(BetInfo Info in m_History)
            {
                if(!match.ContainsKey(Info.Cell))
                    match[Info.Cell] = 0;

                match[Info.Cell] += Info.Amount;
            }

            foreach(KeyValuePair<CellType, long> it in match)
                betRequest.Add(new PlayerBetInfo() { Amount=it.Value, Cell=Roulette.Instance.FindCellWithType(it.Key).Type });
            GameLogicTable.Instance.RequestConfirmBet(betRequest);

            SetSpelledCells(null);
            Roulette.Instance.ScaleCells = false;
            Roulette.Instance.ShowOpponentsChips = true;
            BetsConfirmed = true;
        }

        public override void Process(float _Time)
        {
            m_CurrTime = _Time;
            // Example: with the last action at 10.0 and the time at 15.5, orthogonal view and help
            // closed, the camera switches to perspective and everyone's chips are shown.
            if(m_CurrTime - m_LastActionTime > 5.0f && m_ViewMode == ViewMode.Orthogonal && !Roulette.Instance.HelpIsOpened)
            {
                SwitchView(ViewMode.Perspective);
                Roulette.Instance.ShowGenelChipsInEveryCell();
            }
        }

        private void SetSpelledCells(Cell[] _Cells)
        {
            Roulette.Instance.Tablo.SetActiveCells(_Cells, 1f);
        }

        private void CteateBetsWithSelectedChipType(params Cell[] _Cells)
        {
            CteateBetsWithSelectedChipType(Vector3.zero, _Cells);
        }

        private void CteateBetsWithSelectedChipType(Vector3 _SpawnPoint, params Cell[] _Cells)
        {
            CreateBetWithChipType(_SpawnPoint, UIManager.Instance.GUIControlBar.SelectedChipType, _Cells);
        }

        private void CreateBetWithChipType(Vector3 _SpawnPoint,ChipType _ChipType,  params Cell[] _Cells)
        {
            long pValue = Roulette.Instance.GetChipCostByType(_ChipType);
            CreateBet(_SpawnPoint, pValue, _Cells);
        }

        private void CreateBet(Vector3 _SpawnPoint, long _Amount, params Cell[] _Cells)
        {
            // All or nothing: three cells at 100 each need at least 300 money, or no request is
            // sent.
            if (Money < _Amount*_Cells.Length)
            {
                return;
            }
            for (int i = 0; i < _Cells.Length; i++)
            {
                Cell cell = _Cells[i];
                BetInfo info = new BetInfo(_Amount, cell.Type);
                // Both branches send the same kind of request; a zero or negative amount goes
                // through OnCancelBet.
                if (info.Amount > 0)
                {
                    OnBetCreated(info);
                }
                else
                {
                    OnCancelBet(info);
                }
            }
        }

        private BetErrorCode IsAnonceAvaible(params Cell[] _Cells)
        {
            // An unknown chip is reported before any limit check. Otherwise the selected chip's
            // cost is checked across all the cells.
            if(UIManager.Instance.GUIControlBar.SelectedChipType == ChipType.Unknown)
                return BetErrorCode.Unknown_Chip;

            long cCost = Roulette.Instance.GetChipCostByType(UIManager.Instance.GUIControlBar.SelectedChipType);
            return IsAnonceBetValid(this, _Cells, cCost);
        }

        private long IsBetWithCurrentChipAvaibleForTheCell(Cell _Cell, ChipType _ChipType, out BetErrorCode _Error)
        {
            // The unknown-chip check reads the control bar's selection, while the cost comes from
            // _ChipType.
            if (UIManager.Instance.GUIControlBar.SelectedChipType == ChipType.Unknown)
            {
                _Error = BetErrorCode.Unknown_Chip;
                return 0;
            }
            long cCost = Roulette.Instance.GetChipCostByType(_ChipType);

            BetErrorCode Code;
            long cBet = GetAvaibleBet(_Cell.Type, cCost, out Code);
            if (Code != BetErrorCode.None)
            {
                _Error = Code;
                return 0;
            }

            _Error = BetErrorCode.None;
            return cBet;
        }

        /// <summary>
        /// Opponent chips are hidden only in orthogonal view. None and Perspective both use the
        /// perspective camera, but m_ViewMode keeps the requested value, and every switch restarts
        /// the idle timer.
        /// </summary>
        private void SwitchView(ViewMode _ViewMode)
        {
            Roulette.Instance.ShowOpponentsChips = _ViewMode != ViewMode.Orthogonal;

            switch (_ViewMode)
            {
                case ViewMode.None:
                case ViewMode.Perspective:
                    GUICameraRoulette.Instance.SwitchToView(ViewMode.Perspective);
                    break;
                case ViewMode.Orthogonal:
                    if(UIManager.Instance.GUIControlBar != null)
                    {
                        UIManager.Instance.GUIControlBar.EnableHelp(true);
                    }
                    GUICameraRoulette.Instance.SwitchToView(ViewMode.Orthogonal);
                    break;
            }

            m_ViewMode = _ViewMode;

            m_LastActionTime = m_CurrTime;
        }


        /// <summary>
        /// Maps a limit error to the table value for that limit, or to the selected chip's cost for
        /// a money error. Other codes give 0.
        /// </summary>
        private long FixBetErrorAmount(BetErrorCode _Code, Cell _Cell)
        {
            switch(_Code)
            {
                case BetErrorCode.Min_Cell_Limit: return GameLogicTable.Instance.MinBet;
                case BetErrorCode.Max_Cell_Limit: return GameLogicTable.Instance.MaxBet;
                case BetErrorCode.Table_Bet_Limit: return GameLogicTable.Instance.Total_Bet_Limit;
                case BetErrorCode.Player_Money_Limit: return Roulette.Instance.GetChipCostByType(UIManager.Instance.GUIControlBar.SelectedChipType);
            }

            return 0;
        }

        /// <summary>
        /// Returns how much of _MoneyIn can go on the cell; a cell total of exactly zero skips the
        /// minimum check. Example: with 200 already on the cell, _MoneyIn 500, MinBet 100 and
        /// MaxBet 600, 700 passes the minimum and the room is 400. So 400 is returned if Money and
        /// the table limit allow it.
        /// </summary>
        public long GetAvaibleBet(CellType _Cell, long _MoneyIn, out BetErrorCode _Error)
        {
            long cBets = GetCellBets(_Cell);
            // Is see if the bet player put will exced the cell minimum bet
            if (cBets + _MoneyIn != 0 && cBets + _MoneyIn < GameLogicTable.Instance.MinBet)
            {
                HNLogger.Log("You have reached the limit of the minimum bet on the cell");
                _Error = BetErrorCode.Min_Cell_Limit;
                return 0;
            }

            // Check how much can player bet
            // How much to max bet / or how much player have
            long cCanBet = GameLogicTable.Instance.MaxBet - cBets;
            // Takes the smaller of the request and the remaining room. A result of 0 or less means
            // the cell is full.
            long cBest = cCanBet >= _MoneyIn ? _MoneyIn : cCanBet;

            // Check with max cell limit
            if(cBest <= 0)
            {
                HNLogger.Log("You have reached the limit of the maximum bet on the cell");
                _Error = BetErrorCode.Max_Cell_Limit;
                return 0;
            }
            // Check with player money
            if(Money < cBest)
            {
                HNLogger.Log("You don't have enought chips for this bet");
                _Error = BetErrorCode.Player_Money_Limit;
                return 0;
            }
            // Check with table limit
            if(TotalBet + cBest > GameLogicTable.Instance.Table_Bet_Limit)
            {
                HNLogger.Log("You have reached the limit of the maximum bet on the table");
                _Error = BetErrorCode.Table_Bet_Limit;
                return 0;
            }

            _Error = BetErrorCode.None;
            return cBest;
        }

        public BetErrorCode IsAnonceBetValid(PlayerRoulette _Player, Cell[] _Cells, long _Money)
        {
            long cTotal = 0;
            // For each distinct cell, multiplies the chip value by its occurrences and caps it at
            // the cell's remaining room. Example: MaxBet 600, 500 already on the cell, and 100
            // listed three times gives 300, capped to 100.
            var match = _Cells.GroupBy(cell => cell);
            foreach (var item in match)
            {
                Cell pKey = item.Key as Cell;
                long cCellBets = GetCellBets(pKey.Type);
                long cMaxBet = GameLogicTable.Instance.MaxBet;
                long cCellMaxCanBet = cMaxBet - cCellBets;
                long cMoney = _Money * item.Count();
                cTotal += cMoney > cCellMaxCanBet ? cCellMaxCanBet : cMoney;
            }

            // A zero total means nothing can be added on any of the listed cells.
            if(cTotal == 0)
            {
                HNLogger.Log("You have reached the limit of the maximum bet for all of anonce cells");
                return BetErrorCode.Anonce_Limit;
            }
            if(_Player.TotalBet + cTotal > GameLogicTable.Instance.Total_Bet_Limit)
            {
                HNLogger.Log("You have reached the limit of the maximum bet on the table for this anonce");
                return BetErrorCode.Table_Bet_Limit;
            }
            if(_Player.Money < cTotal)
            {
                HNLogger.Log("You don't have enought chips for this bet for this anonce");
                return BetErrorCode.Player_Money_Limit;
            }

            return BetErrorCode.None;
        }

        /// <summary>
        /// Sums this round's drawn bets on one cell. Removals never enter the history, so this
        /// value only drops when the history is cleared or popped.
        /// </summary>
        private long GetCellBets(CellType _Cell)
        {
            long bets = 0;
            foreach(BetInfo bet in m_History)
            {
                if(_Cell == bet.Cell)
                {
                    bets += bet.Amount;
                }
            }
            return bets;
        }

        public void OnCancelBet(params BetInfo[] _Bets)
        {
            if (_Bets == null || _Bets.Length == 0)
                return;

            GameLogicTable.Instance.RequestCreatBet(_Bets);
        }

        public void OnCreateBet(List<BetInfo> _Bets)
        {
            OnBetCreated(_Bets.ToArray());
        }

        public void OnBetCreated(params BetInfo[] _Bets)
        {
            if (_Bets == null || _Bets.Length == 0)
                return;
            GameLogicTable.Instance.RequestCreatBet(_Bets);
        }

        public override void CreateBets(bool _InstantBets, params BetInfo[] _Bets)
        {
            if (_Bets == null || _Bets.Length == 0)
                return;

            for (int i = 0; i < _Bets.Length; i++)
            {
                BetInfo info = _Bets[i];
                Cell cell = Roulette.Instance.FindCellWithType(info.Cell);
                // Instant placement skips animation; a negative amount passes its size as the
                // value removed.
                if (_InstantBets)
                {
                    long subVal = info.Amount >= 0 ? 0 : (-info.Amount); 
                    ChipAnimator.Instance.AddChipsWithoutAnimation(this, cell, info.Amount, false, subVal);
                }
                else if(info.Amount >= 0)
                {
                    ChipAnimator.Instance.PlayBetAnimation(this, info.Amount, cell, _GUIChipTray.GetInputPos(), ChipType.Unknown, 0.1f, false, 0.4f, true);
                }
                else
                    ChipAnimator.Instance.AddChipsWithoutAnimation(this, cell, info.Amount, true, -info.Amount);

                // Only positive amounts enter m_History. Removals drawn here remove chips but
                // leave history entries in place.
                if(info.Amount > 0)
                    m_History.Add(info);
            }
        }
        public override long TotalLastBet(CellType _Cell,out List<BetInfo> lastBetInfo)
        {
            // lastBetInfo gets a copy of every entry on the cell, while sum ends as the amount of
            // the latest one. Example: entries of 100 and then 200 give a two-item list and 200.
            long sum = 0;
            lastBetInfo = new List<BetInfo>();
            for (int i = 0; i < m_History.Count; i++)
            {
                var item = m_History[i];
                if (item.Cell == _Cell)
                {
                    sum = item.Amount;
                    lastBetInfo.Add(new BetInfo(item.Amount, item.Cell));
                }
            }
            return sum;
        }

        #region 初始化视图视角
        /// <summary>
        /// 初始化视图视角
        /// </summary>
        private void InitStartView()
        {
            // Runs only on the first BeginPlay.
            SwitchView(ViewMode.Perspective);
        }
        #endregion

        public override void EnableWinnerEffect()
        {
            Debug.Log("EnableWinnerEffect");
        }


        public override void SetDisplayMoneyTween(long Account)
        {
            Debug.Log("SetDisplayMoneyTween:" + Account);
        }
    }
}
