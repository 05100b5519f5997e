/*
 * Reads the round's game type from SystemControl, shows it and plays its music. After DuraTime it
 * moves to State_Rotate_Num with RotationTime. State_WaitingForResult enters this state once a
 * result has been read.
 */
using UnityEngine;

namespace ForestPartyGame
{
    public class State_ShowGameType : State<SystemControl>
    {
        private static State_ShowGameType Instance;

        /// <summary>
        /// Cached on each entry; until then it holds the normal type.
        /// </summary>
        private GameType gametype = GameType.GS_CHILD_NORMAL;
        public State_ShowGameType()
        { 
        }

        public static State_ShowGameType GetInstance()
        {
            if (Instance == null)
            {
                Instance = new State_ShowGameType();
            }
            return Instance;
        }

        public override void Enter(SystemControl entity_Type)
        {
            Toolkit.Instance.PrintEnterState(this);
            SetGameType(entity_Type);
            entity_Type.ShowGameType(gametype);
            entity_Type.ShowGameTypeMusic(gametype);
        }

        public override void Execute(SystemControl entity_Type)
        {
            DuraTime -= Time.deltaTime;
            if (DuraTime <= 0)
            {
                NextState(entity_Type);
            }
        }

        public override void Exit(SystemControl entity_Type)
        {
        }

        void SetGameType(SystemControl entity_Type)
        {
            gametype = entity_Type.GetGameType();
        }

        void NextState(SystemControl entity_Type)
        {
            // State_Rotate_Num gets the full RotationTime, while State_ShowSendLightNum later
            // gives State_Rotate RotationTime - 2.
            State_Rotate_Num.GetInstance().SetDuraTime(ReceiveData.Instance.RotationTime);
            entity_Type.ChangeState(State_Rotate_Num.GetInstance());
        }
    }
}
