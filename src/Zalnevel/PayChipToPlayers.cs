/*
 * Last settlement phase, lasting GameLogicTable.PayTime. Enter gives each present winner chips
 * drawn from the pay bank to the value of WinCount, links them into that player's group, then
 * sorts the groups and starts every payout. Execute works in stages: during the first half the
 * groups fly to the players, during the next quarter they move on to the trays, and at three
 * quarters Pay settles the display. At the full duration the machine returns to FreeeState. The
 * m_ToTray and m_Paid flags, reset on every Enter, make each stage change run once.
 */
using UnityEngine;

namespace Zalnevel
{
    /// <summary>
    /// 赔付：每个赢家的本金筹码加上从赔付筹码堆取出的赢数筹码先飞到玩家面前，再飞进托盘，
    /// 座位金币从赢数变回金币（数字增长）；最后权重球回位，回到空闲状态
    /// </summary>
    public class PayChipToPlayers : State<Roulette>
    {
        static PayChipToPlayers instance;

        public static PayChipToPlayers Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PayChipToPlayers();
                }
                return instance;
            }
        }

        float m_Time;
        bool m_ToTray;
        bool m_Paid;

        public override void Enter(Roulette entity)
        {
            entity.CurrentState = GameStateEnum.PayChipToPlayers;
            DuraTime = GameLogicTable.Instance.PayTime;
            m_Time = 0;
            m_ToTray = false;
            m_Paid = false;
            ChipAnimator animator = entity.ChipAnimator;
            animator.EablePayBankTopLable();
            foreach (PlayerRoulette player in entity.Players)
            {
                // Seats that left or did not win get no extra chips here.
                if (player.Leave || !player.IsWin)
                {
                    continue;
                }
                Group group = animator.GetGroupByPlayer(player);
                // ChangeChips breaks WinCount into chip types. Each chip is taken from the pay
                // bank, assigned to the player, and linked into the group under its cost.
                foreach (ChipType type in animator.ChangeChips(player.WinCount, true))
                {
                    Chip chip = animator.GetPayChipFromBank(type);
                    chip.Owner = player;
                    group.Link(chip.Cost, chip, true);
                }
            }
            animator.Sort();
            foreach (Group group in animator.Groups)
            {
                group.PayoutChipsToPlayers(false);
            }
            RouletteSoundStore.Instance.PlayMove();
        }

        public override void Execute(Roulette entity)
        {
            m_Time += Time.deltaTime;
            ChipAnimator animator = entity.ChipAnimator;
            // With a PayTime of 4 s, half is 2. Group progress runs 0 to 1 over 0–2 s, then
            // restarts and runs 0 to 1 over 2–3 s; Pay runs at 3 s, one second before the state
            // ends.
            float half = DuraTime / 2;
            if (!m_ToTray)
            {
                foreach (Group group in animator.Groups)
                {
                    group.Update(m_Time / half);
                }
                if (m_Time >= half)
                {
                    m_ToTray = true;
                    foreach (Group group in animator.Groups)
                    {
                        group.Finish();
                        group.PayChange();
                    }
                }
            }
            else if (!m_Paid)
            {
                foreach (Group group in animator.Groups)
                {
                    group.Update((m_Time - half) / (half / 2));
                }
                if (m_Time >= half * 1.5f)
                {
                    m_Paid = true;
                    Pay(entity);
                }
            }
            if (m_Time >= DuraTime)
            {
                entity.ChangeState(FreeeState.Instance);
            }
        }

        /// <summary>
        /// 筹码进了托盘：座位金币显示回到金币，托盘按新的金币摆放，银行筹码堆复位
        /// </summary>
        void Pay(Roulette entity)
        {
            ChipAnimator animator = entity.ChipAnimator;
            foreach (Group group in animator.Groups)
            {
                group.Finish();
            }
            // Every group is finished before the animator is cleared.
            animator.Clear();
            foreach (PlayerRoulette player in entity.Players)
            {
                if (player.Leave)
                {
                    continue;
                }
                player.DisplayWin = false;
                UIManager.Instance.GUIPlayerInfo.SetDisplayMoneyMode(player.ViewSeat, CurrentDisplayMoneyMode.InGame);
                player.GUIChipTray.Refresh();
            }
            animator.ResetLoseBank();
            animator.ResetPayBank();
            // The state tag changes to WeightMoveBack while the weight returns, but the state
            // machine stays here until DuraTime has passed.
            entity.CurrentState = GameStateEnum.WeightMoveBack;
            entity.Weight.MoveBackDefault();
        }
    }
}
