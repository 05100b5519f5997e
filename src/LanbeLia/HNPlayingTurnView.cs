/*
 * Drives the turn indicator and the local player's play, pass and hint buttons for a three-seat
 * card table. Awake resolves the child objects and wires the buttons, and Execute then reacts to
 * the relay event names added in RegisterEvents. Most cases move the turn panel through
 * HandleBeginPlayMsg, which maps a logic seat to a view slot and restarts that slot's countdown.
 * Card state lives in the shared HNGame singleton: hands, raised cards, the cards on the table and
 * the autoplay flags. That state decides whether the play button is live, and it is rewritten when
 * a play result arrives or a new round clears the table. Timeouts and autoplay end in coroutines
 * that reuse the button handlers or call HNGame's OnAutoOutCard, and every send goes through
 * HNGameLogicTable.ToOutCard, where a zero card count means pass.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
namespace LanbeLia
{
    public class HNPlayingTurnView : HNView
    {
        /// <summary>
        /// Holds no setup. All references are resolved in Awake, so the fields stay null until
        /// Unity runs it.
        /// </summary>
        public HNPlayingTurnView()
        {

        }
        /// <summary>
        /// Per-seat turn panels. After HandleBeginPlayMsg runs, at most one of the three is active.
        /// </summary>
        Transform tfSelfPlaying;
        Transform tfLeftPlaying;
        Transform tfRightPlaying;

        /// <summary>
        /// Countdown components, each found under its panel's "CountDown" child and started with
        /// HNGame's m_byThinkTime.
        /// </summary>
        HNPlayingCountDown comSelfPlaying, comLeftPlaying, comRightPlaying;

        Button btnCue;
        Button btnPass;
        Button btnOutCard;

        Transform tfOutHui;
        Transform tfPassHui;

        /// <summary>
        /// Pass markers for each seat. They are shown when a seat plays zero cards and hidden again
        /// by TimeToHide.
        /// </summary>
        private Transform tfSelfDontOutCart, tfLeftDontOutCart, tfRightDontOutCart;

        void Awake()
        {


            // Scratch transform, reused for each child lookup below.
            Transform tf = null;
            tfSelfPlaying = transform.Find("UserSelfPlaying");
            if (tfSelfPlaying == null)
            {
                // A missing object is only logged. Awake carries on, so later steps still use the
                // null reference.
                Debug.LogError("No Such Object");

            }
            tfLeftPlaying = transform.Find("UserLeftPlaying");
            if (tfLeftPlaying == null)
            {
                Debug.LogError("No Such Object");

            }
            tfRightPlaying = transform.Find("UserRightPlaying");
            if (tfRightPlaying == null)
            {
                Debug.LogError("No Such Object");

            }
            // CountDown is looked up under its panel, so the panel lookup above must have
            // succeeded first.
            tf = tfSelfPlaying.Find("CountDown");
            if (tf == null)
            {
                Debug.LogError("No Such Object");

            }
            comSelfPlaying = tf.GetComponent<HNPlayingCountDown>();
            if (comSelfPlaying == null)
            {
                Debug.LogError("No Such Component");

            }
            tf = tfLeftPlaying.Find("CountDown");
            if (tf == null)
            {
                Debug.LogError("No Such Object");

            }
            comLeftPlaying = tf.GetComponent<HNPlayingCountDown>();
            if (comLeftPlaying == null)
            {
                Debug.LogError("No Such Component");

            }

            tf = tfRightPlaying.Find("CountDown");
            if (tf == null)
            {
                Debug.LogError("No Such Object");

            }
            comRightPlaying = tf.GetComponent<HNPlayingCountDown>();
            if (comRightPlaying == null)
            {
                Debug.LogError("No Such Component");

            }
            // The doubled path means the Button component sits on a same-named child of the holder
            // object, not on the holder itself.
            tf = tfSelfPlaying.Find("CueBtn/CueBtn");
            if (tf == null)
            {
                Debug.LogError("No Such Object");

            }
            btnCue = tf.GetComponent<Button>();
            if (btnCue == null)
            {
                Debug.LogError("No Such Component");
            }
            // The lambda calls the handler with its default isTuoGuan = false, so any real click
            // also cancels autoplay.
            btnCue.onClick.AddListener(() => { OnCueClick(); });

            tf = tfSelfPlaying.Find("PassBtn/PassBtn");
            if (tf == null)
            {
                Debug.LogError("No Such Object");

            }
            btnPass = tf.GetComponent<Button>();
            if (btnPass == null)
            {
                Debug.LogError("No Such Component");
            }
            btnPass.onClick.AddListener(() => { OnPassClick(); });


            tf = tfSelfPlaying.Find("OutCardBtn/OutCardBtn");
            if (tf == null)
            {
                Debug.LogError("No Such Object");

            }
            btnOutCard = tf.GetComponent<Button>();
            if (btnOutCard == null)
            {
                Debug.LogError("No Such Component");
            }
            btnOutCard.onClick.AddListener(() => { OnOutCardClick(); });
            // The pass markers hang under the view root, not under the self panel. This lets the
            // self marker stay visible after HideSelfBtns hides that panel.
            tfSelfDontOutCart = transform.Find("SelfDontOut");
            if (tfSelfDontOutCart == null)
            {
                Debug.LogError("No Such Object");
            }
            tfLeftDontOutCart = transform.Find("LeftDontOut");
            if (tfLeftDontOutCart == null)
            {
                Debug.LogError("No Such Object");
            }
            tfRightDontOutCart = transform.Find("RightDontOut");
            if (tfRightDontOutCart == null)
            {
                Debug.LogError("No Such Object");
            }
            // The greyed buttons are children of the self panel, so they show and hide with it.
            tfPassHui = tfSelfPlaying.Find("PassHuiBtn");
            if (tfPassHui == null)
            {
                Debug.LogError("No Such Object");
            }

            tfOutHui = tfSelfPlaying.Find("OutCardHuiBtn");
            if (tfOutHui == null)
            {
                Debug.LogError("No Such Object");

            }
        }

        /// <summary>
        /// 注册事件监听
        /// </summary>
        public override void RegisterEvents() {
            // Each name here must match a case string in Execute exactly. A name with no matching
            // case falls through to default and does nothing.
            AttationEvents.Add("R_BeginPlay_PlayingTurnView");
            AttationEvents.Add("E_PlayingCountDownTimeOver");
            AttationEvents.Add("R_OutCardMsg_PlayingTurnView");
            AttationEvents.Add("R_OutCardMsgResult_PlayingTurnView");
            AttationEvents.Add("R_CardView_PlayingTurnView");

            AttationEvents.Add("R_NewTurn_PlayingTurnView");
            AttationEvents.Add("R_ResultPlaneHide_PlayingTurnView");
            AttationEvents.Add("R_GameStateFour_PlayingTurnView");
            AttationEvents.Add("R_Auto_PlayingTurnView");
            AttationEvents.Add("R_ShowCardResult_PaiShowView");
        }
        /// <summary>
        /// 事件触发
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="data"></param>
        public override void Execute(string eventName, object data)
        {
            // The data cast in each case must match the payload type for that event name, or the
            // cast throws InvalidCastException.
            switch (eventName)
            {
                case "R_BeginPlay_PlayingTurnView": // 开始出牌消息
                    BeginPlayStruct pBeginPlay = (BeginPlayStruct)data;
                    // The panel move and countdown run for every seat. The button logic below runs
                    // only when the turn belongs to the local seat.
                    HandleBeginPlayMsg(pBeginPlay.iOutDeskStation);
                    if (pBeginPlay.iOutDeskStation == HNGameLogicTable.Instance.myInfo.LogicSeat)
                    {
                        // Both buttons start greyed for the opening play. Pass stays greyed, and
                        // play is re-enabled below only if the already raised cards pass
                        // CanOutCard.
                        CheckOutBtnShow(false);
                        CheckPassBtnShow(false);
                        HNGame.GetInstance.m_byOutCardPeople = pBeginPlay.iOutDeskStation;
                        // With autoplay on for this seat, AutoOutCard runs against the hand and
                        // the current table cards. Its last argument is true when
                        // m_byBaseCardCount is 0.
                        if (HNGame.GetInstance.m_bAutoFlag[pBeginPlay.iOutDeskStation] != 0)
                        {
                            byte[] pOutCardResult = new byte[45];
                            int byteCardCount = 0;

                            HNGame.GetInstance.AutoOutCard(HNGame.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat],
                                HNGame.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat],
                                HNGame.GetInstance.m_byBaseCardList, HNGame.GetInstance.m_byBaseCardCount, pOutCardResult,
                                ref byteCardCount, 0 == HNGame.GetInstance.m_byBaseCardCount);
                        }

                        // Zero raised cards means nothing is selected, so play stays greyed
                        // without asking CanOutCard.
                        int iUpCardCount = HNGame.GetInstance.GetUpCardListCount();
                        if (iUpCardCount == 0)
                        {
                            CheckOutBtnShow(false);
                        }
                        else
                        {
                            // Checks the raised cards against the table cards and the hand. The
                            // final flag is true when no table cards are recorded.
                            bool isCanOut = HNGame.GetInstance.CanOutCard(HNGame.GetInstance.m_byUpCardList,
                                iUpCardCount, HNGame.GetInstance.m_byBaseCardList,
                                HNGame.GetInstance.m_byBaseCardCount,
                                HNGame.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat],
                                HNGame.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat],
                                0 == HNGame.GetInstance.m_byBaseCardCount);
                            if (isCanOut)
                            {
                                CheckOutBtnShow(true);
                            }
                            else
                            {
                                CheckOutBtnShow(false);
                            }
                        }
                    }
                    break;
                case "E_PlayingCountDownTimeOver":
                    // The payload is the logic seat whose countdown ran out. It is acted on only
                    // for the local seat while its panel is still visible.
                    int seatIndex = (int)data;
                    if (HNGameLogicTable.Instance.myInfo.LogicSeat == seatIndex && tfSelfPlaying.gameObject.activeSelf)
                    {
                        // Even with a zero delay, TimeUserOutCard yields once before it checks the
                        // turn owner.
                        StartCoroutine("TimeUserOutCard", 0.0f);
                    }
                    break;

                case "R_Auto_PlayingTurnView":
                    {
                        AutoStruct pAutoStruct = (AutoStruct)data;
                        // Only autoplay switching on for the local seat while its turn is shown
                        // and not yet played (a timeout's play clears m_byOutCardPeople) triggers
                        // an automatic play; a later turn plays from its own message. Switching
                        // off needs no action here.
                        if (pAutoStruct.bDeskStation == HNGameLogicTable.Instance.myInfo.LogicSeat)
                        {
                            if (pAutoStruct.bAuto != 0 && tfSelfPlaying.gameObject.activeSelf
                                && HNGame.GetInstance.m_byOutCardPeople == pAutoStruct.bDeskStation)
                            {
                                HandleNotifyTuoGuanUserOutCard(HNGame.GetInstance.m_byOutCardPeople);
                            }

                        }

                    }
                    break;
                case "R_ShowCardResult_PaiShowView":
                    ShowCardStruct pShow = (ShowCardStruct)data;
                    break;
                case "R_OutCardMsg_PlayingTurnView":
                    {
                        OutCardMsg pOutCard = (OutCardMsg)data;
                        // Records the next seat as the turn owner. TimeUserOutCard and the
                        // autoplay path later compare against this value.
                        HNGame.GetInstance.m_byOutCardPeople = (byte)pOutCard.iNextDeskStation;
                        HandleBeginPlayMsg(pOutCard.iNextDeskStation);
                        if (pOutCard.iNextDeskStation == HNGameLogicTable.Instance.myInfo.LogicSeat)
                        {
                            // Play stays greyed until a selection change arrives as
                            // R_CardView_PlayingTurnView and re-evaluates it. Pass is offered
                            // because a play is already on the table.
                            CheckOutBtnShow(false);
                            CheckPassBtnShow(true);
                        }

                    }
                    break;
                case "R_OutCardMsgResult_PlayingTurnView":
                    {
                        OutCardMsg pOutCard = (OutCardMsg)data;
                        // Runs as a coroutine so the result handling can yield a frame after
                        // hiding the opponents' countdowns.
                        StartCoroutine(HandleUserOutCardResult(pOutCard));
                    }
                    break;
                case "R_CardView_PlayingTurnView":
                    {
                        // Re-evaluates the play button from the current raised cards. Unlike the
                        // other cases, it does not check whose turn it is.
                        int iUpCardCount = HNGame.GetInstance.GetUpCardListCount();
                        if (iUpCardCount == 0)
                        {
                            CheckOutBtnShow(false);
                        }
                        else
                        {
                            bool isCanOut = HNGame.GetInstance.CanOutCard(HNGame.GetInstance.m_byUpCardList,
                                 iUpCardCount, HNGame.GetInstance.m_byBaseCardList,
                                 HNGame.GetInstance.m_byBaseCardCount,
                                 HNGame.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat],
                                 HNGame.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat],
                                 0 == HNGame.GetInstance.m_byBaseCardCount);
                            if (isCanOut)
                            {
                                CheckOutBtnShow(true);
                            }
                            else
                            {
                                CheckOutBtnShow(false);
                            }
                        }
                    }
                    break;
                case "R_NewTurn_PlayingTurnView":
                    {
                        NewTurnStruct pNewTurn = (NewTurnStruct)data;
                        // The round starter becomes the turn owner before its panel and countdown
                        // are shown.
                        HNGame.GetInstance.m_byOutCardPeople = pNewTurn.bDeskStation;
                        HandleBeginPlayMsg(pNewTurn.bDeskStation);
                        // The table must be cleared before the check below. Then CanOutCard sees
                        // m_byBaseCardCount as 0 and gets true as its final flag.
                        NewTurnPlayingHandle();
                        if (HNGameLogicTable.Instance.myInfo.LogicSeat == pNewTurn.bDeskStation)
                        {
                            // Pass is greyed for the round's first play. With no raised cards, the
                            // play button is left however it was last set.
                            CheckPassBtnShow(false);
                            int iUpCardCount = HNGame.GetInstance.GetUpCardListCount();
                            if (iUpCardCount > 0)
                            {
                                bool isCanOut = HNGame.GetInstance.CanOutCard(HNGame.GetInstance.m_byUpCardList,
                                    iUpCardCount, HNGame.GetInstance.m_byBaseCardList,
                                    HNGame.GetInstance.m_byBaseCardCount,
                                    HNGame.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat],
                                    HNGame.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat],
                                    0 == HNGame.GetInstance.m_byBaseCardCount);
                                if (isCanOut)
                                {
                                    CheckOutBtnShow(true);
                                }
                                else
                                {
                                    CheckOutBtnShow(false);
                                }
                            }
                            if (HNGame.GetInstance.m_bAutoFlag[pNewTurn.bDeskStation] != 0)
                            {
                                // Autoplay on this seat schedules the delayed hint-then-play
                                // sequence.
                                HandleNotifyTuoGuanUserOutCard(pNewTurn.bDeskStation);
                            }
                        }
                    }
                    break;
                case "R_ResultPlaneHide_PlayingTurnView":
                    // Hides all three turn panels. Any pass marker that is showing is left to its
                    // TimeToHide coroutine.
                    tfSelfPlaying.gameObject.SetActive(false);
                    tfLeftPlaying.gameObject.SetActive(false);
                    tfRightPlaying.gameObject.SetActive(false);
                    break;
                case "R_GameStateFour_PlayingTurnView":
                    GameStation_4 pGameStation = (GameStation_4)data;
                    // Restores only the turn panel and countdown for iOutCardPeople. Buttons are
                    // not re-evaluated here.
                    HandleBeginPlayMsg(pGameStation.iOutCardPeople);
                    break;
                default:


                    break;
            }
        }

        /// <summary>
        /// 提示
        /// </summary>
        private void OnCueClick(bool isTuoGuan = false)
        {

            // AutoOutCard fills this buffer and sets byteCardCount to the number of cards it
            // picked.
            byte[] pOutCardResult = new byte[45];
            int byteCardCount = 0;
            int iUpCardCount = HNGame.GetInstance.GetUpCardListCount();
            // Nothing raised: the suggestion is computed against the cards on the table.
            if (0 == iUpCardCount)
            {
                HNGame.GetInstance.AutoOutCard(HNGame.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat],
                    HNGame.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat],
                    HNGame.GetInstance.m_byBaseCardList, HNGame.GetInstance.m_byBaseCardCount, pOutCardResult,
                    ref byteCardCount, 0 == HNGame.GetInstance.m_byBaseCardCount);
            }
            else
            {
                // If the raised set is itself legal, the next suggestion is computed against the
                // raised cards instead of the table cards.
                bool isCanOut = HNGame.GetInstance.CanOutCard(HNGame.GetInstance.m_byUpCardList,
                    iUpCardCount, HNGame.GetInstance.m_byBaseCardList,
                    HNGame.GetInstance.m_byBaseCardCount,
                    HNGame.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat],
                    HNGame.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat],
                    0 == HNGame.GetInstance.m_byBaseCardCount);
                if (isCanOut)
                {
                    HNGame.GetInstance.AutoOutCard(HNGame.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat],
                        HNGame.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat],
                        HNGame.GetInstance.m_byUpCardList, iUpCardCount, pOutCardResult,
                        ref byteCardCount, 0 == HNGame.GetInstance.m_byBaseCardCount);
                }

                // Fallback covers both an illegal selection and a legal one with no suggestion.
                // For example, if nothing beats the raised set, byteCardCount stays 0 and the
                // search is redone against the table.
                if (byteCardCount == 0)
                {
                    HNGame.GetInstance.AutoOutCard(HNGame.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat],
                        HNGame.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat],
                        HNGame.GetInstance.m_byBaseCardList, HNGame.GetInstance.m_byBaseCardCount, pOutCardResult,
                        ref byteCardCount, 0 == HNGame.GetInstance.m_byBaseCardCount);
                }
            }
            // A suggestion exists, so play is enabled and the picked cards are sent out under
            // R_PlayingTurnCueBtn_PaiShowView.
            if (byteCardCount > 0)
            {
                CheckOutBtnShow(true);
                HNGame.GetInstance.SendRelation("R_PlayingTurnCueBtn_PaiShowView", pOutCardResult);
            }
            else
            {
                // With nothing playable, the hint button passes: it hides the self panel and sends
                // a zero-card play.
                HideSelfBtns();
                OutCardStruct m_OutCard;
                m_OutCard = new OutCardStruct();
                m_OutCard.iCardCount = 0;
                HNGameLogicTable.Instance.ToOutCard(m_OutCard);
            }

            // The autoplay coroutine passes true so its own hint does not switch autoplay off.
            if (!isTuoGuan)
            {
                QuXiaoTuoGuan();
            }

        }
        /// <summary>
        /// 出牌
        /// </summary>
        private void OnOutCardClick(bool isTuoGuan = false)
        {
            // The play is built straight from the raised card list and its count.
            int iUpCardCount = HNGame.GetInstance.GetUpCardListCount();
            OutCardStruct m_OutCard;
            m_OutCard = new OutCardStruct();
            m_OutCard.iCardCount = iUpCardCount;
            m_OutCard.iCardList = HNGame.GetInstance.m_byUpCardList;
            // Legality is checked again at click time. The raised cards may have changed since the
            // button was last enabled.
            bool isCanOut = HNGame.GetInstance.CanOutCard(m_OutCard.iCardList, m_OutCard.iCardCount,
                HNGame.GetInstance.m_byBaseCardList, HNGame.GetInstance.m_byBaseCardCount,
                HNGame.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat],
                HNGame.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat],
                HNGame.GetInstance.m_byBaseCardCount == 0);
            // An illegal selection sends nothing and leaves the panel up, so the player can choose
            // again before the countdown ends.
            if (isCanOut)
            {
                HideSelfBtns();
                HNGameLogicTable.Instance.ToOutCard(m_OutCard);
            }
            else
            {
            }
            // The manual click path cancels autoplay. TuoGuanToOutCard passes true to keep it on.
            if (!isTuoGuan)
            {
                QuXiaoTuoGuan();
            }
        }
        /// <summary>
        /// 不出
        /// </summary>
        private void OnPassClick()
        {
            HideSelfBtns();
            // The local marker is shown at once. TimeToHide for it starts only when the server's
            // zero-card result comes back.
            tfSelfDontOutCart.gameObject.SetActive(true);
            OutCardStruct m_OutCard;
            m_OutCard = new OutCardStruct();
            m_OutCard.iCardCount = 0;
            // A zero card count is how a pass is sent.
            HNGameLogicTable.Instance.ToOutCard(m_OutCard);

            // A pass always comes from a real click, so it cancels autoplay every time.
            QuXiaoTuoGuan();
        }
        /// <summary>
        /// 取消托管状态
        /// </summary>
        private void QuXiaoTuoGuan()
        {
            // The cancel request is sent only when this seat's autoplay flag is set.
            if (HNGame.GetInstance.m_bAutoFlag[HNGameLogicTable.Instance.myInfo.LogicSeat] != 0)
            {
                AutoStruct data;
                data = new AutoStruct();
                data.bAuto = 0;
                data.bDeskStation = (byte)HNGameLogicTable.Instance.myInfo.LogicSeat;
                HNGameLogicTable.Instance.SetAutoPlayer(data);
            }
        }
        /// <summary>
        /// 处理轮到谁出牌
        /// </summary>
        /// <param name="seatIndex"></param>
        private void HandleBeginPlayMsg(int seatIndex)
        {
            // All three panels are hidden first, so only the panel for the new turn owner ends up
            // visible.
            tfLeftPlaying.gameObject.SetActive(false);
            tfRightPlaying.gameObject.SetActive(false);

            tfSelfPlaying.gameObject.SetActive(false);
            // View slots: 0 is the left opponent, 1 is the right opponent and 2 is the local
            // player.
            int seatView = HNGame.GetInstance.GetViewSeat(seatIndex);
            switch (seatView)
            {
                case 0:
                    tfLeftPlaying.gameObject.SetActive(true);
                    // The opponents' countdown objects are re-activated because
                    // HandleUserOutCardResult deactivates them. The self countdown is never
                    // deactivated there.
                    comLeftPlaying.gameObject.SetActive(true);
                    comLeftPlaying.StartCountDown(HNGame.GetInstance.m_byThinkTime, seatIndex);
                    break;
                case 1:
                    tfRightPlaying.gameObject.SetActive(true);
                    comRightPlaying.gameObject.SetActive(true);
                    comRightPlaying.StartCountDown(HNGame.GetInstance.m_byThinkTime, seatIndex);
                    break;
                case 2:
                    tfSelfPlaying.gameObject.SetActive(true);
                    comSelfPlaying.StartCountDown(HNGame.GetInstance.m_byThinkTime, seatIndex);
                    break;
                // A view seat outside 0 to 2 leaves every panel hidden and starts no countdown.
                default:
                    break;
            }
        }

        /// <summary>
        /// 通知托管出牌
        /// </summary>
        /// <param name="byteOutCardPeople"></param>
        private void HandleNotifyTuoGuanUserOutCard(byte byteOutCardPeople)
        {
            // Records the turn owner so the play that follows is tied to this seat.
            HNGame.GetInstance.m_byOutCardPeople = byteOutCardPeople;
            StartCoroutine(TuoGuanToOutCard(1.0f));
        }
        private IEnumerator TuoGuanToOutCard(float s)
        {
            // With s = 1.0, the hint fires after 1 s and the play after a further 1.5 s, or 2.5 s
            // in total.
            yield return new WaitForSeconds(s);
            OnCueClick(true);
            yield return new WaitForSeconds(s + 0.5f);
            OnOutCardClick(true);

        }
        /// <summary>
        /// 用户出牌结果
        /// </summary>
        /// <param name="pOutCardResult"></param>
        /// <returns></returns>
        private IEnumerator HandleUserOutCardResult(OutCardMsg pOutCardResult)
        {
            // The opponents' countdowns stop as soon as any result arrives, whoever played.
            comLeftPlaying.gameObject.SetActive(false);
            comRightPlaying.gameObject.SetActive(false);
            yield return new WaitForSeconds(0);

            int seatView = HNGame.GetInstance.GetViewSeat(pOutCardResult.bDeskStation);
            switch (seatView)
            {
                case 0:
                    // A zero-card result means that seat passed. Its marker shows and TimeToHide
                    // clears it 2 s later.
                    if (pOutCardResult.iCardCount == 0)
                    {
                        tfLeftDontOutCart.gameObject.SetActive(true);
                        StartCoroutine("TimeToHide", tfLeftDontOutCart);
                    }

                    break;
                case 1:
                    if (pOutCardResult.iCardCount == 0)
                    {
                        tfRightDontOutCart.gameObject.SetActive(true);
                        StartCoroutine("TimeToHide", tfRightDontOutCart);
                    }
                    break;
                case 2:
                    if (pOutCardResult.iCardCount == 0)
                    {
                        tfSelfDontOutCart.gameObject.SetActive(true);

                        StartCoroutine("TimeToHide", tfSelfDontOutCart);
                    }
                    break;
                default:
                    break;
            }
            // A pass leaves the previous table cards in place as the cards still to beat. Only a
            // real play replaces them.
            if (pOutCardResult.iCardCount > 0)
            {
                HNGame.GetInstance.m_byBaseCardCount = pOutCardResult.iCardCount;
                HNGame.GetInstance.m_byBaseCardList = pOutCardResult.iCardList;
            }


            // The next seat is the played seat minus one, wrapping from 0 to 2. So seat 2 leads to
            // 1, 1 leads to 0, and 0 leads to 2.
            int iDangQian = -1;
            if (pOutCardResult.bDeskStation == 0)
            {
                iDangQian = 2;
            }
            else
            {
                iDangQian = pOutCardResult.bDeskStation - 1;
            }
            // Only the local player, when it is next, gets its buttons re-evaluated here.
            if (HNGameLogicTable.Instance.myInfo.LogicSeat == iDangQian)
            {
                int iUpCardCount = HNGame.GetInstance.GetUpCardListCount();
                if (iUpCardCount == 0)
                {
                    CheckOutBtnShow(false);
                }
                else
                {
                    bool isCanOut = HNGame.GetInstance.CanOutCard(HNGame.GetInstance.m_byUpCardList,
                     iUpCardCount, HNGame.GetInstance.m_byBaseCardList,
                     HNGame.GetInstance.m_byBaseCardCount,
                     HNGame.GetInstance.m_byHandCardList[HNGameLogicTable.Instance.myInfo.LogicSeat],
                     HNGame.GetInstance.m_byHandCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat],
                     0 == HNGame.GetInstance.m_byBaseCardCount);
                    if (isCanOut)
                    {
                        CheckOutBtnShow(true);
                    }
                    else
                    {
                        CheckOutBtnShow(false);
                    }
                }

                // Pass is always offered after a result, since a play from another seat is on the
                // table.
                CheckPassBtnShow(true);
                if (HNGame.GetInstance.m_bAutoFlag[HNGameLogicTable.Instance.myInfo.LogicSeat] != 0)
                {
                    // When autoplay is already on, the next turn plays itself after the
                    // TuoGuanToOutCard delays.
                    HandleNotifyTuoGuanUserOutCard((byte)HNGameLogicTable.Instance.myInfo.LogicSeat);
                }
            }
        }
        /// <summary>
        /// 轮到自己出牌
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private IEnumerator TimeUserOutCard(float s)
        {
            yield return new WaitForSeconds(s);
            // This guards against a stale timeout after the turn has moved on, for example when
            // the player acted just before it fired.
            if (HNGameLogicTable.Instance.myInfo.LogicSeat != HNGame.GetInstance.m_byOutCardPeople)
            {
                yield break;
            }
            // With m_bAutoCard set, the timeout hands straight to OnAutoOutCard and skips the
            // timeout counter.
            if (HNGame.GetInstance.m_bAutoCard)
            {
                HNGame.GetInstance.OnAutoOutCard();
                yield break;
            }
            // m_bAutoOutTime counts timeouts. Starting at 0, the first two timeouts only raise it
            // to 1 and 2; the third reaches the else branch, becomes 3 and requests autoplay.
            if (!HNGame.GetInstance.m_bAutoCard && HNGame.GetInstance.m_bAutoOutTime < 2)
            {
                HNGame.GetInstance.m_bAutoOutTime++;
            }
            else
            {
                HNGame.GetInstance.m_bAutoOutTime++;
                if (HNGame.GetInstance.m_bAutoOutTime == 3)
                {
                }
                AutoStruct TrustData;
                TrustData = new AutoStruct();
                TrustData.bAuto = 1;
                TrustData.bDeskStation = (byte)HNGameLogicTable.Instance.myInfo.LogicSeat;
                HNGameLogicTable.Instance.SetAutoPlayer(TrustData);
            }

            // Both counter branches end here, so every timeout on the local turn triggers an
            // automatic play.
            HNGame.GetInstance.OnAutoOutCard();

        }


        private void HideSelfBtns()
        {
            // Hides the whole self panel, which takes the countdown and all three buttons with it.
            tfSelfPlaying.gameObject.SetActive(false);
        }
        private IEnumerator TimeToHide(Transform tf)
        {
            // Pass markers stay on screen for a fixed 2 seconds.
            yield return new WaitForSeconds(2);
            tf.gameObject.SetActive(false);

        }

        private void NewTurnPlayingHandle()
        {
            // Zeroes only the first m_byBaseCardCount entries and then the count. Later checks
            // treat the table as empty through the count.
            for (int i = 0; i < HNGame.GetInstance.m_byBaseCardCount; i++)
            {
                HNGame.GetInstance.m_byBaseCardList[i] = 0;
            }
            HNGame.GetInstance.m_byBaseCardCount = 0;
        }
        private void CheckOutBtnShow(bool isShow)
        {
            btnOutCard.gameObject.SetActive(isShow);
            tfOutHui.gameObject.SetActive(!isShow);
        }
        private void CheckPassBtnShow(bool isShow)
        {
            btnPass.gameObject.SetActive(isShow);
            tfPassHui.gameObject.SetActive(!isShow);
        }
        public override string Name
        {
            get
            {
                // Fixed view identifier returned through the HNView Name override.
                return "V_PlayingTurnView";
            }
        }
    }
}
