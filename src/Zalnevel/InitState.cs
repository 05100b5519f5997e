/*
 * Entry state of the Roulette state machine. It only tags the current state as InitState and does
 * not override Execute, so leaving it relies on a ChangeState call made elsewhere.
 */
namespace Zalnevel
{
    /// <summary>
    /// 初始状态：等服务器的场景信息（InitGame）把状态机切到当前阶段
    /// </summary>
    public class InitState : State<Roulette>
    {
        static InitState instance;

        public static InitState Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InitState();
                }
                return instance;
            }
        }

        public override void Enter(Roulette entity)
        {
            entity.CurrentState = GameStateEnum.InitState;
        }
    }
}
