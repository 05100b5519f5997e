/*
 * Idle-spin phase. Entering it switches the camera to the spin view, restarts the shared timer for
 * DuraTime seconds, tells ResultState to wait for the reward, and starts the ball and wheel with
 * no track and no angle. Each frame it advances and samples all three together. After DuraTime it
 * moves on to DoSpinState, using the current track's animation length as that state's duration.
 */
using UnityEngine;

namespace Zalnevel
{
    /// <summary>
    /// 空转：球和转盘不按路径转 DuraTime 秒，然后按选好的路径落球
    /// </summary>
    public class LoopSpinState : State<Roulette>
    {
        static LoopSpinState instance;

        public static LoopSpinState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LoopSpinState();
                }
                return instance;
            }
        }

        public override void Enter(Roulette entity)
        {
            entity.CurrentState = GameStateEnum.SpinState;
            GUICameraRoulette.Instance.SwitchToView(ViewMode.Spin);
            entity.Timer.Init(DuraTime);
            ResultState.Instance.WaitForReward();
            entity.Ball.Play(0, null, 0);
            entity.Wheel.Play(0, null, 0);
        }

        public override void Execute(Roulette entity)
        {
            float time = entity.Timer.Timeout + Time.deltaTime;
            entity.Timer.Sample(time);
            entity.Ball.Sample(time);
            entity.Wheel.Sample(time);
            if (time >= DuraTime)
            {
                // The timer is not reset here, so DoSpinState carries on from the elapsed idle
                // time.
                DoSpinState.Instance.SetDuraTime(entity.CurrentTrackDesc.Track.AnimationDuration);
                entity.ChangeState(DoSpinState.Instance);
            }
        }
    }
}
