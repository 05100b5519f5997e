/*
 * Shows the stage and turns the camera rig toward the winning slot over DuraTime, with background
 * music and scene fire. When DuraTime drops below zero it passes the slot and MoveToCenterTime to
 * State_AnimalMove. State_Rotate enters this state when the animal appears on the stage.
 */
using UnityEngine;

namespace ForestPartyGame
{
    public class State_LookAtAnimal : State<SystemControl>
    {
        private static State_LookAtAnimal Instance;
        private int position;

        public State_LookAtAnimal()
        { 
        }

        public static State_LookAtAnimal GetInstance()
        {
            if (Instance == null)
            {
                Instance = new State_LookAtAnimal();
            }
            return Instance;
        }

        public override void Enter(SystemControl entity_Type)
        {
            Toolkit.Instance.PrintEnterState(this);
            TurnTableControl.Instance.DisplayStage();
            // Set here and cleared again in State_ShowResultUI.Exit.
            GameUIControl.instance.isChangeCrystal = true;
            MainCaremaControl.Instance.RotateToLookAtAnimal(position, DuraTime);
            GameResourceSixLion.Instance.PlayBackground("WaitforAnimal");
            SenceFireControl.Instance.Play();
        }

        public override void Execute(SystemControl entity_Type)
        {
            DuraTime -= Time.deltaTime;
            // Strictly less than zero, so a DuraTime of exactly 0 waits one more frame.
            if (DuraTime < 0)
            {
                State_AnimalMove.GetInstance().SetPosition(position);
                State_AnimalMove.GetInstance().SetDuraTime(ReceiveData.Instance.MoveToCenterTime);
                entity_Type.ChangeState(State_AnimalMove.GetInstance());
            }
        }

        public override void Exit(SystemControl entity_Type)
        {
            // VFX are turned on here; State_ShowResultUI.Enter turns them off.
            GameUIControl.instance.ShowVFX(true);
        }

        public void SetPosition(int position)
        {
            this.position = position;
        }
    }
}
