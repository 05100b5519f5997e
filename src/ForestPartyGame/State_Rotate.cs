/*
 * Spin phase of a round. It reads the current rotation's slots from SystemControl's RotateResult,
 * then starts the animal ring and the pointer turning. During the spin it flashes random bonus
 * values, and in BIG_THREE mode it cycles animal displays. Once DuraTime has run out and
 * SystemControl reports the turning is over, it applies the effects for the mode. It then goes to
 * State_LookAtAnimal when the animal appears on the stage, or to State_ShowAnimation otherwise. On
 * exit it reports the result, logs a T_Client_Result snapshot and advances SystemControl to the
 * next rotation.
 */
using UnityEngine;
using ForestPartyGame.HNT;
using ForestPartyGame;

namespace ForestPartyGame
{
    public class State_Rotate : State<SystemControl>
    {
        private static State_Rotate Instance;
        /// <summary>
        /// These fields belong to one shared instance, so they keep their values from the previous
        /// spin until Init overwrites them.
        /// </summary>
        private int ByBankerEquAndFreeHome;
        private int FirstAnimalPosition;
        private int PointerPosition;
        private int randomindex = 0;
        private T_Client_Result client;
        private float t, tt;

        private GameType gt = GameType.GS_CHILD_NORMAL;

        public State_Rotate()
        {
        }

        public static State_Rotate GetInstance()
        {
            if (Instance == null)
            {
                Instance = new State_Rotate();
            }

            return Instance;
        }

        public override void Enter(SystemControl entity_Type)
        {
            // isChange stays true for the whole spin; Exit clears it before calling Maker.
            MakerManager.Instance.isChange = true;
            Toolkit.Instance.PrintEnterState(this);
            // A new T_Client_Result is made on each entry, so no values carry over from the last
            // spin.
            client = new T_Client_Result();
            client.Init();
            UIShowAndHideManager.instance.Hide();
            GameUIControl.instance.ShowTime(0);
            // Init must run before the rotate calls, which use FirstAnimalPosition and
            // PointerPosition. If RotateResult is null, Init returns early and the previous values
            // and gt stay in place.
            Init(entity_Type);
            AnimalItemControl.Instance.rotate(FirstAnimalPosition, DuraTime);
            TurnTableControl.Instance.rotate(PointerPosition, DuraTime);
            if (gt == GameType.GS_CHILD_BIG_THREE)
            {
                BigThreeRandomAnimal();
            }
            // The extra second comes after the tweens start, so the state waits at least one
            // second longer than the spin. With RotationTime 10, State_ShowSendLightNum passes 8,
            // so the spin takes 8 s and the state at least 9 s.
            DuraTime++;
        }

        public override void Execute(SystemControl entity_Type)
        {
            DuraTime -= Time.deltaTime;
            // Both the timer and SystemControl.RotatingIsOver are required. Until both are true,
            // the else branch runs every frame, including frames after the timer has run out.
            if (DuraTime <= 0 && entity_Type.RotatingIsOver())
            {
                if (gt == GameType.GS_CHILD_BIG_FOUR)
                {
                    // BIG_FOUR uses the color at the pointer slot to set the particle color.
                    ColorItem item = ColorItemControl.Instance.GetSpecifyColor(PointerPosition);
                    ColorType colortype = item.GetColorType();
                    ChangeParticalColor.Instance.OveredChange(colortype);
                }
                if (gt == GameType.GS_CHILD_BIG_THREE)
                {

                    AnimalItem item = AnimalItemControl.Instance.GetSpecifyAnimal(PointerPosition);

                    // The animal type of the item at the pointer slot is cast to Animal to show
                    // the winning animal and its award animation.
                    Animal animaltype = (Animal)(item.animalType);

                    BigThreeAnimalManager.Instance.AppearOne(animaltype);
                    BigThreeAnimalManager.Instance.PlayAwrardAni();
                }

                if (entity_Type.AppearOnTheStage())
                {
                    State_LookAtAnimal.GetInstance().SetPosition(PointerPosition);
                    State_LookAtAnimal.GetInstance().SetDuraTime(ReceiveData.Instance.LookAtAnimalTime);
                    entity_Type.ChangeState(State_LookAtAnimal.GetInstance());
                }
                else
                {
                    State_ShowAnimation.GetInstance().SetPosition(PointerPosition);
                    State_ShowAnimation.GetInstance().SetDuraTime(ReceiveData.Instance.ShowAinimation);
                    entity_Type.ChangeState(State_ShowAnimation.GetInstance());
                }
            }
            else
            {
                RandomBonus();
                if (gt == GameType.GS_CHILD_BIG_THREE)
                {
                    BigThreeRandomAnimal();
                }
            }

        }

        public override void Exit(SystemControl entity_Type)
        {
            MakerManager.Instance.isChange = false;
            // Maker receives the banker or free value read in Init.
            MakerManager.Instance.Maker(ByBankerEquAndFreeHome);
            entity_Type.RecordCurruntAnimalOrder();
            entity_Type.ReportResult(PointerPosition);
            SendCheckData(entity_Type);
            // NextRotate comes last, so everything before it still refers to the rotation that
            // just finished.
            entity_Type.NextRotate();
        }

        public void Init(SystemControl entity_Type)
        {
            RotateResult tresult = entity_Type.GetRotateResult();
            if (tresult == null)
            {
                HNLogger.ErrorInfo("RotateResult is null", "State_Rotate", "Init");
                return;
            }
            gt = entity_Type.GetGameType();
            int curruntRotate = entity_Type.GetCurruntRotate();
            // The stop and finger arrays hold one entry for each rotation of the round, indexed by
            // the current rotation; byBankerEquAndFreeHome is a single value for the whole result.
            byte byStopRunAinamalNum = tresult.byStopRunAinamalNum[curruntRotate];
            byte byFinger = tresult.byFinger[curruntRotate];
            byte byBankerEquAndFreeHome = tresult.byBankerEquAndFreeHome;
            FirstAnimalPosition = Toolkit.Instance.ByteToInt(byStopRunAinamalNum);
            PointerPosition = Toolkit.Instance.ByteToInt(byFinger);
            HNLogger.Log("开奖指针位置：" + PointerPosition);
            ByBankerEquAndFreeHome = Toolkit.Instance.ByteToInt(byBankerEquAndFreeHome);
            // Resetting randomindex makes the BIG_THREE cycle start again from the first animal.
            randomindex = 0;
            client.Index = (byte)curruntRotate;
        }

        /// <summary>
        /// Every 0.3 s this shows a value from 1000 to 29999, since Unity's int Random.Range
        /// excludes its upper bound.
        /// </summary>
        public void RandomBonus()
        {
            tt += Time.deltaTime;
            if (tt >= 0.3f)
            {
                int randomValue = Random.Range(1000, 30000);
                GameUIControl.instance.SetBonus(randomValue);
                tt = 0;
            }

        }
        /// <summary>
        /// Every 0.1 s randomindex goes up by one. Values 1 to 4 modulo 5 show animals 1 to 4, and
        /// 0 skips that tick. The display therefore cycles through four animals with one blank
        /// step.
        /// </summary>
        public void BigThreeRandomAnimal()
        {
            if (Checktime())
            {
                randomindex++;
                int Animal = randomindex % 5;
                if (Animal == 0)
                {
                    return;
                }
                else
                {
                    byte an = (byte)Animal;
                    ForestPartyGame.Animal anstype = (ForestPartyGame.Animal)an;
                    BigThreeAnimalManager.Instance.AppearOne(anstype);
                }
            }
        }
        /// <summary>
        /// t is never reset in Enter, so any leftover time carries into the next spin. It is
        /// separate from tt, which RandomBonus uses.
        /// </summary>
        bool Checktime()
        {
            t += Time.deltaTime;
            if (t >= 0.1f)
            {
                t = 0;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Fills the client snapshot with the current animal and color orders, the pointer slot,
        /// and the animal and color types at that slot. It then prints the snapshot and logs the
        /// two types.
        /// </summary>
        void SendCheckData(SystemControl entity_Type)
        {
            client.SetAnimalOrder(ReceiveData.Instance.CurruntAnimalOrder);
            client.SetColorOrder(ReceiveData.Instance.ColorOrder);
            client.FingerPosition = (byte)PointerPosition;
            AnimalItem animal = AnimalItemControl.Instance.GetSpecifyAnimal(PointerPosition);
            ColorItem colorItem = ColorItemControl.Instance.GetSpecifyColor(PointerPosition);
            client.AnimalType = animal.animalType;
            client.ColorType = colorItem.colortype;
            Toolkit.Instance.Print(client);
            string str = string.Format("客户端开奖结果 Animal:{0},Color:{1}", animal.GetAnimalType(), colorItem.GetColorType());
            HNLogger.Log(str, "State_Rotate", "SendCheckData");
        }
    }
}
