/*
 * Resets the client to a clean round and jumps into the phase recorded by GameLogicTable.
 * InitGameState fills NextState, RemainderTime, pointPosition and the history before SystemControl
 * enters this state. Execute resets every scene controller, and ToNextState then either reopens
 * betting or fast-forwards the wheel to the stored result. The chosen state is always reached
 * through State_Empty rather than directly.
 */
using Tools;
using UnityEngine;
namespace ForestPartyGame
{
    public class State_Init : State<SystemControl>
    {
        private static State_Init Instance;
        public State<SystemControl> NextState;

        /// <summary>
        /// Ten fixed slots are reused between rounds; only the first historyLength entries are
        /// valid.
        /// </summary>
        public ResultHistory[] history = new ResultHistory[10];
        public int historyLength;

        public float RemainderTime;

        /// <summary>
        /// The first finger position from a play snapshot, used only when resuming in the animation
        /// phase.
        /// </summary>
        public int pointPosition;
        private GameType gt;
        public static State_Init GetInstance()
        {
            if (Instance == null)
            {
                Instance = new State_Init();
            }

            return Instance;
        }

        public override void Enter(SystemControl entity_Type)
        {
            Tools.HNSingleton<Toolkit>.Instance.PrintEnterState(this);
            GameUIControl.instance.InitShow();
        }

        /// <summary>
        /// Runs the full reset on every Execute and then calls ToNextState.
        /// </summary>
        public override void Execute(SystemControl entity_Type)
        {
            HNLogger.Log("Datacinfig.Instance.InitFinished :" + HNSingleton<Datacinfig>.Instance.InitFinished, "State_Init");
            entity_Type.IsShowingUI = false;
            GameUIControl.instance.isChangeCrystal = false;
            SenceFireControl.Instance.Hide();
            GameUIControl.instance.ShowVFX(false);
            AnimalItemControl.Instance.StopRotate();
            AnimalItemControl.Instance.LayoutAgain();
            ColorItemControl.Instance.LayoutColorAgain();
            TurnTableControl.Instance.StopRotate();
            TurnTableControl.Instance.SetPointPosition(0);
            HNSingleton<ReceiveData>.Instance.ReadMulply();
            GameUIControl.instance.InitAddBets();
            ShowAwardRecord.Instance.Show(history, historyLength);
            GameUIControl.instance.HideGameResult();
            TurnTableControl.Instance.ReSetState();
            MainCaremaControl.Instance.init();
            BigFourControl.Instance.HideBigFour();
            entity_Type.ReSetRotate();
            ToNextState(entity_Type);
        }

        public override void Exit(SystemControl entity_Type)
        {
        }

        /// <summary>
        /// Clones into existing entries and allocates only for empty slots. length must be at most
        /// 10 and at most th.Length, or the indexing throws.
        /// </summary>
        public void SetTHistory(THistory[] th, int length)
        {
            for (int i = 0; i < length; i++)
            {
                ResultHistory h = history[i];
                if (h == null)
                {
                    h = new ResultHistory(th[i]);
                    history[i] = h;
                }
                else
                {
                    h.clone(th[i]);
                }

            }
            historyLength = length;
        }
        /// <summary>
        /// When resuming into betting, this only clears and shows the betting UI. Otherwise it
        /// loads the rotate result, closes betting and plays the game-type music. For states that
        /// come after rotation, it also snaps the animal ring and turntable straight to the current
        /// rotation's stop positions before passing the position on.
        /// </summary>
        private void ToNextState(SystemControl entity_Type)
        {
            if (NextState is State_Bet)
            {
                GameUIControl.instance.cleanShow();
                UIShowAndHideManager.instance.show();
            }
            else
            {
                entity_Type.ReadResult();
                RotateResult result = entity_Type.GetRotateResult();
                // A missing result returns before any next state is scheduled.
                if (result == null)
                {
                    HNLogger.ErrorInfo("T_SC_Result is null", "State_Init", "ToNextState");
                    return;
                }
                result.SetThistory(history, historyLength);
                gt = entity_Type.GetGameType();
                GameUIControl.instance.cleanShow();
                UIShowAndHideManager.instance.Hide();
                entity_Type.BetAllowable = false;
                HNSingleton<Datacinfig>.Instance.IsReadyNextGame = false;
                GameUIControl.instance.ShowTime(0);
                entity_Type.ShowGameTypeMusic(gt);
                // Only State_Rotate_Num and State_Rotate have ShowGameType called here.
                // State_ShowGameType and State_ShowSendLightNum get nothing extra.
                if (NextState is State_ShowGameType)
                {

                }
                else if (NextState is State_Rotate_Num)
                {
                    entity_Type.ShowGameType(gt);
                }
                else if (NextState is State_ShowSendLightNum)
                {

                }
                else if (NextState is State_Rotate)
                {
                    entity_Type.ShowGameType(gt);
                }
                else
                {
                    // The remaining states come after rotation in the round, so the current
                    // rotation index picks the stop values. For example, index 0 reads
                    // byStopRunAinamalNum[0] and byFinger[0].
                    int curruntrotate = entity_Type.GetCurruntRotate();
                    result = entity_Type.GetRotateResult();
                    if (result == null)
                    {
                        HNLogger.ErrorInfo("T_SC_Result is null", "State_Init", "ToNextState");
                        return;
                    }
                    byte animal = result.byStopRunAinamalNum[curruntrotate];
                    byte position = result.byFinger[curruntrotate];

                    int _animalPos = Tools.HNSingleton<Toolkit>.Instance.ByteToInt(animal);
                    int _pointPos = Tools.HNSingleton<Toolkit>.Instance.ByteToInt(position);
                    AnimalItemControl.Instance.RotateImmediately(_animalPos);
                    TurnTableControl.Instance.RotateImmediately(_pointPos);
                    // NextRotate is called only after both positions have been read from the
                    // current index.
                    entity_Type.NextRotate();
                    if (gt != GameType.GS_CHILD_SEND_LAMP)
                    {
                        TurnTableControl.Instance.DisplayStage();
                    }
                    if (NextState is State_LookAtAnimal)
                    {
                        State_LookAtAnimal.GetInstance().SetPosition(_pointPos);
                    }
                    else if (NextState is State_AnimalMove)
                    {
                        MainCaremaControl.Instance.RotateToLookAtAnimalImmediately(_pointPos);
                        State_AnimalMove.GetInstance().SetPosition(_pointPos);
                    }
                    else if (NextState is State_ShowAnimation)
                    {
                        if (gt != GameType.GS_CHILD_SEND_LAMP)
                        {
                            GameUIControl.instance.isChangeCrystal = true;
                            TurnTableControl.Instance.DisplayStage();
                            // The move and camera use pointPosition from the snapshot, while the
                            // state itself receives _pointPos.
                            AnimalItemControl.Instance.AnimalMoveToCenterImmediately(pointPosition);
                            MainCaremaControl.Instance.RotateToLookAtAnimalImmediately(pointPosition);
                        }
                        State_ShowAnimation.GetInstance().SetPosition(_pointPos);
                    }
                }
            }
            // The chosen state receives RemainderTime as its duration before it is scheduled.
            NextState.SetDuraTime(RemainderTime);
            SetNextState(entity_Type);
        }

        /// <summary>
        /// Schedules State_Empty with a duration of 1 and next set to the chosen state. The real
        /// switch then happens on State_Empty's first Execute.
        /// </summary>
        private void SetNextState(SystemControl entity_Type)
        {
            State_Empty.GetInstance().SetDuraTime(1f);
            State_Empty.GetInstance().next = NextState;
            entity_Type.SetCurruntState(State_Empty.GetInstance());
        }
    }
}
