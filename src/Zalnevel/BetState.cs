/*
 * One shared BetState object runs the betting phase for a Roulette entity. Enter resets its clock
 * and change list, opens betting and draws the bet events held back until now. Execute advances
 * the clock each frame for the timer and for every player still at the table, then draws queued
 * bets and moves change flights along. Exit closes betting, draws what is still queued and lands
 * every change at once.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Tools;

namespace Zalnevel
{
    /// <summary>
    /// 下注状态：倒计时，把服务器确认的下注画成飞到格子上的筹码，把找零飞回托盘。
    /// 结束由服务器的开始转动决定（Roulette.ChangeSpinState）
    /// </summary>
    public class BetState : State<Roulette>
    {
        /// <summary>
        /// Once DuraTime - m_Time falls to this many seconds or fewer, the last-bets sound and
        /// dealer message fire, once per round.
        /// </summary>
        const float Last_Bets_Time = 5f;
        /// <summary>
        /// Flight time of a change group; phase = elapsed / 0.5, so 0.2 s in gives 0.4.
        /// </summary>
        const float Change_Animation_Time = 0.5f;

        /// <summary>
        /// Created on first use and never replaced, so its fields carry over between rounds until
        /// Enter resets them.
        /// </summary>
        static BetState instance;

        public static BetState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BetState();
                }
                return instance;
            }
        }

        /// <summary>
        /// Seconds since Enter, advanced by Time.deltaTime; the timer, the players and the change
        /// flights all read it.
        /// </summary>
        float m_Time;
        bool m_LastBets;
        /// <summary>
        /// Change groups in flight, each paired with the m_Time at which its flight began.
        /// </summary>
        List<KeyValuePair<Group, float>> m_Changes = new List<KeyValuePair<Group, float>>();

        public override void Enter(Roulette entity)
        {
            // 先切状态，延迟的下注才会按下注状态画出来
            entity.CurrentState = GameStateEnum.BetState;
            m_Time = 0;
            m_LastBets = false;
            // Any groups left here are dropped without finishing; Exit's PlayChanges(true)
            // normally leaves the list empty.
            m_Changes.Clear();
            entity.Timer.Init(DuraTime);
            entity.BeginBet();
            // Runs after the state switch and BeginBet, so the events drawn here see betting
            // already open.
            entity.ProcessAllBetEvents(true);
            UIManager.Instance.ShowUI();
            RouletteSoundStore.Instance.PlayBeginBet();
            entity.SendDealerMessage("PlaceBets");
        }

        public override void Execute(Roulette entity)
        {
            m_Time += Time.deltaTime;
            entity.Timer.Sample(m_Time);
            foreach (PlayerRoulette player in entity.Players)
            {
                if (!player.Leave)
                {
                    player.Process(m_Time);
                }
            }
            // Bets are drawn before change is moved, so change requested in this frame starts from
            // phase 0.
            PlayBets(entity);
            PlayChanges(false);
            // If DuraTime were 30, this would fire on the first frame with m_Time at 25 or more;
            // m_LastBets stops it from firing again.
            if (!m_LastBets && DuraTime - m_Time <= Last_Bets_Time)
            {
                m_LastBets = true;
                RouletteSoundStore.Instance.PlayLastBet();
                entity.SendDealerMessage("LastBets");
            }
        }

        public override void Exit(Roulette entity)
        {
            // EndBet runs before the last PlayBets, so bets still queued are drawn once more, and
            // PlayChanges(true) lands every change group at once.
            entity.EndBet();
            PlayBets(entity);
            PlayChanges(true);
            RouletteSoundStore.Instance.PlayFinishedBet();
            entity.SendDealerMessage("FinishBets");
            UIManager.Instance.HideUI();
        }

        /// <summary>
        /// 取出排队的下注动画：撤销从格子上拿走筹码（多拿的作为找零放回），
        /// 有时长的下注从托盘取筹码放到格子上并飞过去，没有时长的直接放到格子上
        /// </summary>
        void PlayBets(Roulette entity)
        {
            ChipAnimator animator = entity.ChipAnimator;
            AnimateBetDesc desc;
            // Empties the animator's queue; entries with no cell, no owner or an owner who has
            // left are dropped.
            while ((desc = animator.NextAnimatedBet()) != null)
            {
                if (desc.TargetCell == null || desc.Owner == null || desc.Owner.Leave)
                {
                    continue;
                }
                // A negative amount is an undo: the owner's chip comes off the cell along with
                // desc.Change.
                if (desc.BetAmount < 0)
                {
                    desc.TargetCell.RemoveChip(desc.Owner, desc.Change);
                    if (desc.PlaySound)
                    {
                        RouletteSoundStore.Instance.PlayRemoveOneChipSfx();
                    }
                    continue;
                }
                // Uses the single named chip when it is known; otherwise the animator splits the
                // amount into chip types.
                List<ChipType> types = desc.BetChip != ChipType.Unknown ? new List<ChipType> { desc.BetChip } : animator.ChangeChips(desc.BetAmount, true);
                GUIChipTray tray = null;
                // Thanks to &&, GetChipTray is only called, and tray only filled, when the bet has
                // a duration.
                bool fly = desc.Duration > 0 && entity.GetChipTray(desc.Owner, ref tray);
                for (int i = 0; i < types.Count; i++)
                {
                    if (types[i] == ChipType.Unknown)
                    {
                        continue;
                    }
                    if (fly)
                    {
                        // 筹码马上属于格子（撤销能找到它），再从托盘飞到它在格子上的位置
                        Chip chip = tray.RemoveChipWithType(types[i]);
                        chip.Owner = desc.Owner;
                        desc.TargetCell.AddChip(chip);
                        chip.Target = chip.transform.position;
                        chip.Source = desc.Source;
                        chip.transform.position = desc.Source;
                        // Each chip leaves desc.Delay after the one before it: with a Delay of
                        // 0.1, the third chip leaves at 0.2 s.
                        chip.transform.DOMove(chip.Target, desc.Duration).SetDelay(desc.Delay * i);
                    }
                    else
                    {
                        // Without a flight, a new chip is created directly on the cell and nothing
                        // is taken from the tray.
                        desc.TargetCell.AddChip(HNBehaviourSingleton<ChipStore>.Instance.CreateChip(desc.Owner, types[i], false));
                    }
                }
                if (desc.PlaySound)
                {
                    RouletteSoundStore.Instance.PlayBet();
                }
            }

            Group group;
            while ((group = animator.NextChangeRequest()) != null)
            {
                // Change is paid at once, and its flight is timed from the current m_Time.
                group.PayChange();
                m_Changes.Add(new KeyValuePair<Group, float>(group, m_Time));
            }
        }

        /// <summary>
        /// 找零的筹码飞回托盘，到了以后托盘按金币重新摆放
        /// </summary>
        void PlayChanges(bool _Finish)
        {
            // Iterates backwards so RemoveAt does not skip the next group.
            for (int i = m_Changes.Count - 1; i >= 0; i--)
            {
                Group group = m_Changes[i].Key;
                float phase = (m_Time - m_Changes[i].Value) / Change_Animation_Time;
                // A group that has not reached phase 1 is only moved along, unless _Finish forces
                // every group to land.
                if (phase < 1 && !_Finish)
                {
                    group.Update(phase);
                    continue;
                }
                group.Finish();
                group.Clear();
                // The tray is refreshed only while its owner is still seated; the group is removed
                // from the list either way.
                if (group.Owner != null && !group.Owner.Leave)
                {
                    group.Owner.GUIChipTray.Refresh();
                }
                m_Changes.RemoveAt(i);
            }
        }
    }
}
