/*
 * Drives the pre-game and start-phase controls of a table: ready markers for three view seats, the
 * start and open-card-start buttons, the open-card (明牌) button and a countdown. Events named in
 * RegisterEvents are dispatched to Execute, which switches on the event name, casts data to the
 * matching struct and toggles widgets. GameBegin records whether the round has begun, so late
 * ready notices do not redraw the markers. Outside VIP desks, entering the ready state starts a
 * countdown of m_byBeginTime seconds whose end calls ReturnHall. Button clicks send start or
 * open-card requests through HNGameLogicTable, and open-card results write the seat's multiplier
 * into the shared m_MutipleGather array, which later decides whether the open-card button is
 * shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Tools;
using EventHandleModel;
using HallEvent;


namespace LanbeLia
{

    public class HNStartUIView : HNView
    {
        public override string Name { get { return "V_StartUIView"; } }

        /// <summary>
        /// Only events added here reach Execute.
        /// </summary>
        public override void RegisterEvents()
        {
            // Apart from the view's own name, each entry matches a case in Execute; a name added
            // here without a case falls to default and does nothing.
            AttationEvents.Add("V_StartUIView");
            AttationEvents.Add("R_StartUIView_GameBegin");
            AttationEvents.Add("R_UserAgree_PlayersInfo");
            AttationEvents.Add("R_UserUp_PlayersInfo");
            AttationEvents.Add("R_ShowCard_StartUIView");
            AttationEvents.Add("R_ShowCardResult_StartUIView");
            AttationEvents.Add("R_ShowCardFinish_StartUIView");
            AttationEvents.Add("R_ResultPlaneHide_GameStartView");
            AttationEvents.Add("R_SendCardFinish_StartUIView");
            AttationEvents.Add("R_AddDoubleFinish_StartUIView");
            AttationEvents.Add("R_GameStateThree_StartUIView");
            AttationEvents.Add("R_GameStateFour_StartUIView");
            AttationEvents.Add("R_GameCutStruct_StartUIView");
            AttationEvents.Add("R_GameSafeCutStruct_StartUIView");
            AttationEvents.Add("R_GameAheadCutStruct_StartUIView");
        }

        /// <summary>
        /// Ready markers for the left seat, the right seat and the local player, chosen by view
        /// seat in ShowZhunBei.
        /// </summary>
        Transform selfZhunbei, leftZhunbei, rightZhunbei;
        private Button btnMingStart, btnStart;
        private Button btnMingPai;

        Transform tfCountDownTime;
        delegate void EndFun();
        /// <summary>
        /// countDownView only shows the digits; the timing runs in the mCountDownTimer coroutine.
        /// </summary>
        HNCountDownView countDownView;


        /// <summary>
        /// A countdown still running is stopped first, so only the newest one can fire.
        /// </summary>
        private void StartCountDown(int nSecond, EndFun function = null)
        {
            if (mCountDownTimer != null)
            {
                StopCoroutine(mCountDownTimer);
            }
            // The view shows the full count at once, and the coroutine then lowers it once per
            // second. Example: nSecond 15 shows 15, then 14 after one second, reaches 0 after 15
            // seconds, and then function runs.
            countDownView.gameObject.SetActive(true);
            countDownView.ShowCountNumber(nSecond);
            mCountDownTimer = StartCoroutine(RepeatCountDown(nSecond, function));
        }

        IEnumerator RepeatCountDown(int nSecond, EndFun function)
        {
            // A value of 0 or less skips the loop, so function runs straight away.
            while (nSecond > 0)
            {
                yield return new WaitForSeconds(1f);
                nSecond--;
                ShowCountNumber(nSecond);
            }

            // The view is left showing 0 when the countdown ends; only StopCountDown hides it.
            if (function != null)
            {
                function();
            }
        }

        void ShowCountNumber(int nSecond)
        {
            countDownView.ShowCountNumber(nSecond);
        }


        /// <summary>
        /// Hides the digits and stops the timer so its end callback cannot fire; with no timer
        /// running it only hides the view.
        /// </summary>
        void StopCountDown()
        {
            countDownView.gameObject.SetActive(false);
            if (mCountDownTimer != null)
            {
                StopCoroutine(mCountDownTimer);
            }
            // Cleared so that a later StartCountDown does not try to stop a coroutine that has
            // already been stopped.
            mCountDownTimer = null;
        }

        void ReturnHall()
        {
            // End callback for countdowns outside VIP desks: it runs only if this player's own
            // ready notice has not stopped the countdown first.
            HNGame.GetInstance.SurReturnHall();
        }

        private Coroutine mCountDownTimer = null;

        static Dictionary<string, int> lu;

        public override void Execute(string eventName, object data)
        {
            switch (eventName)
            {
                ////准备玩家，显示准备标识
                case "V_StartUIView":
                    // isReadys holds one flag per logic seat, where 1 means ready; each seat's
                    // marker is set from its flag, and then both start buttons are shown.
                    HNStartUIModel m = data as HNStartUIModel;
                    for (int i = 0; i < m.isReadys.Length; i++)
                    {
                        ShowZhunBei(i, m.isReadys[i] == 1);
                    }
                    btnMingStart.gameObject.SetActive(true);
                    btnStart.gameObject.SetActive(true);
                    // VIP desks get no auto-return countdown; elsewhere the player must ready
                    // within m_byBeginTime seconds or is sent back by ReturnHall.
                    if (!HNGameLogicTable.Instance.IsVipDesk)
                        StartCountDown(HNGame.GetInstance.m_byBeginTime, ReturnHall);
                    GameBegin = false;
                    break;

                //游戏开始
                case "R_StartUIView_GameBegin":
                    GameBeginStruct hn = (GameBeginStruct)data;
                    // -1 hides all three ready markers and both start buttons in one call.
                    ShowZhunBei(-1, false);
                    // A multiplier of 0 for this seat means it has not opened its cards, so the
                    // open-card button is offered; any other value hides it.
                    if (HNGame.GetInstance.m_MutipleGather.sMingPaiMutiple[HNGameLogicTable.Instance.myInfo.LogicSeat] == 0)
                    {
                        btnMingPai.gameObject.SetActive(true);
                    }
                    else
                    {
                        btnMingPai.gameObject.SetActive(false);
                    }
                    StopCountDown();
                    btnStart.gameObject.SetActive(false);
                    GameBegin = true;
                    break;

                //用户同意
                case "R_UserAgree_PlayersInfo":
                    HNRoomUserAgreeEvent agreeEvent = (HNRoomUserAgreeEvent)data;
                    // Markers are redrawn only for this desk and only before the round starts. The
                    // second check then hides the buttons and stops the countdown when the notice
                    // is for the local seat.
                    if (HNGameLogicTable.Instance.myInfo.DeskNo == agreeEvent.DeskNo && !GameBegin)
                    {
                        ShowZhunBei(agreeEvent.LogicSeat, agreeEvent.IsAgree);
                    }

                    if (HNGameLogicTable.Instance.myInfo.DeskNo == agreeEvent.DeskNo && HNGameLogicTable.Instance.myInfo.LogicSeat == agreeEvent.LogicSeat)
                    {
                        btnMingStart.gameObject.SetActive(false);
                        btnStart.gameObject.SetActive(false);
                        StopCountDown();
                    }
                    break;

                //玩家起立
                case "R_UserUp_PlayersInfo":
                    HNRoomUserUpEvent upEvent = (HNRoomUserUpEvent)data;
                    // A player leaving this desk clears that seat's marker, and GameBegin is reset
                    // whatever the desk, so ready markers show again.
                    if (HNGameLogicTable.Instance.myInfo.DeskNo == upEvent.DeskNo)
                    {
                        ShowZhunBei(upEvent.LogicSeat, false);
                    }
                    GameBegin = false;
                    break;

                //用户明牌下注
                case "R_ShowCard_StartUIView":
                    if (HNGame.GetInstance.m_MutipleGather.sMingPaiMutiple[HNGameLogicTable.Instance.myInfo.LogicSeat] == 0)
                    {
                        btnMingPai.gameObject.SetActive(true);
                    }
                    else
                    {
                        btnMingPai.gameObject.SetActive(false);
                    }
                    break;
                case "R_AddDoubleFinish_StartUIView":
                    break;
                case "R_SendCardFinish_StartUIView":
                    SendCardFinishStruct sfs = (SendCardFinishStruct)data;
                    // Once the deal finishes, opening cards is no longer offered.
                    btnMingPai.gameObject.SetActive(false);
                    break;

                //用户明牌下注结果
                case "R_ShowCardResult_StartUIView":
                    ShowCardStruct eve2 = (ShowCardStruct)data;
                    OnHandleShowCardResult(eve2);
                    break;

                //用户明牌完成
                case "R_ShowCardFinish_StartUIView":
                    btnMingPai.gameObject.SetActive(false);
                    break;

                //用户非比赛场点击结算界面
                case "R_ResultPlaneHide_GameStartView":
                    btnMingStart.gameObject.SetActive(true);
                    btnStart.gameObject.SetActive(true);
                    if (!HNGameLogicTable.Instance.IsVipDesk)
                        StartCountDown(HNGame.GetInstance.m_byBeginTime, ReturnHall);
                    GameBegin = false;
                    break;

                //游戏断线回来 R_GameCutStruct_StartUIView
                case "R_GameCutStruct_StartUIView":
                    GameBegin = false;
                    btnMingStart.gameObject.SetActive(true);
                    btnStart.gameObject.SetActive(true);
                    if (!HNGameLogicTable.Instance.IsVipDesk)
                        StartCountDown(HNGame.GetInstance.m_byBeginTime, ReturnHall);
                    break;

                //游戏第三状态 R_GameStateThree_StartUIView
                case "R_GameStateThree_StartUIView":
                    // States three and four both hide the start buttons and stop the countdown;
                    // only state three also clears GameBegin.
                    GameBegin = false;
                    btnMingStart.gameObject.SetActive(false);
                    btnStart.gameObject.SetActive(false);
                    StopCountDown();
                    break;

                //游戏第四状态 R_GameStateFour_StartUIView
                case "R_GameStateFour_StartUIView":
                    btnMingStart.gameObject.SetActive(false);
                    btnStart.gameObject.SetActive(false);
                    StopCountDown();
                    break;

                //游戏安全断线 R_GameSafeCutStruct_StartUIView
                case "R_GameSafeCutStruct_StartUIView":
                    btnMingStart.gameObject.SetActive(true);
                    btnStart.gameObject.SetActive(true);
                    if (!HNGameLogicTable.Instance.IsVipDesk)
                        StartCountDown(HNGame.GetInstance.m_byBeginTime, ReturnHall);
                    break;

                //游戏提前结束 R_GameAheadCutStruct_StartUIView
                case "R_GameAheadCutStruct_StartUIView":
                    btnMingStart.gameObject.SetActive(true);
                    btnStart.gameObject.SetActive(true);
                    if (!HNGameLogicTable.Instance.IsVipDesk)
                        StartCountDown(HNGame.GetInstance.m_byBeginTime, ReturnHall);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// True from game start until the next ready phase, a player standing up or a reconnect;
        /// while it is true, ready notices do not change the markers.
        /// </summary>
        private bool GameBegin = false;


        //*******************************Button Start********************

        void Awake()
        {

            Transform findtrans;

            #region Find

            selfZhunbei = transform.Find("selfZhunbei");
            if (selfZhunbei == null)
            {
                Debug.LogError("No Such Object");
            }

            leftZhunbei = transform.Find("leftZhunbei");
            if (leftZhunbei == null)
            {
                Debug.LogError("No Such Object");
            }

            rightZhunbei = transform.Find("rightZhunbei");
            if (rightZhunbei == null)
            {
                Debug.LogError("No Such Object");
            }
            findtrans = transform.Find("BtnMingPaiStart");
            if (findtrans == null)
            {
                Debug.LogError("No Such Object");
            }
            btnMingStart = findtrans.GetComponent<Button>();
            if (btnMingStart == null)
            {

                Debug.LogError("No Such Component");
            }

            // Open-card start passes 1 and plain start passes 0; btnStartClick sends a different
            // request for each.
            btnMingStart.onClick.AddListener(() =>
            {
                btnStartClick(1);
            });

            findtrans = transform.Find("BtnStart");
            if (findtrans == null)
            {
                Debug.LogError("No Such Object");
            }
            btnStart = findtrans.GetComponent<Button>();
            if (btnStart == null)
            {

                Debug.LogError("No Such Component");
            }

            btnStart.onClick.AddListener(() =>
            {
                btnStartClick(0);
            });

            //倒计时
            tfCountDownTime = transform.Find("CountDown");
            countDownView = tfCountDownTime.GetComponent<HNCountDownView>();
            if (countDownView == null)
            {
                Debug.LogError("No Such Component");
            }
            // The countdown stays hidden until StartCountDown shows it.
            countDownView.gameObject.SetActive(false);
            #endregion



            //明牌按钮
            findtrans = transform.Find("MingPaiBtn");
            if (findtrans == null)
            {
                Debug.LogError("No Such Object");
            }
            btnMingPai = findtrans.GetComponent<Button>();
            if (btnMingPai == null)
            {

                Debug.LogError("No Such Component");
            }

            btnMingPai.onClick.AddListener(() =>
            {
                // 0 tells OnbtnMingClick to choose the multiplier from how many cards have been
                // dealt.
                OnbtnMingClick(0);
            });
        }


        /// <summary>
        /// 开始按钮
        /// </summary>
        /// <param name="isMing"></param>
        private void btnStartClick(byte isMing = 0)
        {
            // A non-zero isMing builds a UserMingStruct with start flag 1 and the local logic
            // seat, so readying and opening cards go out as one request; 0 sends the plain start
            // request.
            if (isMing != 0)
            {
                UserMingStruct startM = new UserMingStruct();
                startM.bMing = isMing;
                startM.bStart = 1;
                startM.bDeskStaion = (byte)Tools.HNSingleton<ShareData.PersonalData>.Instance.UserInfo.LogicSeat;
                HNGameLogicTable.Instance.GameStartZB(startM);
                return;
            }
            else
            {
                HNGameLogicTable.Instance.GameStartZB();
            }
        }


        /// <summary>
        /// Waits 3.5 seconds and then opens cards with a fixed multiplier of 5, skipping the
        /// count-based choice.
        /// </summary>
        IEnumerator DelayShowCard()
        {
            yield return new WaitForSeconds(3.5f);
            OnbtnMingClick(5);
        }

        /// <summary>
        /// 点击明牌按钮响应
        /// </summary>
        void OnbtnMingClick(int mingMut = 0)
        {
            int mut = mingMut;
            // With mut at 0, the multiplier falls as more cards are dealt to this seat: fewer than
            // 10 gives 4, 10 to 16 gives 3, and 17 or more gives 2. Example: 12 dealt cards gives
            // 3.
            if (mut == 0)
            {
                byte sCount = HNGame.GetInstance.m_iSendCardCount[HNGameLogicTable.Instance.myInfo.LogicSeat];
                if (sCount < 10)
                {
                    mut = 4; //四倍
                }
                else if (sCount >= 10 && sCount < 17)
                {
                    //三倍
                    mut = 3;
                }
                else
                {
                    //两倍
                    mut = 2;
                }
            }

            ShowCardStruct cm = new ShowCardStruct();
            // Sent as a byte; OnHandleShowCardResult later stores the result's value for that
            // seat.
            cm.iValue = (byte)mut;
            cm.bDeskStation = (byte)Tools.HNSingleton<ShareData.PersonalData>.Instance.UserInfo.LogicSeat;
            HNGameLogicTable.Instance.ToShowCard(cm);
        }

        /// <summary>
        /// 显示准备图标
        /// </summary>
        /// <param name="isZhunBei"></param>
        private void ShowZhunBei(int seatIndex, bool isZhunBei = false)
        {
            // -1 stands for all seats: it sets all three markers and both start buttons to
            // isZhunBei.
            if (seatIndex == -1)
            {
                selfZhunbei.gameObject.SetActive(isZhunBei);
                leftZhunbei.gameObject.SetActive(isZhunBei);
                rightZhunbei.gameObject.SetActive(isZhunBei);
                btnMingStart.gameObject.SetActive(isZhunBei);
                btnStart.gameObject.SetActive(isZhunBei);
                return;
            }

            // The logic seat is mapped to a view seat, where 0 is left, 1 is right and 2 is the
            // local player; any other value changes nothing.
            int viewSeat = HNGame.GetInstance.GetViewSeat(seatIndex);
            switch (viewSeat)
            {
                case 0:
                    leftZhunbei.gameObject.SetActive(isZhunBei);
                    break;
                case 1:
                    rightZhunbei.gameObject.SetActive(isZhunBei);
                    break;
                case 2:
                    selfZhunbei.gameObject.SetActive(isZhunBei);
                    break;
                default:
                    break;
            }
        }

        //*******************************Button End********************

        //******************************CallBack Start*****************

        private void OnHandleShowCardResult(ShowCardStruct eve)
        {
            // The seat's multiplier is recorded first, so later checks of sMingPaiMutiple see a
            // non-zero value and keep the open-card button hidden for that seat.
            HNGame.GetInstance.m_MutipleGather.sMingPaiMutiple[eve.bDeskStation] = (byte)eve.iValue;

            // Only a result for the local seat hides this client's button.
            if (HNGameLogicTable.Instance.myInfo.LogicSeat == eve.bDeskStation)
            {
                btnMingPai.gameObject.SetActive(false);
            }

            // A zero value plays nothing; otherwise the clip named by the seat's audio prefix
            // followed by kanpai is loaded and played.
            if (eve.iValue > 0)
            {
                var wardClip = HNSingleton<HNResoucesLoader>.GetInstance.LoadAudio(
                    HNGame.GetInstance.GetAudioStr(eve.bDeskStation) + "kanpai");
                HNAudioManager.Instance.Play(wardClip, false, 0f);
            }
        }
        //************************************CallBack  End ***********
    }
}
