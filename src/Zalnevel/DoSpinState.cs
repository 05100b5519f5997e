/*
 * Runs the final spin phase of the Roulette state machine. On entry it works out how far the drop
 * point must turn to land on the result, then starts the ball and wheel along the chosen track
 * from the shared timer's current value. Each frame it advances that timer and samples ball and
 * wheel at the same moment. Once the ball's drop time plus this state's duration has passed, it
 * stops both and hands over to ResultState for ShowResultTime seconds.
 */
using UnityEngine;

namespace Zalnevel
{
    /// <summary>
    /// 落球：球沿选好的路径跑完（落点转过 ComputeDeltaZones 个格子，停在开奖号码上），转盘按路径转，
    /// 然后显示结果
    /// </summary>
    public class DoSpinState : State<Roulette>
    {
        static DoSpinState instance;

        public static DoSpinState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DoSpinState();
                }
                return instance;
            }
        }

        public override void Enter(Roulette entity)
        {
            entity.CurrentState = GameStateEnum.SpinState;
            // 没有空转时从0开始计时
            if (!entity.Ball.IsPlaying)
            {
                GUICameraRoulette.Instance.SwitchToView(ViewMode.Spin);
                entity.Timer.Init(DuraTime);
                ResultState.Instance.WaitForReward();
            }
            TrackDesc track = entity.CurrentTrackDesc;
            // The angle is the zone count from the track's landing point to the result, times one
            // zone's angle. For example, 5 zones at a ZoneAngle of 10 gives 50.
            float angle = entity.ComputeDeltaZones(track.Track, entity.Result) * entity.ZoneAngle;
            entity.Ball.Play(entity.Timer.Timeout, track, angle);
            entity.Wheel.Play(entity.Timer.Timeout, track, angle);
        }

        public override void Execute(Roulette entity)
        {
            float time = entity.Timer.Timeout + Time.deltaTime;
            entity.Timer.Sample(time);
            entity.Ball.Sample(time);
            entity.Wheel.Sample(time);
            // The deadline is relative to the ball's drop time, not to when this state was
            // entered.
            if (time >= entity.Ball.DropTime + DuraTime)
            {
                entity.Ball.Stop(time);
                entity.Wheel.Stop(time);
                ResultState.Instance.SetDuraTime(GameLogicTable.Instance.ShowResultTime);
                entity.ChangeState(ResultState.Instance);
            }
        }
    }
}
