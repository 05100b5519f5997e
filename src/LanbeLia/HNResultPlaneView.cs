/*
 * Shows the end-of-round result panel for a three-player table. Both end events registered here
 * carry a GameEndStruct. Execute copies its multiplier data onto the HNGame singleton and then
 * fills the panel, because the fill reads the multipliers back from that singleton. Awake must run
 * first: it resolves every child by path and wires the three buttons. Show activates the panel and
 * may start a ten-second countdown. Hide is reached from the countdown or from any button; it
 * deactivates the panel, clears game data on HNGame and sends reset relations to eight other
 * views.
 */
using UnityEngine;
using Tools;
using UnityEngine.UI;

namespace LanbeLia
{
    /// <summary>
    /// 结算界面
    /// </summary>
    public class HNResultPlaneView : HNView
    {
        /// <summary>
        /// Per-seat widgets come in three groups of the same shape: Self, Left and Right. Awake
        /// resolves each group from the children Head, Name, Money, bujiabei, jiabei, ShengLi and
        /// ShiBai under the group's name.
        /// </summary>
        Image imgHeadSelf;
        Text textNameSelf;
        Text textMoneySelf;
        Transform tfbujiabeiSelf;
        Transform tfjiabeiSelf;
        Transform tfShengLiSelf;
        Transform tfShiBaiSelf;

        Image imgHeadLeft;
        Text textNameLeft;
        Text textMoneyLeft;
        Transform tfbujiabeiLeft;
        Transform tfjiabeiLeft;
        Transform tfShengLiLeft;
        Transform tfShiBaiLeft;

        Image imgHeadRight;
        Text textNameRight;
        Text textMoneyRight;
        Transform tfbujiabeiRight;
        Transform tfjiabeiRight;
        /// <summary>
        /// Resolved from jiesumianbanUI/shengli and jiesumianbanUI/shibai. Only PlayEffect switches
        /// these two; StopEffects leaves them alone.
        /// </summary>
        Transform tfShengLiEffect;
        Transform tfShiBaiEffect;
        Transform tfShengLiRight;
        Transform tfShiBaiRight;

        /// <summary>
        /// Seven multiplier labels; index i is bound to the child Totle/bei/Text{i}. ShowGameResult
        /// writes a fixed factor to each index, so the children's names decide which label shows
        /// which factor.
        /// </summary>
        Text[] textbeis = new Text[7];
        /// <summary>
        /// Shows the overall multiplier taken from HNGame.GetPublicMutiple.
        /// </summary>
        Text textBeiTot;

        Button btnNextOK;       // 下一局按钮
        Button btnToStartUI;
        Button btnToHall;       // 返回按钮

        /// <summary>
        /// Countdown widgets: TimeDown shrinks imgFill.fillAmount with the remaining seconds, and
        /// imgShi and imgGe hold the tens and ones digit sprites.
        /// </summary>
        Image imgFill;
        Image imgShi;
        Image imgGe;


        public override string Name
        {
            get { return "V_ResultPlaneView"; }
        }

        /// <summary>
        /// The two names added here are the only cases Execute acts on; any other name falls to the
        /// empty default.
        /// </summary>
        public override void RegisterEvents()
        {
            AttationEvents.Add("R_GameContinueEndStruct_ResultPlaneView");
            AttationEvents.Add("R_GameNoContinueEndStruct_ResultPlaneView");
        }

        public override void Execute(string eventName, object data)
        {
            switch (eventName)
            {
                case "R_GameContinueEndStruct_ResultPlaneView":// 一轮结束时的结构体时驱动调用其他类响应
                    // data must be a GameEndStruct or the cast fails. The multiplier set is stored
                    // on HNGame before ShowGameResult runs, because ShowGameResult reads
                    // sAddGameMutiple and the other factors from m_MutipleGather, not from data.
                    GameEndStruct gameContinueEnd = (GameEndStruct)data;
                    HNSingletonMono<HNGame>.GetInstance.m_MutipleGather = gameContinueEnd.gameMutiple;
                    ShowGameResult(gameContinueEnd);
                    break;
                case "R_GameNoContinueEndStruct_ResultPlaneView":
                    // Handled exactly like the continue case; the panel itself does not tell the
                    // two apart.
                    GameEndStruct gameNoContinueEnd = (GameEndStruct)data;
                    HNSingletonMono<HNGame>.GetInstance.m_MutipleGather = gameNoContinueEnd.gameMutiple;
                    ShowGameResult(gameNoContinueEnd);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Resolves every widget with transform.Find, so each path is relative to this object and
        /// must match the hierarchy exactly; a miss only writes an error to the log. Awake runs
        /// once per component, so each button gets one listener.
        /// </summary>
        void Awake()
        {

            // Self
            var findTransform = transform.Find("Self/Head");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            imgHeadSelf = findTransform.GetComponent<Image>();
            if (imgHeadSelf == null)
            {
                Debug.LogError("No Such Component");
            }
            findTransform = transform.Find("Self/Name");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            textNameSelf = findTransform.GetComponent<Text>();
            if (textNameSelf == null)
            {
                Debug.LogError("No Such Component");
            }
            findTransform = transform.Find("Self/Money");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            textMoneySelf = findTransform.GetComponent<Text>();
            if (textMoneySelf == null)
            {
                Debug.LogError("No Such Component");
            }
            tfbujiabeiSelf = transform.Find("Self/bujiabei");
            if (tfbujiabeiSelf == null)
            {
                Debug.LogError("No Such Object");
            }

            tfjiabeiSelf = transform.Find("Self/jiabei");
            if (tfjiabeiSelf == null)
            {
                Debug.LogError("No Such Object");
            }
            tfShengLiSelf = transform.Find("Self/ShengLi");
            if (tfShengLiSelf == null)
            {
                Debug.LogError("No Such Object");
            }
            tfShiBaiSelf = transform.Find("Self/ShiBai");
            if (tfShiBaiSelf == null)
            {
                Debug.LogError("No Such Object");
            }
            // Self

            // Left
            findTransform = transform.Find("Left/Head");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            imgHeadLeft = findTransform.GetComponent<Image>();
            if (imgHeadLeft == null)
            {
                Debug.LogError("No Such Component");
            }
            findTransform = transform.Find("Left/Name");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            textNameLeft = findTransform.GetComponent<Text>();
            if (textNameLeft == null)
            {
                Debug.LogError("No Such Component");
            }
            findTransform = transform.Find("Left/Money");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            textMoneyLeft = findTransform.GetComponent<Text>();
            if (textMoneyLeft == null)
            {
                Debug.LogError("No Such Component");
            }

            tfbujiabeiLeft = transform.Find("Left/bujiabei");
            if (tfbujiabeiLeft == null)
            {
                Debug.LogError("No Such Object");
            }

            tfjiabeiLeft = transform.Find("Left/jiabei");
            if (tfjiabeiLeft == null)
            {
                Debug.LogError("No Such Object");
            }
            tfShengLiLeft = transform.Find("Left/ShengLi");
            if (tfShengLiLeft == null)
            {
                Debug.LogError("No Such Object");
            }
            tfShiBaiLeft = transform.Find("Left/ShiBai");
            if (tfShiBaiLeft == null)
            {
                Debug.LogError("No Such Object");
            }
            // Left

            // Right
            findTransform = transform.Find("Right/Head");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            imgHeadRight = findTransform.GetComponent<Image>();
            if (imgHeadRight == null)
            {
                Debug.LogError("No Such Component");
            }
            findTransform = transform.Find("Right/Name");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            textNameRight = findTransform.GetComponent<Text>();
            if (textNameRight == null)
            {
                Debug.LogError("No Such Component");
            }
            findTransform = transform.Find("Right/Money");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            textMoneyRight = findTransform.GetComponent<Text>();
            if (textMoneyRight == null)
            {
                Debug.LogError("No Such Component");
            }


            tfbujiabeiRight = transform.Find("Right/bujiabei");
            if (tfbujiabeiRight == null)
            {
                Debug.LogError("No Such Object");
            }

            tfjiabeiRight = transform.Find("Right/jiabei");
            if (tfjiabeiRight == null)
            {
                Debug.LogError("No Such Object");
            }
            tfShengLiRight = transform.Find("Right/ShengLi");
            if (tfShengLiRight == null)
            {
                Debug.LogError("No Such Object");
            }
            tfShiBaiRight = transform.Find("Right/ShiBai");
            if (tfShiBaiRight == null)
            {
                Debug.LogError("No Such Object");
            }
            // Right
            findTransform = transform.Find("Totle/Text");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            textBeiTot = findTransform.GetComponent<Text>();
            if (textBeiTot == null)
            {
                Debug.LogError("No Such Component");
            }
            // Text0 to Text6 fill textbeis[0] to textbeis[6] in order; the bound 7 matches the
            // array length.
            for (int i = 0; i < 7; i++)
            {
                findTransform = transform.Find("Totle/bei/Text" + i);
                if (findTransform == null)
                {
                    Debug.LogError("No Such Object");
                }
                textbeis[i] = findTransform.GetComponent<Text>();
                if (textbeis[i] == null)
                {
                    Debug.LogError("No Such Component");
                }
            }
            tfShengLiEffect = transform.Find("jiesumianbanUI/shengli");
            if (tfShengLiEffect == null)
            {
                Debug.LogError("No Such Object");
            }
            tfShiBaiEffect = transform.Find("jiesumianbanUI/shibai");
            if (tfShiBaiEffect == null)
            {
                Debug.LogError("No Such Object");
            }

            findTransform = transform.Find("NextButton");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            btnNextOK = findTransform.GetComponent<Button>();
            if (btnNextOK == null)
            {
                Debug.LogError("No Such Component");
            }
            // NextGameClicked hides the panel, then asks for the next game in a way that depends
            // on the table mode.
            btnNextOK.onClick.AddListener(() =>
            {
                NextGameClicked();
            });

            findTransform = transform.Find("BtnToHall");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            btnToHall = findTransform.GetComponent<Button>();
            if (btnToHall == null)
            {
                Debug.LogError("No Such Component");
            }
            btnToHall.onClick.AddListener(() =>
            {
                ToHallClick();
            });

            findTransform = transform.Find("BtnToStartUI");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            btnToStartUI = findTransform.GetComponent<Button>();
            if (btnToStartUI == null)
            {
                Debug.LogError("No Such Component");
            }
            btnToStartUI.onClick.AddListener(() =>
            {
                ToStartUI();
            });


            findTransform = transform.Find("CountDown/CountDownBG/Image");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            imgFill = findTransform.GetComponent<Image>();
            if (imgFill == null)
            {
                Debug.LogError("No Such Component");
            }
            findTransform = transform.Find("CountDown/CountDownText/ImgShi");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            imgShi = findTransform.GetComponent<Image>();
            if (imgShi == null)
            {
                Debug.LogError("No Such Component");
            }
            findTransform = transform.Find("CountDown/CountDownText/ImgGe");
            if (findTransform == null)
            {
                Debug.LogError("No Such Object");
            }
            imgGe = findTransform.GetComponent<Image>();
            if (imgGe == null)
            {
                Debug.LogError("No Such Component");
            }
        }

        #region 向外接口

        // 显示结算界面
        void Show()
        {
            // Activation comes first because StartCoroutine below needs an active GameObject.
            gameObject.SetActive(true);
            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_ResultPlaneShow_PlayerUIView", null);

            //自由场、匹配场不显示倒计时
            if (!HNGameLogicTable.Instance.IsNoCheat && !HNGameLogicTable.Instance.IsQueueGame)
            {
                // Each Show starts a new countdown. Deactivating the panel in Hide stops the
                // coroutines running on it, so an earlier countdown does not outlive the panel.
                StartCoroutine(TimeDown(10));
            }
        }
        // 退出结算界面
        void Hide()
        {
            gameObject.SetActive(false);
            HNSingletonMono<HNGame>.GetInstance.ClearGameData();
            // Game data is cleared before these eight reset relations go out, so the views that
            // receive them react after HNGame's data is already cleared.
            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_ResultPlaneHide_GameStartView", null);
            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_ResultPlaneHide_IsLandLordView", null);
            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_ResultPlaneHide_LandLordPaiView", null);
            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_ResultPlaneHide_PaiNumberInfoView", null);
            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_ResultPlaneHide_PaiShowView", null);
            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_ResultPlaneHide_DoubleTurnView", null);
            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_ResultPlaneHide_PlayingTurnView", null);
            HNSingletonMono<HNGame>.GetInstance.SendRelation("R_ResultPlaneHide_CharaterView", null);
        }

        bool IsShow()
        {
            // activeSelf reads only the panel's own flag, whatever the state of its parents.
            return gameObject.activeSelf;
        }

        /// <summary>
        /// Counts down from s, updating the digits and the fill once per second, then hides the
        /// panel if it is still shown. With s = 10 it shows 10 with fill 1.0, waits, shows 9 with
        /// fill 0.9, and so on down to 1 with fill 0.1. After the last one-second wait it leaves
        /// the loop and calls Hide, about ten seconds in all. With s ≤ 0 the loop is skipped and
        /// Hide runs at once.
        /// </summary>
        System.Collections.IEnumerator TimeDown(int s)
        {
            int timeCum = s;
            while (timeCum > 0)
            {
                ShowCountNumber(timeCum);
                // s * 1f forces float division. With timeCum 9 and s 10 this gives 0.9, where
                // integer division would give 0 and empty the fill after the first second.
                imgFill.fillAmount = timeCum / (s * 1f);
                
                timeCum--;
                yield return new WaitForSeconds(1f);
                // This break ends the loop after the final wait, the same point where the while
                // test would end it.
                if (timeCum <= 0)
                {
                    break;
                }
            }
            if (IsShow())
            {
                Hide();
            }
        }


        /// <summary>
        /// Splits count into decimal digits and shows each as a sprite looked up by the digit's
        /// string. For 10, shi = 1 (key "1", shown) and ge = 0 (key "0"). For 7, shi = 0, so the
        /// tens image is hidden and only key "7" appears.
        /// </summary>
        private void ShowCountNumber(int count)
        {
            int shi = count/10;
            if (shi > 0)
            {
                imgShi.gameObject.SetActive(true);
                Sprite spriteShi = ResourceCacheManager.Instance.GetSprite(shi + string.Empty);
                imgShi.sprite = spriteShi;
            }
            else
            {
                imgShi.gameObject.SetActive(false);
            }

            int ge =  count%10;
            Sprite spriteGe = ResourceCacheManager.Instance.GetSprite(ge + string.Empty);
            imgGe.sprite = spriteGe;
            imgGe.gameObject.SetActive(true);
        }

        void ShowGameResult(GameEndStruct data)
        {
            // Show runs first. StopEffects then clears the six win and lose markers left from an
            // earlier round, because the loop below only ever switches markers on.
            Show();
            StopEffects();
            for (int p = 0; p < 3; p++)
            {
                // p is the logical seat used to index names, money changes and multipliers.
                // GetViewSeat maps it to a screen slot: 0 fills Left, 1 fills Right, 2 fills Self,
                // and any other value is ignored.
                int viewSeat = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(p);
                int playSeat = p;
                string playerName = HNSingletonMono<HNGame>.GetInstance.m_strPlayerName[playSeat];
                // A seat with a null name is skipped, so its slot keeps its earlier text, with its
                // markers already hidden by StopEffects.
                if (playerName != null)
                {
                    switch (viewSeat)
                    {
                        case 0:
                            {
                                textNameLeft.text = playerName;
                                // ShowBeiLvImg shows jiabei and hides bujiabei when this seat's
                                // sAddGameMutiple entry is above zero, and does the reverse
                                // otherwise.
                                ShowBeiLvImg(tfjiabeiLeft,tfbujiabeiLeft,HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sAddGameMutiple[p] > 0);
                                textMoneyLeft.text = data.iChangeMoney[p].ToString();
                                // Only a positive change counts as a win; a zero or negative
                                // change shows ShiBai.
                                if (data.iChangeMoney[p] > 0)
                                {
                                    tfShengLiLeft.gameObject.SetActive(true);
                                }
                                else
                                {
                                    tfShiBaiLeft.gameObject.SetActive(true);
                                }
                            }
                            break;
                        case 1:
                            {
                                textNameRight.text = playerName;
                                ShowBeiLvImg(tfjiabeiRight, tfbujiabeiRight, HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sAddGameMutiple[p] > 0);
                                textMoneyRight.text = data.iChangeMoney[p].ToString();
                                if (data.iChangeMoney[p] > 0)
                                {
                                    tfShengLiRight.gameObject.SetActive(true);
                                }
                                else
                                {
                                    tfShiBaiRight.gameObject.SetActive(true);
                                }
                            }
                            break;
                        case 2:
                            {
                                textNameSelf.text = playerName;
                                ShowBeiLvImg(tfjiabeiSelf, tfbujiabeiSelf, HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sAddGameMutiple[p] > 0);
                                textMoneySelf.text = data.iChangeMoney[p].ToString();
                                if (data.iChangeMoney[p] > 0)
                                {
                                    // Only the Self slot plays a sound: the clip "Win" or "Lose",
                                    // loaded by name through HNResoucesLoader and passed to
                                    // HNAudioManager.Play.
                                    AudioClip audioWin = HNSingleton<HNResoucesLoader>.GetInstance.LoadAudio("Win");
                                    HNAudioManager.Instance.Play(audioWin, false);
                                    tfShengLiSelf.gameObject.SetActive(true);
                                }
                                else
                                {
                                    AudioClip audioLost = HNSingleton<HNResoucesLoader>.GetInstance.LoadAudio("Lose");
                                    HNAudioManager.Instance.Play(audioLost, false);
                                    tfShiBaiSelf.gameObject.SetActive(true);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }

            }
            // The index ties each label to one factor; label 4 shows sBombCount, a count, with the
            // same "X" prefix.
            textbeis[0].text = "X" + HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sBaseMutiple;
            textbeis[1].text = "X" + HNSingletonMono<HNGame>.GetInstance.GetRobNtMutiple();
            textbeis[2].text = "X" + HNSingletonMono<HNGame>.GetInstance.GetMingMaxMutiple();
            textbeis[3].text = "X" + HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sBackCardMutiple;
            textbeis[4].text = "X" + HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sBombCount;
            textbeis[5].text = "X" + HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sSprintMutiple;
            // Division binds tighter than concatenation, so the stored value is first divided by
            // 100 as a double: 250 gives "X2.5" and 200 gives "X2".
            textbeis[6].text = "X" + HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sCardShapeMutiple / 100d;
            // The total comes from GetPublicMutiple, not from the seven labels above.
            textBeiTot.text = HNSingletonMono<HNGame>.GetInstance.GetPublicMutiple().ToString();
        }

        /// <summary>
        /// Hides all six per-seat ShengLi and ShiBai markers; tfShengLiEffect and tfShiBaiEffect
        /// are left as they are.
        /// </summary>
        void StopEffects()
        {
            tfShengLiSelf.gameObject.SetActive(false);
            tfShiBaiSelf.gameObject.SetActive(false);

            tfShengLiRight.gameObject.SetActive(false);
            tfShiBaiRight.gameObject.SetActive(false);
            tfShengLiLeft.gameObject.SetActive(false);
            tfShiBaiLeft.gameObject.SetActive(false);
        }
        /// <summary>
        /// Hides both panel effects first, then shows tfEffect, so it ends up as the visible one of
        /// the two.
        /// </summary>
        void PlayEffect(Transform tfEffect)
        {
            tfShengLiEffect.gameObject.SetActive(false);
            tfShiBaiEffect.gameObject.SetActive(false);
            tfEffect.gameObject.SetActive(true);
        }
        /// <summary>
        /// Shows exactly one of the pair: tfShow when isRight is true (the default) and tfHide
        /// otherwise.
        /// </summary>
        void ShowBeiLvImg(Transform tfShow,Transform tfHide,bool isRight=true)
        {
            if (isRight)
            {
                tfHide.gameObject.SetActive(false);
                tfShow.gameObject.SetActive(true);
            }
            else
            {
                tfHide.gameObject.SetActive(true);
                tfShow.gameObject.SetActive(false);
            }
        }
        #endregion
        #region 响应

        /// <summary>
        /// Hide runs first, so game data is cleared and the other views are reset before the next
        /// game is requested. The branch uses the same IsNoCheat/IsQueueGame test as Show: in those
        /// modes it calls RequestNextGame, otherwise GameStartZB.
        /// </summary>
        void NextGameClicked()
        {
            Hide();
            if (HNGameLogicTable.Instance.IsNoCheat || HNGameLogicTable.Instance.IsQueueGame)
            {
                HNGameLogicTable.Instance.RequestNextGame();
            }
            else
            {
                HNGameLogicTable.Instance.GameStartZB();
            }
        }

        /// <summary>
        /// Only closes the panel, but the clear and reset relations in Hide still run.
        /// </summary>
        void ToStartUI()
        {
            Hide();
        }
        void ToHallClick()
        {
            // Hides, clearing game data, before calling SurReturnHall.
            Hide();
            HNSingletonMono<HNGame>.GetInstance.SurReturnHall();
        }
        #endregion

    }
}
