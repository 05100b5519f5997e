/*
 * Runs the roulette result phase as one shared state object. Enter shows the result panel, records
 * the result in the history, plays it and sends the weight to the winning cell. Execute then waits
 * frame by frame until both the weight's move callback and the reward flag have fired, and shows
 * the wins only once. WaitForReward clears the reward flag when the spin starts and the
 * BeginReward event sets it, so the weight and the reward can arrive in either order. After
 * DuraTime seconds, with the wins shown, control passes to MoveLoseChipToLoseBankState, and Exit
 * hides the panels.
 */
using UnityEngine;
using Tools;
using EventHandleModel;

namespace Zalnevel
{
    /// <summary>
    /// 显示结果：号码、颜色、单双，加入历史，播报；权重球移到开奖格子后高亮所有中奖格子，
    /// 显示赢家的赢数和自己的赢钱面板
    /// </summary>
    public class ResultState : State<Roulette>
    {
        /// <summary>
        /// Lazily created single instance; its fields outlive each visit, which is why Enter resets
        /// them.
        /// </summary>
        static ResultState instance;

        public static ResultState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ResultState();
                }
                return instance;
            }
        }

        float m_Time;
        bool m_WeightArrived;
        bool m_WinShown;
        /// <summary>
        /// Starts true so a result phase never preceded by WaitForReward does not wait for an
        /// event.
        /// </summary>
        bool m_RewardArrived = true;

        /// <summary>
        /// 开始转动时调用：结算消息（BeginReward）到了才显示中奖
        /// </summary>
        public void WaitForReward()
        {
            m_RewardArrived = false;
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.BeginReward, HandlerRewardEvent, false);
        }

        private void HandlerRewardEvent(IEvent _Args)
        {
            m_RewardArrived = true;
        }

        public override void Enter(Roulette entity)
        {
            // 进桌时直接进入结果状态，场景信息里已经有结算
            if (entity.CurrentState != GameStateEnum.SpinState)
            {
                m_RewardArrived = true;
            }
            // The check above reads the previous state before this line overwrites it. The enum
            // then moves on to WeightMoveToResultState while this object stays current.
            entity.CurrentState = GameStateEnum.ResultState;
            m_Time = 0;
            m_WeightArrived = false;
            m_WinShown = false;
            UIManager.Instance.GUIResult.Show();
            entity.History.AddHistory(entity.Result);
            entity.PlayResult();
            entity.CurrentState = GameStateEnum.WeightMoveToResultState;
            entity.Weight.MoveToResultCell(Weight.Movetime, () => m_WeightArrived = true);
        }

        public override void Execute(Roulette entity)
        {
            m_Time += Time.deltaTime;
            // 结算消息和权重球都到了才显示中奖
            if (m_WeightArrived && m_RewardArrived && !m_WinShown)
            {
                m_WinShown = true;
                entity.CurrentState = GameStateEnum.SpellWinCellState;
                entity.Tablo.SpellChancesAndSingleCellWithType(1f);
                foreach (PlayerRoulette player in entity.Players)
                {
                    if (player.Leave || !player.IsWin)
                    {
                        continue;
                    }
                    player.LastWin = player.WinCount;
                    player.DisplayWin = true;
                    player.EnableWinnerEffect();
                    UIManager.Instance.GUIPlayerInfo.SetDisplayMoneyMode(player.ViewSeat, CurrentDisplayMoneyMode.LastWin);
                }
                if (entity.CurrentPlayer.IsWin)
                {
                    UIManager.Instance.GUIWinPanel.Enable(entity.CurrentPlayer.WinCount);
                }
            }
            // m_Time counts from Enter, so the waiting eats into DuraTime: with DuraTime 3 and the
            // reward arriving at 4 s, the wins are shown and the state is left in the same frame.
            if (m_Time >= DuraTime && m_WinShown)
            {
                entity.ChangeState(MoveLoseChipToLoseBankState.Instance);
            }
        }

        public override void Exit(Roulette entity)
        {
            UIManager.Instance.GUIResult.Hide();
            if (entity.CurrentPlayer.DisplayWin)
            {
                UIManager.Instance.GUIWinPanel.Disable();
            }
        }
    }
}
