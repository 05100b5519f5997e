/*
 * First settlement phase. On entry it switches to the perspective view, clears pending bet events,
 * and sorts the chips from ParseBets: ownerless chips are removed, winning chips are linked to
 * their owner's group, and losing chips are tweened into the lose bank one after another. After 2
 * seconds, Execute moves the lose bank into the pay bank, and after 4 seconds it enters
 * PayChipToPlayers.
 */
using UnityEngine;

namespace Zalnevel
{
    /// <summary>
    /// 收筹码：没中的筹码飞进庄家的输筹码堆，再从输筹码堆飞进赔付筹码堆；
    /// 中奖格子上的筹码按玩家分组留给赔付
    /// </summary>
    public class MoveLoseChipToLoseBankState : State<Roulette>
    {
        /// <summary>
        /// Enter copies this into DuraTime, so the state's length does not depend on whatever
        /// duration was set before.
        /// </summary>
        public const float Duration = 4f;
        const float Move_To_Pay_Bank_Time = 2f;
        const float Chip_Move_Time = 0.5f;
        const float Chip_Delay = 0.02f;

        static MoveLoseChipToLoseBankState instance;

        public static MoveLoseChipToLoseBankState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MoveLoseChipToLoseBankState();
                }
                return instance;
            }
        }

        float m_Time;
        /// <summary>
        /// These fields are reset on every Enter because the singleton instance is reused every
        /// round.
        /// </summary>
        bool m_MovedToPayBank;

        public override void Enter(Roulette entity)
        {
            entity.CurrentState = GameStateEnum.MoveLoseChipToLoseBankState;
            DuraTime = Duration;
            m_Time = 0;
            m_MovedToPayBank = false;
            GUICameraRoulette.Instance.SwitchToView(ViewMode.Perspective);
            entity.CleanAllBetEvents();
            float delay = 0;
            foreach (Chip chip in entity.ParseBets())
            {
                if (chip.Owner == null)
                {
                    chip.Remove();
                }
                else if (chip.IsWin)
                {
                    entity.ChipAnimator.Link(chip.Owner, chip);
                }
                else
                {
                    entity.ChipAnimator.AddLoseChipWithTween(chip, Chip_Move_Time, delay);
                    // Each losing chip starts 0.02 s after the previous one. The 50th starts at
                    // 0.98 s, so its 0.5 s flight ends near 1.5 s, before the pay-bank move at 2
                    // s.
                    delay += Chip_Delay;
                }
            }
            RouletteSoundStore.Instance.PlayMove();
        }

        public override void Execute(Roulette entity)
        {
            m_Time += Time.deltaTime;
            if (!m_MovedToPayBank && m_Time >= Move_To_Pay_Bank_Time)
            {
                m_MovedToPayBank = true;
                entity.CurrentState = GameStateEnum.MvoeLoseChipToPayBank;
                float duration;
                entity.ChipAnimator.MoveChipFromLoseBankToPayBank(out duration);
            }
            if (m_Time >= DuraTime)
            {
                entity.ChangeState(PayChipToPlayers.Instance);
            }
        }
    }
}
