/*
 * Runs the game's state machine: Update calls Execute on the current state every frame, and
 * ChangeState runs Exit on the old state and Enter on the new one. Between states it holds the
 * round's RotateResult and GameEndResult, which the states take from ReceiveData's queues, along
 * with the count of turns done. It offers the checks and display calls the states use, such as
 * turn counting, whether the wheel and pointer have stopped, game-type text and music, and
 * recording where the pointer stopped. Destroying the scene clears the per-game singletons.
 */
using UnityEngine;
using UnityEngine.UI;
using Tools;

namespace ForestPartyGame
{
    /// <summary>
    /// 状态机的拥有者：每帧执行当前状态，保存本局开奖和结算结果，以及转动到第几次。
    /// 进入游戏场景时场景数据已处理完，从 State_Init 开始。
    /// </summary>
    public class SystemControl : MonoBehaviour
    {
        public static SystemControl Instance;

        /// <summary>
        /// Flags shared by the states and other components; BetAllowable also changes how
        /// PlayerData.SetChip counts chips.
        /// </summary>
        public bool IsShowingUI;
        public bool BetAllowable;
        public bool IsShowAnimation;

        private State<SystemControl> curruntState;
        private RotateResult rotateResult;
        private GameEndResult finishedResult;
        /// <summary>
        /// Index of the turn now being played, counted from 0.
        /// </summary>
        private int curruntRotate;
        private Text GameTypeText;
        private GameObject Nums;

        public bool HaveResult
        {
            get { return rotateResult != null; }
        }

        void Awake()
        {
            Instance = this;
            GameTypeText = GameObject.Find("GameUI").transform.FindChild("GameType").GetComponent<Text>();
            Nums = GameObject.Find("senceObject").transform.FindChild("Nums").gameObject;
            // Hidden at start; ShowNums and HideNums switch it later.
            Nums.SetActive(false);
        }

        void Start()
        {
            // 加载界面等到场景数据处理完才激活本场景
            if (HNSingleton<Datacinfig>.Instance.InitFinished)
            {
                // If the scene data is not ready, no state is entered, and Update does nothing
                // until a state is set.
                ChangeState(State_Init.GetInstance());
            }
            if (LoadingManager.Instance != null)
            {
                LoadingManager.Instance.End();
            }
        }

        void Update()
        {
            if (curruntState != null)
            {
                curruntState.Execute(this);
            }
        }

        /// <summary>
        /// 离开游戏：本局数据全部清除，下次进入重新初始化
        /// </summary>
        void OnDestroy()
        {
            Instance = null;
            HNSingleton<Datacinfig>.Instance.DestroySelf();
            HNSingleton<ReceiveData>.Instance.DestroySelf();
            HNSingleton<PlayerData>.Instance.DestroySelf();
        }

        #region 状态
        public void ChangeState(State<SystemControl> state)
        {
            if (curruntState != null)
            {
                // Exit runs before Enter, so the old state finishes before the new one starts.
                curruntState.Exit(this);
            }
            curruntState = state;
            curruntState.Enter(this);
        }

        /// <summary>
        /// 只换当前状态，不调用 Exit 和 Enter
        /// </summary>
        public void SetCurruntState(State<SystemControl> state)
        {
            // Used where the state must change without running Enter setup or Exit cleanup.
            curruntState = state;
        }
        #endregion

        #region 开奖结果
        /// <summary>
        /// 取出队列中的开奖结果；中途进入送灯时从记录的次数开始
        /// </summary>
        public void ReadResult()
        {
            // Dequeues directly, so haveGameResult must be true first.
            rotateResult = new RotateResult(HNSingleton<ReceiveData>.Instance.GetGameResult());
            curruntRotate = HNSingleton<Datacinfig>.Instance.CurruntResultIndex;
            // Reset so that the starting turn from a mid-round entry applies to this read only.
            HNSingleton<Datacinfig>.Instance.CurruntResultIndex = 0;
        }

        public RotateResult GetRotateResult()
        {
            return rotateResult;
        }

        public GameType GetGameType()
        {
            // With no result held, the round counts as a normal one.
            return rotateResult == null ? GameType.GS_CHILD_NORMAL : HNSingleton<ReceiveData>.Instance.GetGameType(rotateResult.bySetpType);
        }

        public void ClearResult()
        {
            rotateResult = null;
        }

        public void ReadChipResult()
        {
            finishedResult = new GameEndResult();
            // Also dequeues directly, so haveFinishedResult must be true first.
            finishedResult.clone(HNSingleton<ReceiveData>.Instance.GetFinishedResult());
        }

        public GameEndResult GetFinishedResult()
        {
            return finishedResult;
        }

        public void ClearChipResult()
        {
            finishedResult = null;
        }

        public int GetCurruntRotate()
        {
            return curruntRotate;
        }

        public void NextRotate()
        {
            curruntRotate++;
        }

        public void ReSetRotate()
        {
            curruntRotate = 0;
        }

        /// <summary>
        /// 本局的转动都已完成
        /// </summary>
        public bool RotateIsOver()
        {
            // Example: a send-lamp result with bySelectNum 3 is over once curruntRotate reaches 3,
            // after turns 0, 1 and 2; with no result it counts as over.
            return rotateResult == null || curruntRotate >= rotateResult.RotateCount();
        }

        /// <summary>
        /// 转盘和指针都已停下
        /// </summary>
        public bool RotatingIsOver()
        {
            // Both IsRotating flags must be false; the pointer's flag clears when its tween
            // completes or is killed.
            return !AnimalItemControl.Instance.IsRotating && !TurnTableControl.Instance.IsRotating;
        }

        /// <summary>
        /// 中奖动物走上舞台（送灯除外）
        /// </summary>
        public bool AppearOnTheStage()
        {
            return GetGameType() != GameType.GS_CHILD_SEND_LAMP;
        }
        #endregion

        #region 显示
        public void ShowGameType(GameType gt)
        {
            string name = string.Empty;
            switch (gt)
            {
                case GameType.GS_CHILD_NORMAL:
                    name = "普通";
                    break;
                case GameType.GS_CHILD_BIG_THREE:
                    name = "大三元";
                    break;
                case GameType.GS_CHILD_BIG_FOUR:
                    name = "大四喜";
                    BigFourControl.Instance.ShowBigFour();
                    break;
                case GameType.GS_CHILD_LINGHTNING:
                    // Reads rotateResult, so a lightning step needs a result to be held.
                    name = "闪电 x" + rotateResult.byMultiple;
                    break;
                case GameType.GS_CHILD_SEND_LAMP:
                    name = "送灯";
                    break;
                case GameType.GS_CHILD_HANDSEL:
                    name = "彩金";
                    break;
            }
            // Any other value leaves the text empty.
            GameTypeText.text = name;
        }

        public void ShowGameTypeMusic(GameType gt)
        {
            // The music is looked up by the enum member's name.
            GameResourceSixLion.Instance.PlayBackground(gt.ToString());
        }

        public void ShowNums()
        {
            Nums.SetActive(true);
        }

        public void HideNums()
        {
            Nums.SetActive(false);
        }

        public void ShowCurruntColorOrder()
        {
            ColorItemControl.Instance.LayoutColorAgain();
        }

        public void ShowCurruntAnimalOrder()
        {
            AnimalItemControl.Instance.LayoutAgain();
        }

        /// <summary>
        /// 转动停下后记录转盘各位置上的动物
        /// </summary>
        public void RecordCurruntAnimalOrder()
        {
            byte[] order = HNSingleton<ReceiveData>.Instance.CurruntAnimalOrder;
            for (int i = 0; i < order.Length; i++)
            {
                // Writes into ReceiveData's own array, since order refers to that array.
                order[i] = AnimalItemControl.Instance.GetSpecifyAnimal(i).animalType;
            }
        }

        /// <summary>
        /// 指针停下的动物和颜色记入开奖记录
        /// </summary>
        public void ReportResult(int pointerPosition)
        {
            // 中途重新进入时本局结果已被清除
            if (rotateResult == null)
            {
                return;
            }
            THistory h = new THistory();
            // The area code comes from the animal and colour at the pointer's position, through
            // Toolkit.ToAreaCode.
            h.byHistoryPic = (byte)HNSingleton<Toolkit>.Instance.ToAreaCode(AnimalItemControl.Instance.GetSpecifyAnimal(pointerPosition).GetAnimalType(), ColorItemControl.Instance.GetSpecifyColor(pointerPosition).GetColorType());
            h.byMultiple = rotateResult.byMultiple;
            h.byChildStep = rotateResult.bySetpType;
            h.byBankerEquAndFreeHome = rotateResult.byBankerEquAndFreeHome;
            rotateResult.AddHistory(new ResultHistory(h));
            // Refreshes the on-screen record with the list that now has this turn first.
            ShowAwardRecord.Instance.Show(rotateResult.history, rotateResult.historyLength);
        }

        /// <summary>
        /// 结算界面时整理桌面：灯换成下一局的颜色，收起舞台和特效
        /// </summary>
        public void InitToNextGame()
        {
            if (finishedResult != null)
            {
                // The next round's light colours come from the settlement, when one was read.
                HNSingleton<ReceiveData>.Instance.SetColorOrder(finishedResult.byColor);
            }
            curruntRotate = 0;
            GameTypeText.text = string.Empty;
            TurnTableControl.Instance.ReSetState();
            BigFourControl.Instance.HideBigFour();
            MainCaremaControl.Instance.init();
        }
        #endregion
    }
}
