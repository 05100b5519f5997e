/*
 * Idle phase of the Roulette state machine. Entering it clears every cell's chips, the chip
 * animator and the table's active cells, and each frame it polls the ReadyBet flag.
 */
using UnityEngine;

namespace Zalnevel
{
    /// <summary>
    /// 空闲状态：清理上一局的桌面，收到开始下注（ReadyBet）后进入下注状态
    /// </summary>
    public class FreeeState : State<Roulette>
    {
        static FreeeState instance;

        public static FreeeState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FreeeState();
                }
                return instance;
            }
        }

        public override void Enter(Roulette entity)
        {
            entity.CurrentState = GameStateEnum.FreeeState;
            entity.ClearAllChipsInEveryCell();
            entity.ChipAnimator.Clear();
            entity.Tablo.ResetActiveCells();
        }

        public override void Execute(Roulette entity)
        {
            if (entity.ReadyBet)
            {
                // Clearing the flag before the change consumes the signal once, so a later return
                // to this state waits for a new one.
                entity.ReadyBet = false;
                BetState.Instance.SetDuraTime(GameLogicTable.Instance.BetTime);
                entity.ChangeState(BetState.Instance);
            }
        }
    }
}
