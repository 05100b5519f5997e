/*
 * Polls each frame after betting closes. If SystemControl already holds a result, it moves to
 * State_ShowGameType with ShowGameTypeTime. Otherwise, when ReceiveData has a game result, it
 * calls ReadResult. Exit hides the UI that State_Bet.Enter showed.
 */
using UnityEngine;

namespace ForestPartyGame
{
    public class State_WaitingForResult : State<SystemControl>
    {
        private static State_WaitingForResult Instance;
        public State_WaitingForResult()
        { 
        }
        public static State_WaitingForResult GetInstance()
        {
            if (Instance == null)
            {
                Instance = new State_WaitingForResult();
            }
            return Instance;
        }

        public override void Enter(SystemControl entity_Type)
        {
            Toolkit.Instance.PrintEnterState(this);
        }

        public override void Execute(SystemControl entity_Type)
        {
            if (entity_Type.HaveResult)
            {
                State_ShowGameType.GetInstance().SetDuraTime(ReceiveData.Instance.ShowGameTypeTime);
                entity_Type.ChangeState(State_ShowGameType.GetInstance());
            }
            else
            {
                // The read happens on one frame, and HaveResult is checked on the next.
                if (ReceiveData.Instance.haveGameResult())
                {
                    entity_Type.ReadResult();
                }
            }
        }

        public override void Exit(SystemControl entity_Type)
        {
            UIShowAndHideManager.instance.Hide();
        }
    }
}
