/*
 * Betting phase of a round. On entry it clears bets, result queues and UI, opens betting on
 * SystemControl and shows the countdown. Each second it subtracts one from DuraTime and updates
 * the display. It moves to State_WaitingForResult when the countdown ends, when BetAllowable is
 * cleared, or when a game result is already queued. On exit it zeroes the timer, closes betting,
 * submits the bets and clears IsReadyNextGame, which State_ShowResultUI waits on before starting
 * the next bet phase.
 */
using UnityEngine;

namespace ForestPartyGame
{
    public class State_Bet : State<SystemControl>
    {
        private static State_Bet Instance;

        /// <summary>
        /// Seconds gathered toward the next countdown step.
        /// </summary>
        private float t;

        public State_Bet()
        {
        }
        public static State_Bet GetInstance()
        {
            if (Instance == null)
            {
                Instance = new State_Bet();
            }

            return Instance;
        }
        public override void Enter(SystemControl entity_Type)
        {
            Toolkit.Instance.PrintEnterState(this);
            // Starting at -1 makes the first countdown step come after two seconds. With DuraTime
            // 15, the display holds 15 for about 2 s, then shows 14, 13 and so on.
            t = -1;
            ColorItemControl.Instance.PlayLayoutTween();
            PlayerData.Instance.ResetBetData();
            ReceiveData.Instance.ReadMulply();
            GameUIControl.instance.cleanShow();
            GameUIControl.instance.ShowTime((int)DuraTime);
            GameResourceSixLion.Instance.Play("start_bet");
            GameResourceSixLion.Instance.PlayBackground("Wait");
            entity_Type.BetAllowable = true;
            UIShowAndHideManager.instance.show();
            GameUIControl.instance.ShowChaoDuan(true);
            GameUIControl.instance.UpdateOdds();
            // Clearing both queues here means the haveGameResult check in Execute reacts only to
            // results that arrive after entry.
            ReceiveData.Instance.ClearFishedResultQueue();
            ReceiveData.Instance.ClearResultQueue();
            entity_Type.ClearChipResult();
            entity_Type.ClearResult();
            entity_Type.ShowCurruntColorOrder();
            entity_Type.ShowCurruntAnimalOrder();
        }

        public override void Execute(SystemControl entity_Type)
        {
            if (Checktime())
            {
                // DuraTime drops by whole seconds here, unlike the per-frame countdown in the
                // other states.
                DuraTime--;
                GameUIControl.instance.ShowTime((int)DuraTime);
            }
            if (DuraTime <= 0 || entity_Type.BetAllowable == false || ReceiveData.Instance.haveGameResult())
            {
                entity_Type.ChangeState(State_WaitingForResult.GetInstance());
            }
            // Input is still read on the frame the state changes.
            CheckInput();
        }

        public override void Exit(SystemControl entity_Type)
        {
            DuraTime = 0;
            GameUIControl.instance.ShowTime((int)DuraTime);
            entity_Type.BetAllowable = false;
            // Bets are submitted on every exit, whatever the reason for leaving.
            SubmitBetResult();
            Datacinfig.Instance.IsReadyNextGame = false;
            GameUIControl.instance.ShowChaoDuan(false);
        }
        bool Checktime()
        {
            t += Time.deltaTime;
            if (t >= 1)
            {
                t = 0;
                return true;
            }
            else
            {
                return false;
            }
        }
        void SubmitBetResult()
        {
            GameUIControl.instance.Submit();
        }

        /// <summary>
        /// F1 repeats the last bet and Space bets on everything. Escape clears the bet in both
        /// PlayerData and the UI.
        /// </summary>
        void CheckInput()
        {
            if (Input.GetKeyDown(KeyCode.F1))
            {
                GameUIControl.instance.UseLastBet();
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                GameUIControl.instance.BetAll();
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                PlayerData.Instance.CleanBet();
                GameUIControl.instance.ClearAllBet();
            }
        }
    }
}
