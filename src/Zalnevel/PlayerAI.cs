/*
 * Drives a table seat that gets no local input. Every selection, chip, clearing and repeat action
 * is a no-op, and the real work is drawing chips for the bets passed into CreateBets. BeginPlay
 * resets the round's flags and totals, and EndPlay marks the bets confirmed and drops the
 * remembered amounts. RememberRepeatedChips records per-cell totals in m_RepeatBetMap. CreateBets
 * then draws nothing for bets on those cells until each cell's remembered total is spent.
 */
using System.Collections.Generic;
using HNPlat;
using UnityEngine;
using DG.Tweening;
using ShareData;
using GameF;
/// <summary>
/// 机器人类,也是一个AI在玩,控制机器人,因为机器人没有数据传过来,需要自己已方法进行逻辑处理
/// </summary>
namespace Zalnevel
{
    public class PlayerAI: PlayerRoulette
    {
        /// <summary>
        /// Remembered per-cell totals. RememberRepeatedChips adds to them, CreateBets reduces them,
        /// and EndPlay clears them.
        /// </summary>
        private Dictionary<CellType, long> m_RepeatBetMap = new Dictionary<CellType, long>();

        public PlayerAI() { }

        public override void BeginPlay()
        {
            this.BetsConfirmed = false;
            this.DisplayWin = false;
            this.TotalBet = 0;
            this.WinCount = 0;
            this.IsWin = false;
        }

        public override void EndPlay()
        {
            this.BetsConfirmed = true;
            m_RepeatBetMap.Clear();
        }

        public override void Process(float _Time)
        {
        }

        public override void RememberRepeatedChips(params BetInfo[] _Bets)
        {
            for(int BetIdx = 0; BetIdx < _Bets.Length; ++BetIdx)
            {
                BetInfo Bet = _Bets[BetIdx];

                if(!m_RepeatBetMap.ContainsKey(Bet.Cell))
                    m_RepeatBetMap[Bet.Cell] = 0;

                // Calls for the same cell add up: 100 and then 50 on one cell leave 150.
                m_RepeatBetMap[Bet.Cell] += Bet.Amount;
            }
        }

        public override void OnRepeatChip(params BetInfo[] _Bets)
        {
        }

        public override void CreateBets(bool _InstantBets, params BetInfo[] _Bets)
        {
            if(_Bets == null || _Bets.Length == 0)
                return;

            // The player info panel for this seat is switched to show its total bet before any
            // chips are drawn.
            UIManager.Instance.GUIPlayerInfo.SetDisplayMoneyMode(this.ViewSeat, CurrentDisplayMoneyMode.TotalBet);

            for(int BetIdx = 0; BetIdx < _Bets.Length; ++BetIdx)
            {
                BetInfo Bet = _Bets[BetIdx];

                // A bet larger than the seat's money is logged and skipped, and the rest of the
                // array is still processed.
                if(this.Money < Bet.Amount)
                {
                    HNLogger.Log(string.Format("Invalid AI player bet! Amount: {0}, Cell: {1}, LogicSeat: {2}", Bet.Amount, Bet.Cell, this.LogicSeat));
                    continue;
                }

                // Chips are drawn only when the cell has no positive remembered total. Example:
                // with 300 remembered, bets of 100 and 200 draw nothing and bring the total to 0;
                // a further 100 then draws chips.
                if(!m_RepeatBetMap.ContainsKey(Bet.Cell) || m_RepeatBetMap[Bet.Cell] <= 0)
                {
                    Cell FindCell = Roulette.Instance.FindCellWithType(Bet.Cell);

                    // Instant bets skip animation. A non-instant negative amount (a removal) also
                    // skips it and removes chips at once, passing the absolute amount.
                    if(_InstantBets)
                    {
                        // A positive amount passes nothing to subtract. A negative one passes its
                        // size as the value removed.
                        long m_PrequSubVal = Bet.Amount >= 0 ? 0 : (-Bet.Amount);
                        Roulette.Instance.ChipAnimator.AddChipsWithoutAnimation(this, FindCell, Bet.Amount, false, m_PrequSubVal);
                    }
                    else if(Bet.Amount >= 0)
                    {
                        Vector3 SourcePos = this.GUIChipTray.GetInputPos();
                        if(SourcePos == Vector3.zero)
                            Debug.LogError("SourcePosition is zero");

                        // Chips are thrown from the seat's chip-tray input position. A zero
                        // position is only logged, and the animation still plays.
                        Roulette.Instance.ChipAnimator.PlayBetAnimation(this, Bet.Amount, FindCell, SourcePos, ChipType.Unknown, 0.1f, false, 0.4f, true);
                    }
                    else
                        Roulette.Instance.ChipAnimator.AddChipsWithoutAnimation(this, FindCell, Bet.Amount, true, -Bet.Amount);
                }

                // This only runs for bets skipped above, because a bet that drew chips found the
                // total absent or not positive.
                if(m_RepeatBetMap.ContainsKey(Bet.Cell) && m_RepeatBetMap[Bet.Cell] > 0)
                    m_RepeatBetMap[Bet.Cell] -= Bet.Amount;
            }
        }

        /// <summary>
        /// AI seats keep no bet history, so the last bet is reported as a null list and 0.
        /// </summary>
        public override long TotalLastBet(CellType _Cells, out List<BetInfo> lastBetInfo)
        {
            lastBetInfo = null;
            return 0;
        }

        public override void SelectCell(Cell Selected) { }

        public override void SelectChip(ChipType _Type, bool _RepeatSelection = true) { }

        public override void EnableWinnerEffect(){ }

        public override  void SetDisplayMoneyTween(long Account){ }

		public override void ClearAllBets()
		{
		}

		public override void ClearLastBet()
		{
		}

		public override void RepeatAllBets()
		{
		}
    }
}
