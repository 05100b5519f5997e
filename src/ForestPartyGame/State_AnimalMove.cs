/*
 * Game state that moves the animal at the chosen slot toward the center and brings the camera down
 * onto it. After DuraTime seconds it passes the same slot to State_ShowAnimation. The state is a
 * single shared instance, so the caller must call SetPosition and SetDuraTime before changing into
 * it, as State_LookAtAnimal does.
 */
using UnityEngine;

namespace ForestPartyGame
{
    public class State_AnimalMove : State<SystemControl>
    {
        private static State_AnimalMove Instance;
        private int position;

        private AnimalItem ai;

        public State_AnimalMove()
        {
        }

        public static State_AnimalMove GetInstance()
        {
            if (Instance == null)
            {
                Instance = new State_AnimalMove();
            }
            return Instance;
        }

        public override void Enter(SystemControl entity_Type)
        {
            Toolkit.Instance.PrintEnterState(this);
            ai = AnimalItemControl.Instance.GetSpecifyAnimal(position);
            ai.MoveToCenterMyItween(DuraTime);
            // The camera move takes twice the state's duration and starts after half of it, so it
            // continues after this state has ended. With DuraTime 2, the camera finishes at 5.5 s
            // while the state leaves at 2 s.
            MainCaremaControl.Instance.MoveDown(DuraTime * 2, DuraTime * 0.5f, ai);
        }

        public override void Execute(SystemControl entity_Type)
        {
            // DuraTime serves as the remaining time and counts down to zero or below.
            DuraTime -= Time.deltaTime;
            if (DuraTime <= 0)
            {
                State_ShowAnimation.GetInstance().SetPosition(position);
                State_ShowAnimation.GetInstance().SetDuraTime(ReceiveData.Instance.ShowAinimation);
                entity_Type.ChangeState(State_ShowAnimation.GetInstance());
            }
        }

        public override void Exit(SystemControl entity_Type)
        {
        }

        public void SetPosition(int position)
        {
            this.position = position;
        }
    }
}
