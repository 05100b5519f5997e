/*
 * Waits after the last spin until ReceiveData has a finished result, then reads the chip result
 * and moves to State_ShowResultUI with ShowResultUITime. Exit shows the result panel and sets the
 * player's chip and gold from GetFinishedResult. A null result only logs a warning and leaves both
 * balances unchanged.
 */
using UnityEngine;

namespace ForestPartyGame
{
    public class State_WaitingForShowUI : State<SystemControl>
    {
        private static State_WaitingForShowUI Instance;
        public State_WaitingForShowUI()
        { 
        }
        public static State_WaitingForShowUI GetInstance()
        {
            if (Instance == null)
            {
                Instance = new State_WaitingForShowUI();
            }
            return Instance;
        }

        public override void Enter(SystemControl entity_Type)
        {
            Toolkit.Instance.PrintEnterState(this);
        }

        public override void Execute(SystemControl entity_Type)
        {
            if (ReceiveData.Instance.haveFinishedResult())
            {
                // The chip result is read before the change of state.
                entity_Type.ReadChipResult();
                State_ShowResultUI.GetInstance().SetDuraTime(ReceiveData.Instance.ShowResultUITime);
                entity_Type.ChangeState(State_ShowResultUI.GetInstance());
            }
        }

        public override void Exit(SystemControl entity_Type)
        {
            GameUIControl.instance.ShowGameResult();
            GameEndResult tresult = entity_Type.GetFinishedResult();
            if (tresult != null)
            {
                long iOwerNote = tresult.iOwerNote;
                long iOwerMoney = tresult.iOwerMoney;
                // iOwerNote becomes the chip count and iOwerMoney the gold.
                PlayerData.Instance.SetChip(iOwerNote);
                PlayerData.Instance.SetGold(iOwerMoney);
            }
            else
            {
                HNLogger.WarningInfo("GameEndResult==null", "State_WaitingForShowUI", "Exit");
            }
        }
    }
}
