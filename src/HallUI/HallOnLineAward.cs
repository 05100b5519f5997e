/*
 * Runs the online-reward window. Opening the window asks OnlineAwardLogic for reward info and
 * starts a 5-second timeout. The check-result event then either shows a failure tip or starts a
 * one-second countdown that ends by revealing the claim button. Claiming calls GetAward under its
 * own timeout. The claim-result event restarts the countdown with the next values and plays a coin
 * animation, and the last coin to finish opens the bank. The two timeout loops poll IsRequesting
 * and isGeting, and the event handlers clear those flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using HallprotoMsg;
using UnityEngine.UI;
using System.Collections;
using Tools;
using ClientPlat;
using EventHandleModel;
using DG.Tweening;

namespace HallUI
{
    /// <summary>
    /// 在线领取奖励界面
    /// </summary>
    public class HallOnLineAward : MonoBehaviour
    {

        Transform WaitingPanel;     //  等待领取面板       
        Transform GetPanel;         //  可领取面板
        Transform CoinParent;       //  金币父节点


        Button GetButton;           //  领取按钮
        Button CloseButton;         //  关闭按钮
     
        Text TimeCountText;         //  倒计时文本
        Text GoldNumText;           //  金币数量文本

        /// <summary>
        /// Written by ShowWaiting and decremented once per second by TimeCount.
        /// </summary>
        long LeftTime;              //  剩余时间，单位秒  
        /// <summary>
        /// Filled from each claim-result event; they seed the next countdown.
        /// </summary>
        long NextTime;              //  下次计时时间 单位秒  
        long NextMoney;             //  下次金币数量   

       

        Transform TipText;          //  请求失败提示文本
        Transform content;


        Sprite CoinSprite;

        /// <summary>
        /// Polled by RequestOnLineInfoTimeCount and set false by the check-result handler.
        /// </summary>
        bool IsRequesting = false;  //  是否请求中   

        /// <summary>
        /// Blocks repeat clicks in DoGetAward until the claim result arrives or the claim timeout
        /// fires.
        /// </summary>
        bool isGeting = false;       //  是否正在领取奖励

       

        /// <summary>
        /// 金币加动画数量
        /// </summary>
        private int countTweenNum = 0;
        /// <summary>
        /// Unity runs Awake before the first OnEnable, so the sprite, the child references and the
        /// event listeners exist before OnEnable sends its first request. The listeners stay
        /// registered while the window is disabled and are removed only in OnDestroy.
        /// </summary>
        private void Awake()
        {
            CoinSprite = ResourceCacheManager.Instance.GetSprite("Coin", "hall/others");
            FindChild();
            AddListener();
        }

        #region 组件初始化

        /// <summary>
        /// Every path is looked up from this object's transform, and a missing child throws at the
        /// first use of the result.
        /// </summary>
        private void FindChild()
        {
            CoinParent = transform.FindChild("WindowPanel/CoinParent");

            WaitingPanel = transform.FindChild("WindowPanel/Content/WaitingPanel");
            GetPanel = transform.FindChild("WindowPanel/Content/GetPanel");
            GetButton = transform.FindChild("WindowPanel/Content/GetButton").GetComponent<Button>();
            CloseButton = transform.FindChild("WindowPanel/CloseButton").GetComponent<Button>();
            TipText = transform.FindChild("WindowPanel/TipText");
            content = transform.FindChild("WindowPanel/Content");
            TimeCountText = WaitingPanel.FindChild("TimeCount").GetComponent<Text>();
            GoldNumText = WaitingPanel.FindChild("GoldNum").GetComponent<Text>();
            GetButton.onClick.AddListener(DoGetAward);
            CloseButton.onClick.AddListener(CloseWindow);
        }

        /// <summary>
        /// 打开页面时
        /// </summary>
        void OnEnable()
        {
            // Resetting the counter means coin completions left over from an earlier opening do
            // not count toward this one.
            countTweenNum = 0;
            GetPanel.gameObject.SetActive(false);
            TipText.gameObject.SetActive(false);
            WaitingPanel.gameObject.SetActive(false);
            GetPanel.gameObject.SetActive(false);
            GetButton.gameObject.SetActive(false);
            TextTip.Instance.ShowTip("正在查询在线奖励信息...", true, false,3, false);

            //  请求在线奖励信息
            OnlineAwardLogic.Instance.RequestOnlineInfo();
            IsRequesting = true;
            HallUIControl.Instance.OnPropWindow = true;
            StartCoroutine(RequestOnLineInfoTimeCount());
        }

        /// <summary>
        /// 请求超时计时
        /// </summary>
        /// <returns></returns>
        IEnumerator RequestOnLineInfoTimeCount()
        {
            // The loop adds Time.deltaTime once per frame. It ends quietly once IsRequesting turns
            // false; otherwise, after more than 5 seconds of accumulated frame time, it hides the
            // progress tip and shows TipText.
            float timeout = 5.0f;
            float temp = 0;

            while (IsRequesting)
            {
                temp += Time.deltaTime;
                yield return new WaitForEndOfFrame();

                if (temp > timeout)
                {
                    TextTip.Instance.StartHide();
                    TipText.gameObject.SetActive(true);

                    yield break;
                }
            }
        }
      

        /// <summary>
        /// StopAllCoroutines cancels a running countdown and both timeout loops, so every reopening
        /// starts again from OnEnable.
        /// </summary>
        void OnDisable()
        {
            HallUIControl.Instance.OnPropWindow = false;
            TipText.gameObject.SetActive(false);
            StopAllCoroutines();
        }

        void OnDestroy()
        {
            RemoveListener();
        }

        #endregion


        #region 界面显示处理


        /// <summary>
        /// 显示等待计时界面
        /// </summary>
        void ShowWaiting(long seconds,long GoldNum)
        {
            string log = string.Format("在线奖励初始化，seconds:{0},GoldNum:{1}", seconds, GoldNum);
            HNLogger.Log(log,"HallOnLineAward", "ShowWaiting");
            WaitingPanel.gameObject.SetActive(true);
            GetPanel.gameObject.SetActive(false);
            GetButton.gameObject.SetActive(false);
            // Only LeftTime is set here; TimeCountText is first written by TimeCount, one second
            // after it starts.
            LeftTime = seconds;
            GoldNumText.text = GoldNum.ToString();
        }

        /// <summary>
        /// 显示剩余时间
        /// </summary>
        /// <param name="seconds"></param>
        void ShowLeftTime(long seconds)
        {
            // Splits the total into hours, minutes and seconds. For example, 3725 gives 5 s, 62
            // min and 1 h, which prints as "01:02:05". Hours are not capped at 24.
            long temp = seconds %60;//   秒
            long temp2 = seconds / 60;//   分
            long temp3 = temp2 / 60;//   时
            string tempInfo = string.Format("{0:00}:{1:00}:{2:00}", temp3, temp2 % 60, temp);
            TimeCountText.text = tempInfo;
        }


        /// <summary>
        /// 倒计时处理
        /// </summary>
        /// <returns></returns>
        IEnumerator TimeCount()
        {
            // If LeftTime is already 0 or less, the loop is skipped and the claim panel and button
            // appear immediately.
            while (LeftTime > 0)
            {
                yield return new WaitForSeconds(1);
                LeftTime--;
                ShowLeftTime(LeftTime);
            }

            WaitingPanel.gameObject.SetActive(false);
            GetPanel.gameObject.SetActive(true);
            GetButton.gameObject.SetActive(true);
            GetButton.interactable = true;
        }

        #endregion

        #region 领取奖励处理

        /// <summary>
        /// 执行领取奖励请求
        /// </summary>
        void DoGetAward()
        {
            // A second click while a claim is pending does nothing.
            if (isGeting)
                return;
            TextTip.Instance.ShowTip("正在领取奖品，请稍候...", true, false,3, false);
            OnlineAwardLogic.Instance.GetAward();
            isGeting = true;
            StartCoroutine(RequestGetAwardTimeCount());
        }

        /// <summary>
        /// 领取奖励请求超时处理
        /// </summary>
        /// <returns></returns>
        IEnumerator RequestGetAwardTimeCount()
        {
            // Same frame-time loop as the info timeout. Here, reaching the timeout also clears
            // isGeting, so the player can click claim again.
            float timeout = 5.0f;
            float temp = 0;

            while (isGeting)
            {
                temp += Time.deltaTime;
                yield return new WaitForEndOfFrame();

                if (temp > timeout)
                {
                    TextTip.Instance.ShowTip("领取奖励超时，请稍后再试", false, true,3, false);
                    TipText.gameObject.SetActive(false);
                    isGeting = false;
                    yield break;
                }
            }
        }


        #endregion

        #region 请求回调处理

        /// <summary>
        /// 添加事件
        /// </summary>
        void AddListener()
        {
            EventCenter.Instance.AddEventListener((System.Enum)HallEvent.HNHallEventID.Hall_OnLineAwardCheckResult_Event, HandlerHallOnLineAwardCheckResultEvent, false);
            EventCenter.Instance.AddEventListener((System.Enum)HallEvent.HNHallEventID.Hall_OnLineAwardDoResult_Event, HandlerHallOnLineAwardDoResultEvent, false);
        }

        /// <summary>
        /// 移除事件
        /// </summary>
        void RemoveListener()
        {
            // Skips unsubscribing when the EventCenter instance is null.
            if (EventCenter.Instance != null)
            {
                EventCenter.Instance.RemoveEventListener((System.Enum)HallEvent.HNHallEventID.Hall_OnLineAwardCheckResult_Event, HandlerHallOnLineAwardCheckResultEvent);
                EventCenter.Instance.RemoveEventListener((System.Enum)HallEvent.HNHallEventID.Hall_OnLineAwardDoResult_Event, HandlerHallOnLineAwardDoResultEvent);
            }
        }

        /// <summary>
        /// 在线奖励结果请求
        /// </summary>
        void HandlerHallOnLineAwardCheckResultEvent(IEvent evt)
        {
            // Stopping every coroutine also stops any countdown that is still running. Show below
            // then starts a single new TimeCount, so two loops never decrement LeftTime together.
            StopAllCoroutines();
            TextTip.Instance.StartHide();
            IsRequesting = false;
            StopCoroutine(RequestOnLineInfoTimeCount());
            // If the event has another type, aa is null and the next line throws.
            var aa = evt as HallEvent.HNHallOnLineAwardCheckResultEvent;

            long leftTime = aa.LeftTime;
            long awardMoney = aa.AwardMoney;
            //  这两个值都为0，表示获取在线奖励信息失败
            if (leftTime == 0 && awardMoney == 0)
            {
                //  显示提示文本
                TipText.gameObject.SetActive(true);
                WaitingPanel.gameObject.SetActive(false);
                GetPanel.gameObject.SetActive(false);
                GetButton.gameObject.SetActive(false);
                isGeting = false;
                return;
            }

            // With leftTime 0 and a nonzero award, the countdown is skipped and the claim button
            // shows at once.
            Show(leftTime, awardMoney);
        }

        /// <summary>
        /// 在线奖励领取结果请求
        /// </summary>
        void HandlerHallOnLineAwardDoResultEvent(IEvent evt)
        {
            // isGeting is cleared first so a later claim can be made. StopAllCoroutines ends the
            // claim timeout and the finished countdown.
            isGeting = false;
            StopAllCoroutines();
            TextTip.Instance.StartHide();
            HallEvent.HNHallOnLineAwardDoResultEvent tem = evt as HallEvent.HNHallOnLineAwardDoResultEvent;

            NextMoney = tem.NextMoney;
            NextTime = tem.NextTime;
            long currentGetMoney = tem.CurrentGetMoney;

            // Both values being zero is handled like the failed info check: the tip is shown and
            // the panels are hidden.
            if (currentGetMoney == 0 && NextTime == 0)
            {
                //  显示提示文本
                TipText.gameObject.SetActive(true);

                //  关闭领取界面
                WaitingPanel.gameObject.SetActive(false);
                GetPanel.gameObject.SetActive(false);
                GetButton.gameObject.SetActive(false);
                IsRequesting = false;
                return;
            }

            // Starts the next countdown from NextTime; the coin animation only runs on a
            // successful claim.
            Show(NextTime, NextMoney);
            ShowCion();
        }

        #endregion

        #region 内部逻辑处理
        /// <summary>
        /// 显示领取界面
        /// </summary>
        /// <param name="seconds"></param>
        /// <param name="money"></param>
        void Show(long seconds, long money)
        {
            ShowWaiting(seconds, money);
            StartCoroutine(TimeCount());
        }

        /// <summary>
        /// 动画：奖励掉落
        /// </summary>
        private void ShowCion()
        {
            // Ten coins are spawned, and all of them share one random drop distance between 50 and
            // 100 units.
            int num = 10;
            float flytime = UnityEngine.Random.Range(50f, 100f);
            // The coins end up under the gold amount text in PersonInfoWindow, which is the target
            // of the animation.
            Transform destination = PersonInfoWindow.Instance.GoldNumText.rectTransform;
            for (int i = 0; i < num; i++)
            {
                GameObject gameObject = new GameObject();

                gameObject.transform.SetParent(CoinParent);
                float posX = 0;
                if (i <= 7)
                {
                    // The first eight coins alternate right and left of -50 at 60-unit steps: i =
                    // 0..7 gives -50, -110, 10, -170, 70, -230, 130, -290.
                    posX = (i % 2 != 0) ? (-50 - (i + 1) / 2 * 60) : (-50 + (i + 1) / 2 * 60);
                }
                else
                {
                    // The int overload's upper bound is exclusive, so the last two coins land
                    // between -280 and 179.
                    posX = UnityEngine.Random.Range(-280, 180);
                }
                gameObject.transform.localPosition = new Vector3(posX, -220, 0);

                // SetParent keeps world position by default. The coin therefore stays where it was
                // placed under CoinParent, and its local coordinates are now measured from the
                // gold text.
                gameObject.transform.SetParent(destination);
                gameObject.transform.localEulerAngles = Vector3.zero;
                gameObject.transform.localScale = Vector3.one;
                gameObject.name = "Ani_Coin" + i;

                gameObject.AddComponent<UIDepth>().order = 100;

                Image image = gameObject.AddComponent<Image>();
                image.sprite = CoinSprite;
                image.SetNativeSize();
                RectTransform rect = image.rectTransform;

                // 计算坐标
                Vector3 now = rect.localPosition;
                // The coin drops by flytime, then to twice flytime below its start (both with
                // bounce easing), and then moves to (0, 10, 0), just above the gold text's pivot.
                Vector3 upVec = new Vector3(0, flytime, 0);
                Vector3 up = now - upVec;

                Sequence sequence = DOTween.Sequence();


                Tweener tween1 = rect.DOLocalMove(up, 1).SetEase(Ease.OutBounce);

                up = now - upVec * 2;

                Tweener tween2 = rect.DOLocalMove(up, 1).SetEase(Ease.OutBounce);

                up = new Vector3(0, 10, 0);

                Tweener tween3 = rect.DOLocalMove(up, 1);

                Tweener tween4 = rect.DOScale(Vector3.zero, 1);

                // Timeline: wait 0.5 s, tween1 runs from 0.5 to 1.5 s, wait until 1.75 s, tween2
                // runs until 2.75 s, wait until 3.25 s, then tween3 runs until 4.25 s.
                sequence.AppendInterval(0.5f);
                sequence.Append(tween1);
                sequence.AppendInterval(0.25f);
                sequence.Append(tween2);
                sequence.AppendInterval(0.5f);
                sequence.Append(tween3);

                // 1 + 1 + 1.25 = 3.25 s, so the shrink to zero runs alongside tween3. The final 1
                // s interval delays OnComplete until 5.25 s.
                sequence.Insert(tween1.Duration() + tween2.Duration() + 1.25f, tween4);
                sequence.AppendInterval(1);
                sequence.OnComplete(DestoryCoin);

                // Each started sequence adds one, and DestoryCoin subtracts one when that sequence
                // completes.
                countTweenNum++;
            }

            HNSingleton<HNAudioResource>.Instance.Play("coin");


        }

        private void DestoryCoin()
        {
            // The tenth completion brings the count to zero, which triggers the cleanup once per
            // batch.
            countTweenNum--;

            if (countTweenNum <= 0)
            {
                // Opens the bank, destroys every current child of CoinParent and stops the coin
                // sound. The counter is then forced back to 0 in case completions overshoot.
                HallUIControl.Instance.OpenBank();
                foreach (Transform tf in CoinParent)
                {
                    Destroy(tf.gameObject);
                }
                HNAudioManager.Instance.StopMusic("coin");

                countTweenNum = 0;
            }

        }
        #endregion

        /// <summary>
        /// 关闭窗口
        /// </summary>
        void CloseWindow()
        {
            // Closing is delegated to the UIOnDisableTween component on this object. If that
            // component is absent, GetComponent returns null and this line throws.
            GetComponent<UIOnDisableTween>().PlayDisableTween();
        }
    }
}
