/*
 * Shows a reward pop-up with four panels (share, first registration, bound phone, online time) and
 * handles claims from each panel. OnEnable registers seven event listeners, scales the background
 * in, and starts a five-second wait for the online check result. Info events from MissionLogic set
 * each panel's amount text and enable its Hook button. Clicking a Hook sends a claim and sets
 * isGeting, which blocks other claims until a done event, an online result, the online timeout or
 * OnDisable clears it. Online results start a countdown that shows LeftTime as hh:mm:ss once per
 * second.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using EventHandleModel;
using HallEvent;
using HallUI;
using Common;
using System;
using Tools;
using DG.Tweening;

namespace ClientPlat
{
    public class HallRewardWindow : MonoBehaviour
    {
        private Button returnBtn;
        private Button sureBtn;
        private Button shareBtn;
        private Button CloseButton;
        /// <summary>
        /// Tweened by DOTween. OnEnable scales it to Vector3.one over half a second.
        /// </summary>
        private Transform bg;
        /// <summary>
        /// Each reward panel has a child "Hook" button used to claim. The share, first-registration
        /// and bound-phone panels also have an "Amount" text that their handlers fill.
        /// </summary>
        private Transform sharePnl;
        private Transform firstRegpnl;
        private Transform bindPhonePnl;
        private Transform onlinePnl;
        private Transform AwardPanel;
        private Button shareGetBtn;
        private Button firstRegGetBtn;
        private Button bindPhoneGetBtn;
        private Button onlineGetBtn;

        /// <summary>
        /// Amounts from the last info events, used only for display. MissionLogic keeps its own
        /// copies and sends those in the claim request.
        /// </summary>
        private long shareAwardCont;
        private long frAwardCont;
        private long bpAwardCont;

        /// <summary>
        /// The claim lock. Every Do*Award method returns early while it is set.
        /// </summary>
        private bool isGeting;

        /// <summary>
        /// Seconds left on the online countdown. ShowWaiting sets it, and TimeCount lowers it by
        /// one each second until it reaches zero.
        /// </summary>
        private long LeftTime;
        /// <summary>
        /// Copied from the online do-result event and passed straight to Show.
        /// </summary>
        private long NextTime;
        private long NextMoney;


        private Text TimeCountText;


        /// <summary>
        /// Set in FindChild from the parent object's HallPrpWindowManager.
        /// </summary>
        public HallPrpWindowManager propWindow;
        /// <summary>
        /// Keeps RequestOnLineInfoTimeCount looping. It is true from OnEnable until the online
        /// check result arrives.
        /// </summary>
        private bool IsRequesting = false;

        public HallRewardWindow()
        {
        }

        /// <summary>
        /// Awake runs once, before the first OnEnable. The button AddListener calls inside
        /// FindChild therefore happen once, even if the window is shown and hidden many times.
        /// </summary>
        void Awake()
        {
            FindChild();
        }


        void OnEnable()
        {
            // Paired with RemoveListener in OnDisable, so the handlers react only while the window
            // is active.
            AddListener();
            bg.DOScale(Vector3.one, 0.5f);
            IsRequesting = true;
            // OnDisable sets this back to false.
            HallUI.HallUIControl.Instance.OnPropWindow = true;
            // Starts the wait for the online check answer. HandlerHallOnLineAwardCheckResultEvent
            // ends it.
            StartCoroutine(RequestOnLineInfoTimeCount());
        }

        /// <summary>
        /// 计时器
        /// </summary>
        /// <returns></returns>
        IEnumerator RequestOnLineInfoTimeCount()
        {
            // temp adds up frame times until it passes 5 seconds, about 300 frames at 60 fps. On
            // timeout the tip is only hidden and no message is shown.
            float timeout = 1f * 5f;
            float temp = 0f;
            while (IsRequesting)
            {
                temp = temp + Time.deltaTime;
                yield return new WaitForEndOfFrame();
                if (temp > timeout)//超时
                {
                    TextTip.Instance.StartHide();
                    yield break;
                }
            }
        }

        void HandlerRecord(EventHandleModel.IEvent evt)
        {
            HNRecordEvent e = evt as HNRecordEvent;
            ShowRecord(e.result);
        }

        void FindChild()
        {
            // These paths are relative to this object. If one is missing, FindChild returns null
            // and the GetComponent call that follows throws.
            AwardPanel = transform.FindChild("WindowPanel/Content/AwardPanel");
            // Assumes the window has a parent transform.
            propWindow = transform.parent.GetComponent<HallPrpWindowManager>();

            bg = transform.FindChild("bg");
            CloseButton = transform.FindChild("WindowPanel/CloseButton").GetComponent<Button>();
            // CloseButton closes through the UIOnDisableTween component (see CloseWindow), not by
            // calling Hide directly.
            CloseButton.onClick.AddListener(CloseWindow);

            sharePnl = AwardPanel.FindChild("Shared");
            shareGetBtn = sharePnl.FindChild("Hook").GetComponent<Button>();
            shareGetBtn.onClick.AddListener(DoGetSAward);

            firstRegpnl = AwardPanel.FindChild("FirstReg");
            firstRegGetBtn = firstRegpnl.FindChild("Hook").GetComponent<Button>();
            firstRegGetBtn.onClick.AddListener(DoGetFRAward);

            bindPhonePnl = AwardPanel.FindChild("BindPhone");
            bindPhoneGetBtn = bindPhonePnl.FindChild("Hook").GetComponent<Button>();
            bindPhoneGetBtn.onClick.AddListener(DoGetBPAward);

            onlinePnl = AwardPanel.FindChild("Online");
            onlineGetBtn = onlinePnl.FindChild("Hook").GetComponent<Button>();
            // Only the online Hook starts a timeout after claiming. The other three wait for a
            // done event or OnDisable.
            onlineGetBtn.onClick.AddListener(DoGetAward);

            //在线奖励界面显示元素查找赋值
            TimeCountText = onlinePnl.FindChild("TimeCount").GetComponent<Text>();


        }



        //在线奖励界面点击领取奖励按钮 对应的操作
        void DoGetAward()
        {
            if (isGeting)
            {
                return;
            }
            // The waiting tip is shown before the request is sent.
            // HandlerHallOnLineAwardDoResultEvent hides it.
            TextTip.Instance.ShowTip("正在领取奖品，请稍候...", true, false, 3f);
            //领取
            OnlineAwardLogic.Instance.GetAward();
            isGeting = true;
            // Must start after isGeting is set, because the coroutine loops only while the flag is
            // true.
            StartCoroutine(RequestGetAwardTimeCount());
        }


        /// <summary>
        /// Gives up after 5 seconds of frame time. A do-result that arrives in time clears isGeting
        /// and stops all coroutines, so the timeout tip is never shown. On timeout, clearing the
        /// flag re-enables claiming.
        /// </summary>
        IEnumerator RequestGetAwardTimeCount()
        {
            float timeout = 1f * 5f;
            float temp = 0f;
            while (isGeting)
            {
                temp = temp + Time.deltaTime;
                yield return new WaitForEndOfFrame();
                if (temp > timeout)//超时
                {
                    TextTip.Instance.ShowTip("领取奖励超时，请稍后再试", false, true, 3f);
                    isGeting = false;
                    yield break;
                }
            }
        }

        /// <summary>
        /// isGeting stays set until the claim's answer (or an online handler, timeout or closing)
        /// clears it, so until then no other claim can start.
        /// </summary>
        void DoGetSAward()
        {
            if (isGeting)
            {
                return;
            }
            // GetAward ignores the OtherType for SHARED_AWARD and sends the share gold
            // MissionLogic cached from the last share check.
            MissionLogic.Instance.GetAward(MissionType.SHARED_AWARD, OtherType.FIRST_REGISTER);
            isGeting = true;
        }

        /// <summary>
        /// As with the share claim, no timeout is started here, so isGeting stays set until the
        /// claim's answer, an online reward event, a timeout or closing the window clears it.
        /// </summary>
        void DoGetFRAward()
        {
            if (isGeting)
            {
                return;
            }
            // With FIRST_REGISTER, GetAward sends regGold.
            MissionLogic.Instance.GetAward(MissionType.OTHER_AWARD, OtherType.FIRST_REGISTER);
            isGeting = true;
        }

        void DoGetBPAward()
        {
            if (isGeting)
            {
                return;
            }
            // BIND_PHONE makes GetAward send bindPhoneGold instead of the first-registration
            // amount.
            MissionLogic.Instance.GetAward(MissionType.OTHER_AWARD, OtherType.BIND_PHONE);
            isGeting = true;
        }

        //分享者战绩
        void ShareRecord()
        {
            if (UtilsTool.isEditor || UtilsTool.isWindow)
            {
                return;
            }
            string title = "陪我一起玩天天娱乐吧，再不玩你就out了";
            string url = Tools.HNSingleton<FeatureConfig>.Instance.ShareUrl;
            HNPlugin.HNSocialManager.Instance.OpenShare(title, url);
        }

        void CloseWnd()
        {
            bg.DOScale(Vector3.zero, 0.5f).OnComplete(Hide);
        }

        public void ShowRecord(MSG_GP_S_GetRecordSheetResult result)
        {
            for (int i = 0; i < 4; i++)
            {
                sbyte[] sz = new sbyte[50];
                Array.Copy(result.szNickName, i * 50, sz, 0, 50);
                string name = HNNetToolKit.Instance.SbyteArrayToString(sz);
            }

            for (int i = 0; i < result.iScore.Length; i++)
            {
            }

            int roomName = result.iNameID;
            string password = HNNetToolKit.Instance.SbyteArrayToString(result.szDeskPassWord);
            int[] scorelist = result.iScore;
            DateTime time = DateTime.FromFileTimeUtc(result.i64PlayTime);
            string timeS = time.ToString();
        }



        /// <summary>
        /// Registers seven event pairs. RemoveListener removes the same seven, so a new
        /// subscription must be added to both lists, or its handler keeps firing after the window
        /// is hidden.
        /// </summary>
        void AddListener()
        {
            EventCenter.Instance.AddEventListener(HNHallEventID.SharedResult_Event_Hall_Award, SharedAwardHandler);
            EventCenter.Instance.AddEventListener(HNHallEventID.FirstRegResult_Event_Hall_Award, FirstRegHandler);
            EventCenter.Instance.AddEventListener(HNHallEventID.BPResult_Event_Hall_Award, BindPhoneHandler);
            EventCenter.Instance.AddEventListener(HNHallEventID.SharedAwardComplete_Event_Hall_Award, SharedAwardDoneHandler);
            EventCenter.Instance.AddEventListener(HNHallEventID.OtherAwardComplete_Event_Hall_Award, OtherAwardDoneHandler);
            EventCenter.Instance.AddEventListener(HNHallEventID.Hall_OnLineAwardCheckResult_Event, HandlerHallOnLineAwardCheckResultEvent);
            EventCenter.Instance.AddEventListener(HNHallEventID.Hall_OnLineAwardDoResult_Event, HandlerHallOnLineAwardDoResultEvent);
        }

        /// <summary>
        /// The Hook is enabled only when bEnable is exactly 1. The amount is rewritten only in that
        /// case, so a disabled panel keeps whatever text it had before.
        /// </summary>
        void BindPhoneHandler(EventHandleModel.IEvent evt)
        {
            HNHallBPAwardResultEven e = evt as HNHallBPAwardResultEven;
            // Looks up the Amount text on each event, since it isn't cached in a field.
            Text num = bindPhonePnl.FindChild("Amount").GetComponent<Text>();
            bindPhoneGetBtn.interactable = e.bEnable == 1;

            if (e.bEnable == 1)
            {
                bpAwardCont = e.i64Money;
                num.text = bpAwardCont.ToString();
            }
        }

        /// <summary>
        /// Same pattern as BindPhoneHandler: any bEnable other than 1 disables the Hook and leaves
        /// the amount text unchanged.
        /// </summary>
        void FirstRegHandler(EventHandleModel.IEvent evt)
        {
            HNHallFirstRegAwardResultEven e = evt as HNHallFirstRegAwardResultEven;
            Text num = firstRegpnl.FindChild("Amount").GetComponent<Text>();
            firstRegGetBtn.interactable = e.bEnable == 1;

            if (e.bEnable == 1)
            {
                frAwardCont = e.i64Money;
                num.text = frAwardCont.ToString();
            }
        }

        /// <summary>
        /// The share event carries the whole decoded check struct in SharedAward, not separate
        /// fields.
        /// </summary>
        void SharedAwardHandler(EventHandleModel.IEvent evt)
        {
            HNHallSharedAwardResultEven e = evt as HNHallSharedAwardResultEven;
            Text num = sharePnl.FindChild("Amount").GetComponent<Text>();
            shareGetBtn.interactable = e.SharedAward.bEnable == 1;

            if (e.SharedAward.bEnable == 1)
            {
                shareAwardCont = e.SharedAward.i64Money;
                num.text = shareAwardCont.ToString();
            }
        }

        /// <summary>
        /// First-registration and bound-phone claims both finish here. The event does not say which
        /// of the two was claimed.
        /// </summary>
        void OtherAwardDoneHandler(EventHandleModel.IEvent evt)
        {
            OtherAwardCompletedEvent e = evt as OtherAwardCompletedEvent;
            // The claim is answered, so another award may be claimed.
            isGeting = false;
            // A bSucc of 1 counts as success. Any other value shows the failure tip.
            if (e.bSucc == 1)
            {
                TextTip.Instance.ShowTip("领取奖励完成", 3f);
            }
            else
            {
                TextTip.Instance.ShowTip("领取奖励失败", 3f);
            }
        }

        /// <summary>
        /// Share claims finish here. The lock is released whether the claim succeeded or failed.
        /// </summary>
        void SharedAwardDoneHandler(EventHandleModel.IEvent evt)
        {
            ShareAwardCompletedEvent e = evt as ShareAwardCompletedEvent;
            isGeting = false;
            if (e.bSucc == 1)
            {
                TextTip.Instance.ShowTip("领取奖励完成", 3f);
            }
            else
            {
                TextTip.Instance.ShowTip("领取奖励失败", 3f);
            }
        }

        void RemoveListener()
        {
            if (EventCenter.Instance != null)
            {
                EventCenter.Instance.RemoveEventListener(HNHallEventID.SharedResult_Event_Hall_Award, SharedAwardHandler);
                EventCenter.Instance.RemoveEventListener(HNHallEventID.FirstRegResult_Event_Hall_Award, FirstRegHandler);
                EventCenter.Instance.RemoveEventListener(HNHallEventID.BPResult_Event_Hall_Award, BindPhoneHandler);
                EventCenter.Instance.RemoveEventListener(HNHallEventID.SharedAwardComplete_Event_Hall_Award, SharedAwardDoneHandler);
                EventCenter.Instance.RemoveEventListener(HNHallEventID.OtherAwardComplete_Event_Hall_Award, OtherAwardDoneHandler);
                EventCenter.Instance.RemoveEventListener(HNHallEventID.Hall_OnLineAwardCheckResult_Event, HandlerHallOnLineAwardCheckResultEvent);
                EventCenter.Instance.RemoveEventListener(HNHallEventID.Hall_OnLineAwardDoResult_Event, HandlerHallOnLineAwardDoResultEvent);
            }
        }

        /// <summary>
        /// Both callers stop all coroutines first, so only one countdown runs at a time. The text
        /// first changes one second after this call.
        /// </summary>
        void Show(long seconds, long money)
        {
            
            ShowWaiting(seconds, money);
            StartCoroutine(TimeCount());
         }


        /// <summary>
        /// Example: LeftTime 2 shows 00:00:01 after one second and 00:00:00 after two, then the
        /// loop ends. A start value of 0 or less shows nothing.
        /// </summary>
        IEnumerator TimeCount()
        {
          while (this.LeftTime > 0)
            {
                yield return new WaitForSeconds(1f);
                LeftTime -= 1L;
                ShowLeftTime( LeftTime );
            }
        }

        void ShowLeftTime(long seconds)
        {
            // Example: 3725 seconds gives sec 5, minute 62, hour 1, shown as "01:02:05". Hours are
            // not wrapped, so 100 hours or more shows three or more digits.
            long sec = seconds % 60;
            long minute = seconds / 60;
            long hour = minute / 60;
            string msg = string.Format("{0:00}:{1:00}:{2:00}", hour, minute % 60, sec);
            TimeCountText.text = msg;
        }


        /// <summary>
        /// Only logs and stores the value. Display is left to TimeCount.
        /// </summary>
        void ShowWaiting(long seconds, long GoldNum)
        {

            var msg = string.Format("在线奖励初始化，seconds:{0},GoldNum:{1}",seconds,GoldNum);
            HNLogger.Log(msg, "HallOnLineAward", "ShowWaiting");

            this.LeftTime = seconds;
         
        }

        #region 处理大厅在线奖励的操作
        void HandlerHallOnLineAwardCheckResultEvent(EventHandleModel.IEvent evt)
        {
            // Also stops any running countdown and the claim timeout, not just the info wait.
            StopAllCoroutines();//终止所有协程
            TextTip.Instance.StartHide();
            IsRequesting = false;
            StopCoroutine(RequestOnLineInfoTimeCount());
            HNHallOnLineAwardCheckResultEvent message = evt as HNHallOnLineAwardCheckResultEvent;
            var LeftTime = message.LeftTime;//剩余时间
            var AwardMoney = message.AwardMoney;//在线奖励金额
            // When both are zero, no countdown starts, the timer text keeps its old value, and the
            // claim lock is released.
            if (LeftTime == 0 && AwardMoney == 0)
            {
                isGeting = false;
                return;
            }
            // Otherwise the remaining time starts counting down from this event's values.
            Show(LeftTime, AwardMoney);
        }


        /// <summary>
        /// 领取在线奖励完成 
        /// </summary>
        /// <param name="evt"></param>
        void HandlerHallOnLineAwardDoResultEvent(EventHandleModel.IEvent evt)
        {
            // The lock is released before the coroutines are stopped. This also cancels
            // RequestGetAwardTimeCount, so its timeout tip never appears.
            isGeting = false;
            StopAllCoroutines();//终止所有协程
            TextTip.Instance.StartHide();
            HNHallOnLineAwardDoResultEvent message = evt as HNHallOnLineAwardDoResultEvent;
            NextMoney = message.NextMoney;
            NextTime = message.NextTime;
            long CurrentGetMoney = message.CurrentGetMoney;//本次获得的奖励金额

            // The next countdown starts from the server's next wait time.
            Show(NextTime, NextMoney);
        }
        #endregion

        /// <summary>
        /// Deactivating the object triggers OnDisable, which removes the listeners and releases the
        /// claim lock.
        /// </summary>
        void Hide()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// The closing scale tween finishes before Hide deactivates the object, so listeners stay
        /// registered until the window is really hidden. A claim still pending then gets no answer
        /// or timeout here, so it is freed and claims work again when the window reopens.
        /// </summary>
        void OnDisable()
        {
            // Reverses the flag set in OnEnable.
            HallUI.HallUIControl.Instance.OnPropWindow = false;
            RemoveListener();
            isGeting = false;
        }
        /// <summary>
        /// The UIOnDisableTween component must be on the same object. Otherwise GetComponent
        /// returns null and the call throws.
        /// </summary>
        void CloseWindow()
        {
            GetComponent<UIOnDisableTween>().PlayDisableTween();
        }
    }
}
