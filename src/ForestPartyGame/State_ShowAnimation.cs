/*
 * Marks the animal at the winning slot as winner and sets SystemControl.IsShowAnimation for
 * DuraTime seconds. After that it goes to State_WaitingForShowUI once every rotation is done, or
 * to State_ShowSendLightNum for the next spin. The value of AppearOnTheStage taken at entry
 * decides whether Exit zooms the camera back out after the close-up from State_LookAtAnimal and
 * State_AnimalMove.
 */
using UnityEngine;

namespace ForestPartyGame
{
    public class State_ShowAnimation : State<SystemControl>
    {
        private static State_ShowAnimation Instance;

        private int position;
        public AnimalItem animal;
        private Vector3 cameramainposition;
        public bool AppearOnTheStage = false;

        public State_ShowAnimation()
        { 
        }

        public static State_ShowAnimation GetInstance()
        {
            if (Instance == null)
            {
                Instance = new State_ShowAnimation();
            }
            return Instance;
        }

        public override void Enter(SystemControl entity_Type)
        {
            Toolkit.Instance.PrintEnterState(this);
            animal = AnimalItemControl.Instance.GetSpecifyAnimal(position);
            // Read once at entry, so Exit uses the same answer that decided the path into this
            // state.
            AppearOnTheStage = entity_Type.AppearOnTheStage();
            animal.IsWinner = true;
            entity_Type.IsShowAnimation = true;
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
            if (AppearOnTheStage)
            {
                // Zooms out over 2 seconds.
                MainCaremaControl.Instance.ZoomOut(2);
            }
            // Both flags set in Enter are cleared here.
            animal.IsWinner = false;
            entity_Type.IsShowAnimation = false;
        }
        public void SetPosition(int position)
        {
            this.position = position;
        }

        void NextState(SystemControl entity_Type)
        {
            if (entity_Type.RotateIsOver())
            {
                entity_Type.ChangeState(State_WaitingForShowUI.GetInstance());
            }
            else
            {
                // This closes the per-spin loop: State_ShowSendLightNum, State_Rotate, then back
                // here, until RotateIsOver is true.
                State_ShowSendLightNum.GetInstance().SetDuraTime(ReceiveData.Instance.ShowSendLightNumTime);
                entity_Type.ChangeState(State_ShowSendLightNum.GetInstance());
            }
        }
    }
}
