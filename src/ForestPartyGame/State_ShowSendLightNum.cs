/*
 * Runs between spins. In send-lamp mode it plays a count of bySelectNum minus the current rotation
 * through ShowRotateNum; in other modes it sets DuraTime to 0. Once DuraTime is below zero, it
 * starts State_Rotate with RotationTime - 2. State_Rotate_Num and State_ShowAnimation both lead
 * here.
 */
using UnityEngine;
namespace ForestPartyGame
{
    public class State_ShowSendLightNum : State<SystemControl>
    {
        private static State_ShowSendLightNum Instance;
        public State_ShowSendLightNum()
        { 
        }
        public static State_ShowSendLightNum GetInstance()
        {
            if (Instance == null)
            {
                Instance = new State_ShowSendLightNum();
            }

            return Instance;
        }

        public override void Enter(SystemControl entity_Type)
        {
            Toolkit.Instance.PrintEnterState(this);
            ShowRotateNumUI(entity_Type);
            GameUIControl.instance.ShowTime(0);
        }

        public override void Execute(SystemControl entity_Type)
        {
            // Because the test is >= 0, a DuraTime of 0 is first pushed negative and the state
            // leaves on the next frame, so it always lasts at least two frames.
            if (DuraTime >= 0)
            {
                DuraTime -= Time.deltaTime;
            }
            else
            {
                // With RotationTime 10, State_Rotate gets 8 s; its Enter then adds one second to
                // its own wait.
                State_Rotate.GetInstance().SetDuraTime(ReceiveData.Instance.RotationTime - 2);
                entity_Type.ChangeState(State_Rotate.GetInstance());
            }
        }

        public override void Exit(SystemControl entity_Type)
        {
        }
        public void ShowRotateNumUI(SystemControl entity_Type)
        {
            GameType bgt = entity_Type.GetGameType();
            if (bgt == GameType.GS_CHILD_SEND_LAMP)
            {
                RotateResult tresult = entity_Type.GetRotateResult();
                if (tresult == null)
                {
                    HNLogger.ErrorInfo("T_SC_Result is null", "State_ShowSendLightNum", "ShowRotateNumUI");
                    return;
                }
                int currruntRotate = entity_Type.GetCurruntRotate();

                byte bySetpType = tresult.bySelectNum;
                int SelectNum = Toolkit.Instance.ByteToInt(bySetpType);
                // With bySelectNum 5 on rotation 2, the count shown is 3.
                int OffsetNum = SelectNum - (currruntRotate);
                ShowRotateNum.Instance.Play(OffsetNum);
            }
            else
            {
                DuraTime = 0;
            }
        }
    }
}
