/*
 * Runs a prize-wheel pop-up. Init picks a winning segment and writes the prize labels. The start
 * button pulls a lever, and one second later Update's state machine spins the wheel until it
 * settles on that segment. Settling calls PlatFormSocket's Sign, and the sign-result event decides
 * the outcome. On success, coin piles fly toward the gold display; when the last coin finishes,
 * the reward is credited and the window destroys itself. An early close credits a successful
 * reward too, and OnDestroy clears OnPropWindow and unregisters the handler.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientPlat;
using System.Collections.Generic;
using ShareData;
using DG.Tweening;
using Tools;
using EventHandleModel;
using HallEvent;
using System;
using HNPlugin;
using HallUI;

namespace HallUI
{
    /// <summary>
    /// 大转盘控制
    /// </summary>
    public class HallRotateControl : MonoBehaviour
    {

        Button UI_Btn_Open;
        Button UI_Btn_Close;
        RectTransform UI_Pan;
        RectTransform hand;
        RectTransform rocker;
        RectTransform rockerBall;
        /// <summary>
        /// Ticks per wheel segment, in label order. They sum to 30 and each tick spans 12 degrees,
        /// so the eight segments cover the full 360 degrees.
        /// </summary>
        int[] PanRates = new int[] { 1, 6, 2, 4, 3, 4, 6, 4 };
        RectTransform BarPoint;
        /// <summary>
        /// Update state: 0 spinning, 5 rolling the wheel back onto the tick, 6 relaxing the
        /// pointer, 3 settled and about to call Sign, 4 idle (the initial value).
        /// </summary>
        int PanCurState = 4;

        /// <summary>
        /// PanIndex counts the 12-degree ticks passed since the spin began, starting at 1.
        /// PanStopIndex is the tick, 0 to 29, on which the wheel must come to rest.
        /// </summary>
        int PanIndex;
        float PanCurTime;
        int GetReward;
        int RewardIndex;
        int PanStopIndex;
        float PanSpeed;
        float PanLastAngle;
        float MinRotSpeed = 3;
        float ToBackAngle;
        bool IsPlayMusic = false;
        /// <summary>
        /// Drawn as 0 or 1 for each spin. A value of 1 ends with the pointer easing back (state 6);
        /// 0 ends with the wheel rolling backward (state 5).
        /// </summary>
        int IsBack = 0;

        /// <summary>
        /// How far into the final tick the wheel stops when IsBack is 1, drawn between 13 and 15.1
        /// degrees.
        /// </summary>
        float StopAngle = 0;
        int CoinCount;
        int CoinLast;
        Sprite CoinSprite;
        List<RectTransform> CoinList = new List<RectTransform>();

        List<int> RewardValues = new List<int>();
        List<Text> RewardList = new List<Text>();

        /// <summary>
        /// A pile holds perCoin sprites worth coinMoney each, so a full pile stands for 1000.
        /// </summary>
        int perCoin = 5;
        int coinMoney = 200;
        /// <summary>
        /// Set only by a successful sign result; UpdateMoney credits nothing until it is true.
        /// </summary>
        bool isSuccess = false;

        void Awake()
        {
            CoinSprite = ResourceCacheManager.Instance.GetSprite("Coin", "hall/others");
            FindChild();
        }

        private void FindChild()
        {
            UI_Btn_Open = transform.FindChild("BarPanel/ball/StartButton").GetComponent<Button>();
            UI_Btn_Close = transform.FindChild("CloseButton").GetComponent<Button>();
            UI_Pan = transform.FindChild("Rotate") as RectTransform;
            hand = transform.FindChild("HandPanel") as RectTransform;
            rocker = transform.FindChild("BarPanel") as RectTransform;
            rockerBall = rocker.FindChild("ball") as RectTransform;
            BarPoint = transform.FindChild("stop") as RectTransform;

            // Labels are looked up by the child names "0", "1" and so on. Their order must match
            // PanRates, because Init writes label i from PanRates[i].
            Transform odds = UI_Pan.FindChild("Odds");
            int len = odds.childCount;
            for (int i = 0; i < len; i++)
            {
                Text text = odds.FindChild(i.ToString()).GetComponent<Text>();
                RewardList.Add(text);
            }
        }


        private void Start()
        {
            UI_Btn_Open.enabled = true;
            UI_Btn_Close.onClick.AddListener(OnCJClose);
            UI_Btn_Open.onClick.AddListener(OnCJOpen);
            AddEventListen();
        }
        /// <summary>
        /// Fills the labels, scales the window up over one second, then starts the hint hand
        /// bobbing.
        /// </summary>
        public void InitData(int money)
        {
            Init(money);
            transform.DOScale(Vector3.one, 1f).OnComplete(PlayHandTween);

        }

        public void StartRotate()
        {
            // Called through Invoke one second after the lever pull. Resets the tick counter and
            // timer, draws the ending style and stop offset, and switches Update into spinning.
            PanIndex = 1;
            PanCurTime = 0;
            IsBack = UnityEngine.Random.Range(0, 2);
            StopAngle = UnityEngine.Random.Range(13f, 15.1f);
            PanCurState = 0;
            int total = 0;
            int rate = 0;
            // Cumulative ticks map a segment to its tick range. For RewardIndex 3, total = 1+6+2+4
            // = 13 and rate = 9, so ticks 9 to 12 belong to it and Random.Range picks one of them.
            if (RewardIndex > 0)
            {
                for (int i = 0; i <= RewardIndex; i++)
                {
                    total += PanRates[i];
                }
                rate = total - PanRates[RewardIndex];
                PanStopIndex = UnityEngine.Random.Range(rate, total);
                // In the IsBack case PanRotation runs one extra tick before slowing (41 instead of
                // 40), so the target is moved back by one.
                if (IsBack > 0)
                {
                    PanStopIndex -= 1;
                }
                // A one-tick segment can only stop on its single tick. Wider segments never stop
                // on their first tick, so the 9 to 12 example above ends on 10, 11 or 12.
                if (PanRates[RewardIndex] == 1)
                {
                    PanStopIndex = rate;
                }
                else
                {
                    if (PanStopIndex <= rate)
                    {
                        PanStopIndex = rate + 1;
                    }
                    if (PanStopIndex >= total)
                    {
                        PanStopIndex = total - 1;
                    }
                }

            }
            else
            {
                // When RewardIndex is 0 the wheel stops on tick 0.
                PanStopIndex = 0;
            }
        }

        void AddEventListen()
        {
            EventCenter.Instance.AddEventListener(HallEvent.HNHallEventID.Hall_SignResult_Event, HandlerSignEvent);
        }

        void RemoveEventListen()
        {
            if (EventCenter.Instance != null)
            {
                EventCenter.Instance.RemoveEventListener(HallEvent.HNHallEventID.Hall_SignResult_Event, HandlerSignEvent);
            }
        }

        /// <summary>
        /// Init raised OnPropWindow. Clearing it here covers both an early close and the
        /// self-destruction after the coins.
        /// </summary>
        void OnDestroy()
        {
            if (HallUIControl.Instance != null)
            {
                HallUIControl.Instance.OnPropWindow = false;
            }
            RemoveEventListen();
        }

        public void Init(int RewardMoney)
        {
            GetReward = RewardMoney;
            // Random.Range with ints excludes the upper bound, so the winning segment is 1 to 7
            // and never segment 0.
            RewardIndex = UnityEngine.Random.Range(1, 8);
            int rate = PanRates[RewardIndex];
            // The labels are derived so that the winning one equals the reward. With a reward of
            // 100 and RewardIndex 3 (rate 4), total is 400 and integer division gives the labels
            // 400, 66, 200, 100, 133, 100, 66, 100.
            int total = GetReward * rate;
            for (int i = 0; i < PanRates.Length; i++)
            {
                int value = total / PanRates[i];
                RewardList[i].text = value.ToString();
            }
            HallUIControl.Instance.OnPropWindow = true;
        }

        void PlayHandTween()
        {
            // Loops up and down indefinitely until StopHandTween kills it.
            hand.DOLocalMoveY(220, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        void StopHandTween()
        {
            // DOKill stops the endless yoyo tween on hand before the hand is hidden.
            hand.DOKill();
            hand.gameObject.SetActive(false);
        }

        void PlayRockerTween()
        {
            Sequence seq = DOTween.Sequence();
            // Over 0.35 s the lever tilts while its ball grows and counter-rotates. SequenceRewind
            // plays the reverse when this sequence completes.
            Tweener tween1 = rocker.DOLocalRotate(new Vector3(75, 0, 0), 0.35f, RotateMode.Fast);
            Tweener tween2 = rockerBall.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.35F);
            Tweener tween3 = rockerBall.DOLocalRotate(new Vector3(-75, 0, 0), 0.35f, RotateMode.Fast);
            seq.Append(tween1);
            seq.Join(tween2);
            seq.Join(tween3);
            seq.OnComplete(SequenceRewind);
            // The start sound plays as soon as the sequence is built, not when it ends.
            PlayStart();
        }

        void SequenceRewind()
        {
            Sequence seq = DOTween.Sequence();
            Tweener tween1 = rocker.DOLocalRotate(Vector3.zero, 0.35f, RotateMode.Fast);
            Tweener tween2 = rockerBall.DOScale(new Vector3(1f, 1f, 1f), 0.35F);
            Tweener tween3 = rockerBall.DOLocalRotate(Vector3.zero, 0.35f, RotateMode.Fast);
            seq.Append(tween1);
            seq.Join(tween2);
            seq.Join(tween3);
        }

        void PlayStart()
        {
            HNAudioResource.Instance.Play("Start");
        }

        public void OnCJClose()
        {
            // UpdateMoney zeroes GetReward after crediting, so this only pays a reward not yet
            // credited. UpdateMoney itself refuses unless the sign result succeeded.
            if (GetReward > 0)
            {
                UpdateMoney();
            }
            // Destroy takes effect at the end of the frame, so the sound and the asset unload
            // below still run.
            Destroy(gameObject);
            HNAudioResource.Instance.PlayUISelect();
            Resources.UnloadUnusedAssets();
        }

        private void OnCJOpen()
        {
            OpenReward();
        }
        private void OpenReward()
        {
            // Making the button non-interactable blocks a second spin from this button.
            UI_Btn_Open.interactable = false;
            StopHandTween();
            PlayRockerTween();
            // The spin starts one second after the pull, so the lever animation plays first.
            Invoke("StartRotate", 1f);
        }


        void Update()
        {
            // States 3, 5 and 6 are entered from PanRotation or PanBack. Any other state,
            // including idle 4, does nothing.
            switch (PanCurState)
            {
                case 0:
                    PanRotation();//转起Update
                    break;
                case 3:
                    PanRotationEnd();//到指定的角度
                    break;
                case 5:
                    PanBack();
                    break;
                case 6:
                    PanRotationTO();
                    break;
                default:
                    break;
            }
        }

        void PanRotation()
        {

            PanCurTime += Time.deltaTime;
            // Deceleration begins 40 ticks past the target (41 when IsBack is 1), so the wheel
            // runs more than a full 30-tick turn beyond it before slowing.
            int stopIndex = IsBack == 1 ? 41 : 40;
            if (PanIndex >= PanStopIndex + stopIndex)
            {
                if (PanSpeed != MinRotSpeed)
                {
                    // Once slowing, speed drops by 55 per second until it is clamped at
                    // MinRotSpeed. From 255 this takes about 4.6 s.
                    PanSpeed -= Time.deltaTime * 55f;
                    PanSpeed = PanSpeed >= MinRotSpeed ? PanSpeed : MinRotSpeed;
                }
            }
            else
            {
                // Speed grows by 100 degrees per second each second, reaching 110 at 1.1 s. After
                // that it is capped at 255, which it reaches at 2.55 s.
                if (PanCurTime > 1.1f)
                {
                    PanSpeed = PanCurTime * 100f;
                    PanSpeed = PanSpeed <= 255 ? PanSpeed : 255;
                }
                else
                {
                    PanSpeed = PanCurTime * 100f;
                }
            }
            // Stopping needs a slow wheel (speed 20 or less) on a tick equal to the target modulo
            // 30, which is the same position on the wheel.
            if (PanSpeed <= 20 && PanIndex % 30 == PanStopIndex % 30)
            {
                // With IsBack 1 the wheel halts once it is StopAngle degrees into the tick, and
                // the pointer's current angle is handed to state 6. Otherwise it halts 8 degrees
                // in, and state 5 rolls it back.
                if (PanLastAngle <= (-(PanIndex - 1) * 12f - StopAngle) && IsBack == 1)
                {
                    ToBackAngle = BarPoint.localEulerAngles.z;
                    PanCurState = 6;
                    return;
                }
                else if (PanLastAngle <= (-(PanIndex - 1) * 12f - 8f) && IsBack != 1)
                {
                    ToBackAngle = BarPoint.localEulerAngles.z;
                    PanCurState = 5;
                    return;
                }

            }
            // Rotation runs toward negative z and is accumulated in PanLastAngle rather than read
            // back from the transform.
            float angle = PanLastAngle - PanSpeed * Time.deltaTime;
            PanLastAngle = angle;
            UI_Pan.localEulerAngles = new Vector3(0, 0, angle);
            // A tick is counted each time the wheel passes 16 degrees beyond the start of the
            // current tick: -16 for tick 1, -28 for tick 2, and so on. Passing it also re-arms the
            // click sound.
            if (angle < -(PanIndex - 1) * 12f - 16f)
            {
                IsPlayMusic = false;
                PanIndex++;
            }
            // The pointer's swing range narrows with speed. At speed 0 it swings from 0 to 32
            // degrees; at 255 only between 28 and 36, so a fast wheel keeps the pointer deflected.
            float first = Linear(0, 28, PanSpeed / 255f);
            float second = Linear(32, 36, PanSpeed / 255f);
            if (PanSpeed < 100)
            {
                // Within each tick the pointer is pushed from first to second over one band of
                // wheel angles and released back over the next. Mathf.Lerp clamps t to 0..1, and
                // the two faster bands use the same windows.
                if (angle <= -(PanIndex - 1) * 12f - 3.8f && angle >= -(PanIndex - 1) * 12f - 12f)
                {
                    float val = Linear(first, second, (-(PanIndex - 1) * 12f - 4f - angle) / 8.2f);
                    BarPoint.localEulerAngles = new Vector3(0, 0, val);
                }
                else if (angle <= -(PanIndex - 1) * 12f - 12f && angle >= -(PanIndex - 1) * 12f - 14f)
                {
                    float val = Linear(second, first, (-(PanIndex - 1) * 12f - 11f - angle) / 2);
                    BarPoint.localEulerAngles = new Vector3(0, 0, val);
                }
            }
            else if (PanSpeed < 200)
            {
                if (angle <= -(PanIndex - 1) * 12f - 3.8f && angle >= -(PanIndex - 1) * 12f - 11f)
                {
                    float val = Linear(first, second, (-(PanIndex - 1) * 12f - 4f - angle) / 7.2f);
                    BarPoint.localEulerAngles = new Vector3(0, 0, val);
                }
                else if (angle <= -(PanIndex - 1) * 12f - 11 && angle >= -(PanIndex - 1) * 12f - 16f)
                {
                    float val = Linear(second, first, (-(PanIndex - 1) * 12f - 4f - angle) / 5);
                    BarPoint.localEulerAngles = new Vector3(0, 0, val);
                }
            }
            else
            {
                if (angle <= -(PanIndex - 1) * 12f - 3.8f && angle >= -(PanIndex - 1) * 12f - 11f)
                {
                    float val = Linear(first, second, (-(PanIndex - 1) * 12f - 4f - angle) / 7.2f);
                    BarPoint.localEulerAngles = new Vector3(0, 0, val);
                }
                else if (angle <= -(PanIndex - 1) * 12f - 11 && angle >= -(PanIndex - 1) * 12f - 16f)
                {
                    float val = Linear(second, first, (-(PanIndex - 1) * 12f - 4f - angle) / 5);
                    BarPoint.localEulerAngles = new Vector3(0, 0, val);
                }
            }
            // Plays the click once per tick, when the wheel passes 12 degrees into it.
            if (angle < -(PanIndex - 1) * 12f - 12f && !IsPlayMusic)
            {
                IsPlayMusic = true;
                HNAudioResource.Instance.Play("Reel1");
            }
        }

        void PanRotationTO()
        {
            // The pointer returns toward 0 at 20 degrees per second, and state 3 then finishes the
            // spin.
            PanSpeed = 20;
            ToBackAngle -= PanSpeed * Time.deltaTime;
            if (ToBackAngle < 0)
            {
                PanCurState = 3;
                ToBackAngle = 0;
            }
            BarPoint.localEulerAngles = new Vector3(0, 0, ToBackAngle);
        }

        void PanBack()
        {
            // Rolls the wheel back at MinRotSpeed (3 degrees per second) while the pointer eases
            // from its recorded angle toward -4.
            PanSpeed = MinRotSpeed;
            float angle = PanLastAngle + PanSpeed * Time.deltaTime;
            // The roll ends once the wheel is within 3.8 degrees of the tick start. The wheel then
            // snaps to 3.7 degrees in and the pointer to 0. For PanIndex 43 the roll starts at
            // -512 or below and ends at -507.7.
            if (PanLastAngle > (-(PanIndex - 1) * 12f - 3.8f))
            {
                PanCurState = 3;
                angle = -(PanIndex - 1) * 12f - 3.7f;
                UI_Pan.localEulerAngles = new Vector3(0, 0, angle);
                BarPoint.localEulerAngles = Vector3.zero;
            }
            else
            {
                // up counts the degrees rolled back past the 8-degree halt point, clamped at 0, so
                // the pointer blend completes after 5.2 degrees.
                float up = angle + (PanIndex - 1) * 12 + 8f;
                up = up >= 0 ? up : 0;
                float val = Linear(ToBackAngle, -4, up / 5.2f);
                BarPoint.localEulerAngles = new Vector3(0, 0, val);
                PanLastAngle = angle;
                UI_Pan.localEulerAngles = new Vector3(0, 0, angle);
            }
        }

        void PanRotationEnd()
        {
            // Switching to idle first makes Sign run only once. HandlerSignEvent, registered in
            // Start for the sign-result event, handles the outcome.
            PanCurState = 4;
            PlatFormSocket.Instance.Sign();
        }

        float Linear(float start, float end, float value)
        {
            return Mathf.Lerp(start, end, value);
        }
        /// <summary>
        /// Circular ease-in from start to end for value in 0..1; outside that range Sqrt returns
        /// NaN. At 0.5 it covers about 13.4 percent of the distance.
        /// </summary>
        float EaseInCirc(float start, float end, float value)
        {
            end -= start;
            return -end * (Mathf.Sqrt(1 - value * value) - 1) + start;
        }
        /// <summary>
        /// Circular ease-out: shifting value by -1 mirrors the ease-in, so at 0.5 it covers about
        /// 86.6 percent of the distance.
        /// </summary>
        float EaseOutCirc(float start, float end, float value)
        {
            value--;
            end -= start;
            return end * Mathf.Sqrt(1 - value * value) + start;
        }
        /// <summary>
        /// Splits the reward into piles of 1000, rounding up, with at least one pile. For example,
        /// 2300 gives 3 piles, the last worth 300.
        /// </summary>
        private void HandleCoin()
        {
            int coinCon = perCoin * coinMoney;
            CoinLast = GetReward % coinCon;
            CoinCount = GetReward / coinCon;
            if (CoinLast != 0)
            {
                CoinCount++;
            }
            if (CoinCount < 1)
            {
                CoinCount = 1;
            }
            HNLogger.Log("金币堆数：" + CoinCount);
            HNLogger.Log("最后一堆金币个数:" + CoinLast);
            ShowCion();
        }

        int countTweenNum = 0;
        bool TweenOver = false;

        /// <summary>
        /// Spawns one pile per call and re-invokes itself every second until CoinCount reaches 0.
        /// The last pile holds CoinLast / 200 coins rounded up, so 300 gives 2; other piles hold 5.
        /// </summary>
        void ShowCion()
        {
            int coinNum = perCoin;
            if (CoinCount == 0)
                return;
            if (CoinCount == 1)
            {
                if (CoinLast == 0)
                {
                    coinNum = perCoin;
                }
                else
                {
                    coinNum = CoinLast / coinMoney;
                    int remainder = CoinLast % coinMoney;
                    if (remainder != 0)
                    {
                        coinNum++;
                    }
                }
            }
            float height = UnityEngine.Random.Range(50f, 100f);
            Transform coinTarget = PersonInfoWindow.Instance.GoldNumText.rectTransform;
            for (int i = 0; i < coinNum; i++)
            {
                GameObject tweenCoin = new GameObject();
                tweenCoin.transform.parent = transform;
                float width;
                // The first eight coins alternate around x = -50 in 60-unit steps: i = 0 at -50, 1
                // at -110, 2 at 10, 3 at -170, 4 at 70. Later coins get a random x.
                if (i > 7)
                {
                    width = UnityEngine.Random.Range(-280, 180);
                }
                else
                {
                    if (i % 2 != 0)
                    {
                        width = -50 - ((i + 1) / 2) * 60;
                    }
                    else
                    {
                        width = -50 + ((i + 1) / 2) * 60;
                    }
                }
                tweenCoin.transform.localPosition = new Vector3(width, -220, 0);
                // SetParent keeps the world position while moving the coin under the gold text, so
                // the final move to (0, 10, 0) lands on that label. Because of this, destroying
                // the window does not remove the coins, hence the cleanup loop in OnComplete.
                tweenCoin.transform.SetParent(coinTarget);
                tweenCoin.transform.localEulerAngles = Vector3.zero;
                tweenCoin.transform.localScale = Vector3.one;
                tweenCoin.name = "Ani_Coin" + i;
                tweenCoin.AddComponent<UIDepth>().order = 100;
                Image coin = tweenCoin.AddComponent<Image>();
                coin.sprite = CoinSprite;
                coin.SetNativeSize();
                RectTransform rect = coin.rectTransform;
                CoinList.Add(rect);
                Vector3 orginalPos = rect.localPosition;
                Vector3 posOffset = new Vector3(0, height, 0);
                Vector3 targPos = orginalPos - posOffset;
                // Timeline: a 0.5 s wait, a bounce down by height (0.5 to 1.5 s), a 0.25 s wait, a
                // bounce to twice height (1.75 to 2.75 s), a 0.5 s wait, then the fly to the label
                // and the shrink together (3.25 to 4.25 s), and a final 1 s wait.
                Sequence mySeq = DOTween.Sequence();
                Tweener tween1 = rect.DOLocalMove(targPos, 1f);
                tween1.SetEase(Ease.OutBounce);
                targPos = orginalPos - posOffset * 2;
                Tweener tween2 = rect.DOLocalMove(targPos, 1f);
                tween2.SetEase(Ease.OutBounce);
                Tweener tween3 = rect.DOLocalMove(new Vector3(0, 10, 0), 1f);
                Tweener tween4 = rect.DOScale(Vector3.zero, 1f);
                mySeq.AppendInterval(0.5F);
                mySeq.Append(tween1);
                mySeq.AppendInterval(0.25f);
                mySeq.Append(tween2);
                mySeq.AppendInterval(0.5f);
                mySeq.Append(tween3);
                mySeq.Insert(tween1.Duration() + tween2.Duration() + 1.25f, tween4);
                mySeq.AppendInterval(1f);
                mySeq.OnComplete(DestoryCoin);
                // Counts the coins whose sequence has not yet reached DestoryCoin.
                countTweenNum++;
            }
            CoinCount--;
            HNAudioResource.Instance.Play("coin");
            Invoke("ShowCion", 1f);
        }

        void DestoryCoin()
        {
            // When the outstanding count drops to 0 the coins are taken as finished, and TweenOver
            // lets OnComplete run at most once.
            countTweenNum--;
            if (countTweenNum <= 0)
            {
                if (TweenOver)
                {
                    return;
                }
                TweenOver = false;
                OnComplete();
                TweenOver = true;
            }
        }

        void UpdateMoney()
        {
            if (!isSuccess)
                return;
            // GetReward is zeroed after crediting, so later calls, such as the one from OnCJClose,
            // add nothing.
            PersonalData.Instance.UserInfo.Money += GetReward;
            GetReward = 0;
            if (PersonInfoWindow.Instance != null)
            {
                PersonInfoWindow.Instance.UpdateMoneyShow();
            }
        }

        void OnComplete()
        {
            // Unity's overloaded == reports a destroyed object as null, so a window already
            // destroyed, for example by an early close, does nothing here.
            if (this == null)
            {
                return;
            }
            HNLogger.Log("Step0");
            HNLogger.Log("UserInfo" + PersonalData.Instance.UserInfo);
            UpdateMoney();
            HNLogger.Log("Step2");
            // The coins live under the gold text rather than this window, so they are destroyed
            // one by one. Entries already destroyed compare as null and are skipped.
            for (int i = 0; i < CoinList.Count; i++)
            {
                RectTransform rect = CoinList[i];
                if (rect != null)
                {
                    Destroy(CoinList[i].gameObject);

                }
            }
            HNLogger.Log("Step3");
            HNAudioManager.Instance.StopMusic("coin");
            Destroy(this.gameObject);
        }

        void HandlerSignEvent(EventHandleModel.IEvent evt)
        {
            HallEvent.HNHallSignResultEvent tempEvt = evt as HallEvent.HNHallSignResultEvent;
            // An iRs of 1 counts as success: only then is isSuccess set and the coin animation
            // scheduled one second later. Any other value just shows a failure tip and credits
            // nothing.
            if (tempEvt.iRs == 1)
            {
                isSuccess = true;
                string context = string.Format("恭喜您中了{0}游戏币",GetReward);
                TextTip.Instance.ShowTip(context,10);
                HNAudioResource.Instance.Play("win");
                Invoke("HandleCoin", 1f);
            }
            else
            {
                TextTip.Instance.ShowTip("抽奖失败", 5);
            }
        }
    }
}
