/*
 * Optional numbered spin before the main rotations. If RotateResult's bySetpType is 5, the numbers
 * are shown and the pointer turns to the slot for bySelectNum over DuraTime. Otherwise DuraTime is
 * set to 0 so the state passes straight through. Either way, it waits for
 * SystemControl.RotatingIsOver before going to State_ShowSendLightNum with ShowSendLightNumTime.
 * Exit calls ReSetRotate every time, then hides the numbers and plays a sound only in the lamp
 * case.
 */
using UnityEngine;

namespace ForestPartyGame
{
    public class State_Rotate_Num : State<SystemControl>
    {
        private static State_Rotate_Num Instance;
        private int PointerPosition;
        private bool IsSendLamp = false;
        private int ResuletNum;
        public State_Rotate_Num()
        {
        }
        public static State_Rotate_Num GetInstance()
        {
            if (Instance == null)
            {
                Instance = new State_Rotate_Num();
            }
            return Instance;
        }

        public override void Enter(SystemControl entity_Type)
        {
            Toolkit.Instance.PrintEnterState(this);
            GameUIControl.instance.ShowTime(0);
            Init(entity_Type);

            if (IsSendLamp)
            {
                entity_Type.ShowNums();
                TurnTableControl.Instance.rotate(PointerPosition, DuraTime);
            }
            else
            {
                // With DuraTime at 0, the first Execute takes it negative, and the state leaves as
                // soon as RotatingIsOver is true.
                DuraTime = 0;
            }
        }

        public override void Execute(SystemControl entity_Type)
        {
            DuraTime -= Time.deltaTime;
            if (DuraTime <= 0)
            {
                if (entity_Type.RotatingIsOver())
                {
                    State_ShowSendLightNum.GetInstance().SetDuraTime(ReceiveData.Instance.ShowSendLightNumTime);
                    entity_Type.ChangeState(State_ShowSendLightNum.GetInstance());
                }
            }
        }

        public override void Exit(SystemControl entity_Type)
        {
            // Runs on both paths, before any State_Rotate spin of the round.
            entity_Type.ReSetRotate();
            if (IsSendLamp)
            {
                entity_Type.HideNums();
                GameResourceSixLion.Instance.Play("prize_light");
            }
        }
        public void Init(SystemControl entity_Type)
        {
            // On a null result, IsSendLamp and PointerPosition keep their values from the previous
            // round.
            RotateResult tresult = entity_Type.GetRotateResult();
            if (tresult == null)
            {
                HNLogger.ErrorInfo("T_SC_Result is null", "State_Rotate_Num", "Init");
                return;
            }
            byte bySetpType = tresult.bySetpType;
            IsSendLamp = bySetpType == 5;
            byte bySelectNum = tresult.bySelectNum;
            ResuletNum = tresult.byResultNum;
            if (IsSendLamp)
            {
                // PointerPosition changes only in the lamp case.
                PointerPosition = Toolkit.Instance.NumToPosition(bySelectNum);
            }
        }
    }
}
