/*
 * End of a round. It hides the scene fire, plays the end music and sets IsShowingUI. Once 60% of
 * DuraTime has passed, it resets the game for the next round a single time. When DuraTime has
 * fully passed and Datacinfig.IsReadyNextGame is true, it starts State_Bet with BetTimeCount. Exit
 * hides the result, clears chip and result data, and runs the reset if the state was left before
 * it happened.
 */
using UnityEngine;

namespace ForestPartyGame
{
    public class State_ShowResultUI : State<SystemControl>
    {
        private static State_ShowResultUI Instance;
        /// <summary>
        /// Guards ReSetGameState so it runs once per visit.
        /// </summary>
        bool IsExcuted = false;
        private float t;
        public AnimalItem CenterAnimal;

        public State_ShowResultUI()
        {
        }

        public static State_ShowResultUI GetInstance()
        {
            if (Instance == null)
            {
                Instance = new State_ShowResultUI();
            }

            return Instance;
        }

        public override void Enter(SystemControl entity_Type)
        {
            SenceFireControl.Instance.Hide();
            Toolkit.Instance.PrintEnterState(this);
            GameResourceSixLion.Instance.PlayBackground("End");
            t = 0;
            IsExcuted = false;
            entity_Type.IsShowingUI = true;
            GameUIControl.instance.ShowVFX(false);
        }

        public override void Execute(SystemControl entity_Type)
        {
            t += Time.deltaTime;
            // With DuraTime 5, the reset happens after 3 s. The single & evaluates both operands,
            // but neither has side effects.
            if (t > DuraTime * 0.6f & !IsExcuted)
            {
                ReSetGameState(entity_Type);
                IsExcuted = true;
            }
            // The wait can run past DuraTime while IsReadyNextGame is false; State_Bet.Exit clears
            // that flag.
            if (Datacinfig.Instance.IsReadyNextGame && t >= DuraTime)
            {
                State_Bet.GetInstance().SetDuraTime(ReceiveData.Instance.BetTimeCount);
                entity_Type.ChangeState(State_Bet.GetInstance());
            }
        }

        public override void Exit(SystemControl entity_Type)
        {
            GameUIControl.instance.HideGameResult();
            entity_Type.ClearChipResult();
            // Covers a change of state that happens before the 60% mark.
            if (!IsExcuted)
            {
                ReSetGameState(entity_Type);
                IsExcuted = true;
            }
            entity_Type.ClearResult();
            entity_Type.IsShowingUI = false;
            GameUIControl.instance.isChangeCrystal = false;
        }
        void ReSetGameState(SystemControl entity_Typ)
        {
            // CenterAnimal is a public field set from outside; when it is null, the move back is
            // skipped.
            if (CenterAnimal != null)
            {
                CenterAnimal.MoveBack();
            }
            entity_Typ.InitToNextGame();
            GameUIControl.instance.InitShow();
            BigThreeAnimalManager.Instance.HideAll();
            ReceiveData.Instance.RecordAnimalOrder();
        }
    }
}
