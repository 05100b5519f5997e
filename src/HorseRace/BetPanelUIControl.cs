/*
 * Runs the horse race betting panel from server events and keeps its texts in step with the shared
 * HNSingleton<GameConfig> state. BeginBet stores the banker data, sets GameState to 1, picks
 * banker or player buttons, clears bets and slides the panel in. BeginFree sets GameState to 0,
 * zeroes both bet arrays, slides the panel out and stores the free-phase timer. UserBetResult
 * copies the answered area totals and, for the local seat, its own bets and money. Every redraw
 * reads GameConfig through Beting, which runs SetBetMoney and then SetMoney, while Update counts
 * down the iRemaindTime value that each phase handler resets.
 */
using UnityEngine;
using EventHandleModel;
using Tools;
using Object = UnityEngine.Object;
using ShareData;
using DG.Tweening;
using UnityEngine.UI;

namespace HorseRace
{
    public class BetPanelUIControl : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake so other controllers such as GameControl can reach this panel; the last
        /// instance to wake is the one they see.
        /// </summary>
        public static BetPanelUIControl instance;
        public Button showButton;//显示按钮
        public Button hideButton;//隐藏按钮

        public GameObject betPanel;//下注界面
        public Text myMoneyText;//我的钱
        public Text bankerName;//庄家名字
        public Text bankerMoney;//庄家金额
        public Text bankersText;//申请庄家人数
        public Text betNum;//总下注量
        public Text[] totalBetNums;//总下注
        public Text[] myBetNums;//我的下注

        public Transform hideTransform;//隐藏界面坐标
        public Transform showTransform;//显示界面坐标

        public Button[] betBaseBtns;//基准下注按钮
        public Button applyNtBtn;//申请庄家按钮
        public Button leaveNtBtn;//下庄按钮
        public Button betAgainBtn;//继续下注
        public Button clearBetBtn;//清除下注

        private Text timeText;//倒计时时间

        /// <summary>
        /// Seconds gathered since the last countdown tick; Update sets it back to 0 after each
        /// tick.
        /// </summary>
        private float curetime;

        void Awake()
        {
            instance = this;
            FindMyChild();
            // Starts with the first chip enlarged, so betBaseBtns must hold at least one button.
            ChangeBaseBetBetNum(0);
        }


        void FindMyChild()
        {
            // betAgainBtn and clearBetBtn are looked up here at fixed child paths, replacing
            // whatever the inspector assigned; a missing path makes GetComponent throw on the null
            // result.
            timeText = transform.FindChild("Bg/TimeUI/Text").GetComponent<Text>();
            betAgainBtn = transform.FindChild("Bg/BottomPanel/GoOnBtn").GetComponent<Button>();
            clearBetBtn = transform.FindChild("Bg/BottomPanel/ClearBtn").GetComponent<Button>();
        }
        public void OnEnable()
        {
            AddEventListener();
        }

        public void OnDisable()
        {
            RemoveEventListener();
        }

        //初始化倍数
        public void InitMultiply()
        {
            // Writes each multiplier under ButtonN/peilv with N counted from 1: for a two-entry
            // array, Button1 and Button2 get the values, so the panel needs at least as many
            // buttons as there are multipliers.
            int[] Arr = HNSingleton<GameConfig>.Instance.iMultiplys;
            for (int i = 0; i < Arr.Length;i++ )
            {
                transform.FindChild("Bg/BetButtons/Button" + (i + 1) + "/peilv").GetComponent<Text>().text = Arr[i].ToString();
            }
        }
        
        void Start()
        {
            InitMultiply();
        }

        private void AddEventListener()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_UserBetResult, UserBetResult);//用户下注返回
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_BeginBet, BeginBet);//开始下注
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(GameEventID.Game_BeginFree, BeginFree);//开始空闲
        }
        private void RemoveEventListener()
        {
            if (HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_UserBetResult, UserBetResult);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_BeginBet, BeginBet);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(GameEventID.Game_BeginFree, BeginFree);
            }
        }

        /// <summary>
        /// 开始下注
        /// </summary>
        public void BeginBet(IEvent ive)
        {
            HorseRaceAudioManager.instance.PlayBeginBetAudio();
            //切换为时间显示
            GameUIControl.instance.ShowTimeImage();
            IUserInfo UserInfo = HNSingleton<PersonalData>.Instance.UserInfo;
            HNSingleton<GameConfig>.Instance.GameState = 1;
            // The event must be a GameBeginBet; any other type leaves b null and the reads below
            // throw.
            GameBeginBet b = ive as GameBeginBet;
            // The countdown restarts from the configured bet time, which Update then lowers about
            // once per second.
            HNSingleton<GameConfig>.Instance.iRemaindTime = HNSingleton<GameConfig>.Instance.iBetTime;
            //庄家信息
            //当前庄家位置
            HNSingleton<GameConfig>.Instance.iNtPlayCount = b.data.byNtCount;
            HNSingleton<GameConfig>.Instance.iNtStation = b.data.byNtStation;
            HNSingleton<GameConfig>.Instance.iNtWaitList = b.data.byNtWaitList;
            HNSingleton<GameConfig>.Instance.iNtGrade = b.data.i64NtScore;

            // When the local seat is the banker it gets the banker badge and its leave button is
            // disabled for the betting phase. The chip buttons are not enabled, because
            // ShowBetBaseBtns runs only in the other branch.
            if (b.data.byNtStation == UserInfo.LogicSeat)
            {
                HNSingleton<GameConfig>.Instance.iIsNT = true;
                BottomUIControl.instance.ApplyNT();
                BottomUIControl.instance.BeBanker();
                leaveNtBtn.interactable = false;
                BottomUIControl.instance.SetLeaveNtBtn(false);
            }
            else
            {
                ShowBetBaseBtns();
                HNSingleton<GameConfig>.Instance.iIsNT = false;
                //判断是否申请过
                if (!CheckIsApplyNt())
                {
                    leaveNtBtn.gameObject.SetActive(false);
                    applyNtBtn.gameObject.SetActive(true);
                    BottomUIControl.instance.LeaveNT();
                }
            }
            // Bets are cleared before ShowBetPanel, whose Beting call redraws the panel from
            // GameConfig; InitData then refreshes the money, total and banker texts.
            BetPanelControl.instance.ClearBetData();
            ShowBetPanel();
            InitData();
        }

        /// <summary>
        /// 显示基准下注按钮
        /// </summary>
        public void ShowBetBaseBtns()
        {
            // Enables only chips whose value is strictly below the current money: with 100 in
            // hand, a 50 chip is enabled and a 100 chip is left as it was. Nothing is disabled
            // here; HideBetBaseBtns does that. BetBaseNums needs an entry for every button.
            for (int i = 0; i < betBaseBtns.Length; i++)
            {
                if(HNSingleton<GameConfig>.Instance.iMoney > HNSingleton<GameConfig>.Instance.BetBaseNums[i])
                {
                    betBaseBtns[i].interactable = true;
                }
            }
            clearBetBtn.interactable = true;
            betAgainBtn.interactable = true;
        }
        /// <summary>
        /// 隐藏基准下注按钮
        /// </summary>
        public void HideBetBaseBtns()
        {
            for (int i = 0; i < betBaseBtns.Length; i++)
            {
                betBaseBtns[i].interactable = false;
            }
            clearBetBtn.interactable = false;
            betAgainBtn.interactable = false;
        }

        /// <summary>
        /// 判断有无申请过庄
        /// </summary>
        public bool CheckIsApplyNt()
        {
            IUserInfo UserInfo = HNSingleton<PersonalData>.Instance.UserInfo;
            // Linear search for the local seat in the wait list stored by BeginBet or BeginFree.
            for (int i = 0; i < HNSingleton<GameConfig>.Instance.iNtWaitList.Length; i++)
            {
                if (HNSingleton<GameConfig>.Instance.iNtWaitList[i] == UserInfo.LogicSeat)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 开始空闲
        /// </summary>
        public void BeginFree(IEvent ive)
        {
           
            HorseRaceAudioManager.instance.PlayWaitBackgroundAudio();
            HNSingleton<GameConfig>.Instance.GameState = 0;
            // HideBetPanel runs before the arrays are zeroed, so its RefreshMyBet still sees the
            // last round's bets; DestroyChild below then empties that list.
            HideBetPanel();
            // Loops over the length of iMyBetNums, so iTotalBetNums must be at least as long.
            for (int i = 0; i < HNSingleton<GameConfig>.Instance.iMyBetNums.Length; i++)
            {
                HNSingleton<GameConfig>.Instance.iMyBetNums[i] = 0;
                HNSingleton<GameConfig>.Instance.iTotalBetNums[i] = 0;
            }
            BottomUIControl.instance.DestroyChild();
            GameUIControl.instance.ShowTimeImage();
            ResultManager.instance.HideResult();
            // The event must be a GameFree; otherwise f is null and the reads below throw.
            GameFree f = ive as GameFree;
            HNSingleton<GameConfig>.Instance.iFreeTime = f.data.byFreeTime;
            //当前庄家位置
            HNSingleton<GameConfig>.Instance.iNtPlayCount = f.data.byNtcount;
            HNSingleton<GameConfig>.Instance.iNtStation = f.data.byNtStation;
            HNSingleton<GameConfig>.Instance.iNtWaitList= f.data.byWaitNtList;
            HNSingleton<GameConfig>.Instance.iNtGrade = f.data.i64NtScore;
            InitData();
            // iIsNT still holds the value set by the last BeginBet, so a banker gets its leave
            // button back only in the free phase.
            if (HNSingleton<GameConfig>.Instance.iIsNT)
            {
                leaveNtBtn.interactable = true;
                BottomUIControl.instance.SetLeaveNtBtn(true);
            }

            // Set last, so the countdown runs from the free time received above.
            HNSingleton<GameConfig>.Instance.iRemaindTime = HNSingleton<GameConfig>.Instance.iFreeTime;

        }

        /// <summary>
        /// 用户下注返回
        /// </summary>
        /// <param name="ive"></param>
        public void UserBetResult(IEvent ive)
        {
            GameUserBetResult a = ive as GameUserBetResult;
            // A result of 0 plays the bet sound. Results 1 to 3 show a tip and return without
            // touching any state. Any other value skips the sound but still applies the update
            // below.
            if (a.data.byBetDenied == 0)
            {
                HorseRaceAudioManager.instance.PlayBetAudio();
            }
            else if (a.data.byBetDenied == 1)
            {
                TextTip.Instance.ShowTip("庄家钱不够!", true, true, 1f, true);
                return;
            }
            else if (a.data.byBetDenied == 2)
            {
                TextTip.Instance.ShowTip("您的钱不够!", true, true, 1f, true);
                return;
            }
            else if (a.data.byBetDenied == 3)
            {
                TextTip.Instance.ShowTip("超出下注限制!", true, true, 1f, true);
                return;
            }
            HNSingleton<GameConfig>.Instance.iTotalBetNums = a.data.i64AreaBetAllSum;
            IUserInfo UserInfo = HNSingleton<PersonalData>.Instance.UserInfo;
            // Only the seat that placed the bet has its own bet array and money changed and its
            // chip buttons checked again. Every accepted answer refreshes the area totals and the
            // panel through Beting.
            if (a.data.byDeskStation == UserInfo.LogicSeat)
            {
                HNSingleton<GameConfig>.Instance.iMyBetNums = a.data.i64UserBetCount;
                // Local money drops by the answered bet's chip. Other players' bets change only
                // the area totals.
                HNSingleton<GameConfig>.Instance.iMoney -= HNSingleton<GameConfig>.Instance.BetBaseNums[a.data.byChouMaType];
                ShowBetBaseBtns();
            }
            Beting();
        }

        /// <summary>
        /// 下庄
        /// </summary>
        public void LeaveNT()
        {
            leaveNtBtn.gameObject.SetActive(false);
            applyNtBtn.gameObject.SetActive(true);
            BottomUIControl.instance.LeaveNT();
        }


        /// <summary>
        /// 上庄
        /// </summary>
        public void ApplyNT()
        {
            leaveNtBtn.gameObject.SetActive(true);
            applyNtBtn.gameObject.SetActive(false);
            BottomUIControl.instance.ApplyNT();
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            //更新钱
            myMoneyText.text = HNSingleton<GameConfig>.Instance.iMoney.ToString();
            //更新下注
            betNum.text = HNSingleton<GameConfig>.Instance.iTotalBetNum.ToString();
            //申请庄家人数
            bankersText.text = "申请人数:" + BetPanelControl.instance.TotalBankers();
            InitBanker();
        }


        /// <summary>
        /// 初始化庄家名字钱
        /// </summary>
        public void InitBanker()
        {
            // A station of 255 is shown as waiting for a banker, and so is a station that holds no
            // player in GameLogicTable.
            if (HNSingleton<GameConfig>.Instance.iNtStation == 255)
            {
                bankerName.text = "等待庄家";
                bankerMoney.text = string.Empty;
            }
            else
            {
                if (GameLogicTable.Instance.PlayerIsExist(HNSingleton<GameConfig>.Instance.iNtStation))
                {
                    bankerName.text = GameLogicTable.Instance.GetUserNickNameBySeatID(HNSingleton<GameConfig>.Instance.iNtStation);
                    bankerMoney.text = GameLogicTable.Instance.GetUserMoneyBySeatID(HNSingleton<GameConfig>.Instance.iNtStation).ToString();
                }
                else
                {
                    bankerName.text = "等待庄家";
                    bankerMoney.text = string.Empty;
                }
            }
        }

        /// <summary>
        /// 隐藏下住界面
        /// </summary>
        public void HideBetPanel()
        {
            // Slides the panel to the hidden anchor in world space over 0.5 s and swaps which
            // toggle button is visible; RefreshMyBet then rebuilds the bottom bar list.
            betPanel.transform.DOMove(hideTransform.position, 0.5f);
            showButton.gameObject.SetActive(true);
            hideButton.gameObject.SetActive(false);
            BottomUIControl.instance.RefreshMyBet();
        }

        /// <summary>
        /// 显示下住界面
        /// </summary>
        public void ShowBetPanel()
        {
            // Slides the panel in over 0.5 s and redraws every bet and money text through Beting.
            betPanel.transform.DOMove(showTransform.position, 0.5f);
            showButton.gameObject.SetActive(false);
            hideButton.gameObject.SetActive(true);
            Beting();
        }

        /// <summary>
        /// 隐藏界面
        /// </summary>
        public void HideBetGameObject()
        {
            // Deactivates the panel outright, unlike HideBetPanel, which only moves it.
            betPanel.SetActive(false);
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        public void ShowBetGameObject()
        {
            betPanel.SetActive(true);
        }
        /// <summary>
        /// 改变基准下注量
        /// </summary>
        public void ChangeBaseBetBetNum(int num)
        {
            // Every chip is tweened back to scale 1 and the chosen one to 1.2, both over 0.1 s. A
            // num of 2 enlarges the third button, and num must be a valid index.
            ChangeBaseBetBtnScale();
            betBaseBtns[num].transform.DOScale(new Vector3(1.2f, 1.2f, 1), 0.1f);
        }


        /// <summary>
        /// 改变缩放
        /// </summary>
        public void ChangeBaseBetBtnScale()
        {
            for (int i = 0; i < betBaseBtns.Length; i++)
            {
                betBaseBtns[i].transform.DOScale(new Vector3(1f, 1f, 1), 0.1f);
            }
        }

        /// <summary>
        /// 计算总下注;
        /// </summary>
        public long TotalBetNum()
        {
            long totalBetNum = 0;
            // Sums the area totals into a long: {100, 0, 50} gives 150, and an empty array gives
            // 0.
            for (int i = 0; i < HNSingleton<GameConfig>.Instance.iTotalBetNums.Length; i++)
            {
                totalBetNum +=HNSingleton<GameConfig>.Instance.iTotalBetNums[i];
            }
            return totalBetNum;
        }

        /// <summary>
        /// 设置钱数量
        /// </summary>
        public void SetMoney()
        {
            // The sum is stored before the texts are written, so betNum shows the current total;
            // BottomUIControl.InitData refreshes the bottom bar's money and bet counts.
            HNSingleton<GameConfig>.Instance.iTotalBetNum = TotalBetNum();
            myMoneyText.text = HNSingleton<GameConfig>.Instance.iMoney.ToString();
            BottomUIControl.instance.InitData();
            betNum.text = HNSingleton<GameConfig>.Instance.iTotalBetNum.ToString();
            InitBanker();
        }


        /// <summary>
        /// 设置下注金额
        /// </summary>
        public void SetBetMoney()
        {
            // Runs over myBetNums.Length, so totalBetNums and both GameConfig arrays need at least
            // that many entries. An own bet of 0 shows a blank instead of 0.
            for (int i = 0; i < myBetNums.Length; i++)
            {
                totalBetNums[i].text = HNSingleton<GameConfig>.Instance.iTotalBetNums[i].ToString();
                if (HNSingleton<GameConfig>.Instance.iMyBetNums[i] != 0)
                {
                    myBetNums[i].text = HNSingleton<GameConfig>.Instance.iMyBetNums[i].ToString();
                }
                else
                {
                    myBetNums[i].text = string.Empty;
                }
            }
        }

        /// <summary>
        /// 下注
        /// </summary>
        public void Beting()
        {
            // Draws the per-area texts first, then the summed total, the money and the banker.
            SetBetMoney();
            SetMoney();
        }

        /// <summary>
        /// 设置倒计时时间
        /// </summary>
        public void SetCountDown()
        {
            // Keeps the game UI timer and this panel's timer on the same value.
            GameUIControl.instance.timeText.text = HNSingleton<GameConfig>.Instance.iRemaindTime.ToString();
            timeText.text = HNSingleton<GameConfig>.Instance.iRemaindTime.ToString();
        }
        void Update()
        {
            // A tick happens once the gathered time exceeds one second and time remains. Resetting
            // to 0 drops the excess, so ticks come a little slower than once per second.
            curetime += Time.deltaTime;
            if (curetime > 1 && HNSingleton<GameConfig>.Instance.iRemaindTime > 0)
            {
                HNSingleton<GameConfig>.Instance.iRemaindTime--;

                // Sounds play only in the betting phase: the tick that reaches 1 plays the ready
                // sound and the tick that reaches 0 plays the go sound. The countdown then stays
                // at 0 until a handler resets it.
                if (HNSingleton<GameConfig>.Instance.iRemaindTime < 5 && HNSingleton<GameConfig>.Instance.GameState == 1)
                {
                    if (HNSingleton<GameConfig>.Instance.iRemaindTime == 1)
                    {
                        HorseRaceAudioManager.instance.PlayReadyAudio();
                    }
                    if (HNSingleton<GameConfig>.Instance.iRemaindTime == 0)
                    {
                        HorseRaceAudioManager.instance.PlayGoAudio();
                    }
                }
                SetCountDown();
                curetime = 0;
            }
        }
    }
}
