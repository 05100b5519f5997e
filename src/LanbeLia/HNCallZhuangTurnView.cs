/*
 * Runs the call-zhuang round on the table UI for three seats. Execute receives the event names
 * added in RegisterEvents. It shows the panel after all cards are dealt, starts a seat's countdown
 * when that seat's turn event arrives, shows each seat's result with a sprite and a voice clip,
 * and hides everything when robbing finishes or the game begins. Awake must have resolved every
 * seat container, countdown, marker, Button and Image before any event is handled, because the
 * handlers use those fields directly. Desk station numbers are mapped to view slots through
 * HNGame.GetViewSeat, with 0 as left, 1 as right and 2 as the local player. The local player's
 * choice, from a button or a timeout, goes out through HNGameLogicTable.ToRobNT.
 */
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace LanbeLia
{
    public class HNCallZhuangTurnView : HNView
    {
        public override string Name
        {
            get { return "V_CallZhuangTurnView"; }
        }

        /// <summary>
        /// 谁叫了抢庄 位置 桌号
        /// </summary>
        public byte ByRobDeskNo { get; set; }
        /// <summary>
        /// 自己的叫抢庄
        /// </summary>
        private Transform tfUserSelfCallZhuang;
        /// <summary>
        /// 左侧玩家叫抢庄
        /// </summary>
        private Transform tfUserLeftCallZhuang;
        /// <summary>
        /// 右侧玩家叫抢庄
        /// </summary>
        private Transform tfUserRightCallZhuang;

        /// <summary>
        /// 自己倒计时
        /// </summary>
        private HNCountDownExView hnSelfCountDown;
        /// <summary>
        /// 自己抢庄 图片
        /// </summary>
        private Transform tfIsSelfCallZhuanged;
        /// <summary>
        /// 抢庄 图片
        /// </summary>
        private Image imgIsSelfCallZhuang;
        /// <summary>
        /// 不抢庄按钮
        /// </summary>
        private Button btnNoCallBtn;
        /// <summary>
        /// 抢庄按钮
        /// </summary>
        private Button btnCallBtn;
        /// <summary>
        /// 叫庄背景图片
        /// </summary>
        private Image imgCallBtn;
        /// <summary>
        /// 不叫庄背景图片
        /// </summary>
        private Image imgNotCallBtn;

        /// <summary>
        /// 左侧倒计时
        /// </summary>
        private HNCountDownExView hnLeftCountDown;
        /// <summary>
        /// 左侧抢庄 图片
        /// </summary>
        private Transform tfIsLeftCallZhuanged;
        /// <summary>
        /// 抢庄 图片
        /// </summary>
        private Image imgIsLeftCallZhuang;

        /// <summary>
        /// 右侧倒计时
        /// </summary>
        private HNCountDownExView hnRightCountDown;
        /// <summary>
        /// 右侧抢庄 图片
        /// </summary>
        private Transform tfIsRightCallZhuanged;
        /// <summary>
        /// 抢庄 图片
        /// </summary>
        private Image imgIsRightCallZhuang;

        /// <summary>
        /// Each name added here must match a case string in Execute exactly, or the event reaches
        /// the default branch and is ignored.
        /// </summary>
        public override void RegisterEvents()
        {
            AttationEvents.Add("R_SendAllCardFinish_CallZhuangView");
            AttationEvents.Add("R_RobNt_CallZhuangTurnView");
            AttationEvents.Add("R_RobNtResult_CallZhuangTurnView");
            AttationEvents.Add("R_RobNtFinish_CallZhuangTurnView");
            AttationEvents.Add("E_CountDownTimeOverEx");
            AttationEvents.Add("R_GameBegin_CallZhuangTurnView");
        }

        /// <summary>
        /// The two rob events cast data to RobNTStruct and the countdown event casts it to int, so
        /// any other payload for those names throws InvalidCastException.
        /// </summary>
        public override void Execute(string eventName, object data)
        {
            switch (eventName)
            {
                case "R_SendAllCardFinish_CallZhuangView":
                    CallZhuangTurnViewShowOrHide(true);
                    break;
                case "R_RobNt_CallZhuangTurnView":
                    RobNTStruct rob = (RobNTStruct)data;
                    ShowCallZhuang(rob.byDeskStation, rob.byRobCount, rob.iValue);
                    break;
                case "R_RobNtResult_CallZhuangTurnView":
                    RobNTStruct robNT = (RobNTStruct)data;
                    ShowCallZhuangResult(robNT.byDeskStation, robNT.byRobCount, robNT.iValue);
                    break;
                case "E_CountDownTimeOverEx":
                    // A countdown expiry carries a seat number; only the local player's own logic
                    // seat triggers an automatic choice, sent as value 0 just like the no-call
                    // button, and expiry for any other seat is ignored here.
                    int Seat = (int)data;
                    if (Seat == HNGameLogicTable.Instance.myInfo.LogicSeat)//自己倒计时完毕
                    {
                        OnCallZhuangClicked();
                    }
                    break;
                // Both the rob-finished event and the game-begin event hide the three seat
                // containers.
                case "R_RobNtFinish_CallZhuangTurnView":
                    CallZhuangTurnViewShowOrHide(false);
                    break;
                case "R_GameBegin_CallZhuangTurnView":
                    CallZhuangTurnViewShowOrHide(false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Every later lookup is relative to one of the three seat containers, so those are found
        /// first; a missing child or component is reported with Debug.LogError and Awake carries
        /// on.
        /// </summary>
        private void Awake()
        {
            #region 获取UI界面的子物体自己的抢庄 叫庄 不叫庄

            Transform tempTF = null;
            tfUserSelfCallZhuang = transform.Find("UserSelfCallZhuang");
            if (tfUserSelfCallZhuang == null)
            {
                Debug.LogError("No Such Object");
            }
            tfUserLeftCallZhuang = transform.Find("UserLeftCallZhuang");
            if (tfUserLeftCallZhuang == null)
            {
                Debug.LogError("No Such Object");
            }
            tfUserRightCallZhuang = transform.Find("UserRightCallZhuang");
            if (tfUserRightCallZhuang == null)
            {
                Debug.LogError("No Such Object");
            }
            tempTF = tfUserSelfCallZhuang.Find("CountDown");
            if (tempTF == null)
            {
                Debug.LogError("No Such Object");
            }
            hnSelfCountDown = tempTF.GetComponent<HNCountDownExView>();
            if (hnSelfCountDown == null)
            {
                Debug.LogError("No Such Component");
            }
            tfIsSelfCallZhuanged = tfUserSelfCallZhuang.Find("IsCallZhuang");
            if (tfIsSelfCallZhuanged == null)
            {
                Debug.LogError("No Such Object");
            }
            // This is the Image whose sprite ShowCallZhuangResult replaces to show this seat's
            // result.
            imgIsSelfCallZhuang = tfIsSelfCallZhuanged.Find("IsCallZhuangImg").GetComponent<Image>();
            tempTF = tfUserSelfCallZhuang.Find("NoCallBtn/NoCallBtn");
            if (tempTF == null)
            {
                Debug.LogError("No Such Object");
            }
            btnNoCallBtn = tempTF.GetComponent<Button>();
            if (btnNoCallBtn == null)
            {
                Debug.LogError("No Such Component");
            }
            // The no-call button sends value 0 through the default parameter, the same value a
            // self timeout sends.
            btnNoCallBtn.onClick.AddListener(() =>
            {
                OnCallZhuangClicked();
            });
            tempTF = tfUserSelfCallZhuang.Find("CallBtn/CallBtn");
            if (tempTF == null)
            {
                Debug.LogError("No Such Object");
            }
            btnCallBtn = tempTF.GetComponent<Button>();
            if (btnCallBtn == null)
            {
                Debug.LogError("No Such Component");
            }
            // The call button sends value 1.
            btnCallBtn.onClick.AddListener(() =>
            {
                OnCallZhuangClicked(1);
            });
            // Background Image inside the CallBtn group; ShowCallZhuang swaps its sprite depending
            // on iValue.
            tempTF = tfUserSelfCallZhuang.Find("CallBtn/Image");
            if (tempTF == null)
            {
                Debug.LogError("No Such Object");
            }
            imgCallBtn = tempTF.GetComponent<Image>();
            if (imgCallBtn == null)
            {
                Debug.LogError("No Such Component");
            }

            #endregion

            #region 获取UI界面的子物体 左侧玩家的抢庄 叫庄 不叫庄

            tempTF = tfUserLeftCallZhuang.Find("CountDown");
            if (tempTF == null)
            {
                Debug.LogError("No Such Object");
            }
            hnLeftCountDown = tempTF.GetComponent<HNCountDownExView>();
            if (hnLeftCountDown == null)
            {
                Debug.LogError("No Such Component");
            }
            tfIsLeftCallZhuanged = tfUserLeftCallZhuang.Find("IsCallZhuang");
            if (tfIsLeftCallZhuanged == null)
            {
                Debug.LogError("No Such Object");
            }
            imgIsLeftCallZhuang = tfIsLeftCallZhuanged.Find("IsCallZhuangImg").GetComponent<Image>();

            #endregion

            #region 获取UI界面的子物体 右侧玩家的抢庄 叫庄 不叫庄

            tempTF = tfUserRightCallZhuang.Find("CountDown");
            if (tempTF == null)
            {
                Debug.LogError("No Such Object");
            }
            hnRightCountDown = tempTF.GetComponent<HNCountDownExView>();
            if (hnRightCountDown == null)
            {
                Debug.LogError("No Such Component");
            }
            tfIsRightCallZhuanged = tfUserRightCallZhuang.Find("IsCallZhuang");
            if (tfIsRightCallZhuanged == null)
            {
                Debug.LogError("No Such Object");
            }
            imgIsRightCallZhuang = tfIsRightCallZhuanged.Find("IsCallZhuangImg").GetComponent<Image>();

            #endregion
          
            // Background Image of the no-call group, paired with imgCallBtn; ShowCallZhuang
            // replaces the two sprites together.
            imgNotCallBtn = tfUserSelfCallZhuang.FindChild("NoCallBtn/Image").GetComponent<Image>();
        }
        /// <summary>
        /// 叫庄抢庄按钮
        /// </summary>
		/// <param name="CallZhuangIndxe">0 表示自己点击了不叫/不抢 1 表示自己点击了叫庄/抢庄</param>
        private void OnCallZhuangClicked(int CallZhuangIndxe = 0)
        {

            // Builds the request from the local player's logic seat narrowed to byte and the
            // chosen value, then hands it to HNGameLogicTable.ToRobNT; the panel is not changed
            // here, and the buttons stay visible until an R_RobNt result event for this seat hides
            // them.
            RobNTStruct pSend = new RobNTStruct();
            pSend.byDeskStation = (byte)HNGameLogicTable.Instance.myInfo.LogicSeat;
            pSend.iValue        = CallZhuangIndxe;
            HNGameLogicTable.Instance.ToRobNT(pSend);
        }

        /// <summary>
        /// 显示外围显示用户的抢庄
        /// </summary>
        private void ShowCallZhuang(byte byDeskNo, byte byRobCount, int iValue)
        {
            // For a known slot, hides that seat's earlier result marker and restarts its countdown
            // from HNGame.m_byRobNTTime, passing the desk number along; a slot other than 0, 1 or
            // 2 is ignored.
            int viewSeat = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(byDeskNo);
            switch (viewSeat)
            {
                case 0://左侧玩家
                    {
                        tfIsLeftCallZhuanged.gameObject.SetActive(false);
                        hnLeftCountDown.gameObject.SetActive(true);
                        hnLeftCountDown.StartCountDown(HNSingletonMono<HNGame>.GetInstance.m_byRobNTTime, byDeskNo);
                    }
                    break;
                case 1://右侧玩家
                    {
                        tfIsRightCallZhuanged.gameObject.SetActive(false);
                        hnRightCountDown.gameObject.SetActive(true);
                        hnRightCountDown.StartCountDown(HNSingletonMono<HNGame>.GetInstance.m_byRobNTTime, byDeskNo);
                    }
                    break;
                case 2://自己
                    {
                        tfIsSelfCallZhuanged.gameObject.SetActive(false);
                        hnSelfCountDown.gameObject.SetActive(true);
                        hnSelfCountDown.StartCountDown(HNSingletonMono<HNGame>.GetInstance.m_byRobNTTime, byDeskNo);
                        // Only the local slot shows the choice buttons; showing and hiding act on
                        // the parent groups, so each button and its background Image change
                        // together.
                        btnCallBtn.transform.parent.gameObject.SetActive(true);
                        btnNoCallBtn.transform.parent.gameObject.SetActive(true);
                        Sprite spCall = null;
                        Sprite spNoCall = null;
                        // iValue picks the sprite pair from ResourceCacheManager: 0 loads jdz and
                        // bj, and any other value loads qdz and bqgai.
                        if (iValue == 0)//叫地主
                        {
                            spCall = HNSingleton<ResourceCacheManager>.Instance.GetSprite("jdz");
                            spNoCall = HNSingleton<ResourceCacheManager>.Instance.GetSprite("bj");
                        }
                        else
                        {
                            spCall= HNSingleton<ResourceCacheManager>.Instance.GetSprite("qdz");
                            spNoCall = HNSingleton<ResourceCacheManager>.Instance.GetSprite("bqgai");
                        }
                        // Both images are updated only when the call sprite was found; otherwise
                        // both keep their previous sprites.
                        if (spCall!=null)
                        {
                            imgCallBtn.sprite = spCall;
                            imgNotCallBtn.sprite = spNoCall;
                        }
                        break;
                    }
                default:
                    break;
            }
        }
        /// <summary>
        /// 显示外围显示用户的叫庄
        /// </summary>
        private void ShowCallZhuangResult(byte byDeskNo, byte byRobCount, int iValue)
        {
            // Clamps the result to an index into HNStaticView.qiangSprites, so that array needs at
            // least four entries: 0, 1 and 2 index directly, and any value above 2 uses index 3,
            // so iValue 3 and iValue 7 both show qiangSprites[3].
            int value = -1;
            if (iValue > 2)
            {
                value = 3;
            }
            else
            {
                value = iValue;
            }
            // For this desk's slot, shows the result marker, then hides and stops the countdown;
            // for the local slot it also hides both choice groups, so no second choice can be sent
            // from those buttons.
            int viewSeat = HNSingletonMono<HNGame>.GetInstance.GetViewSeat(byDeskNo);
            switch (viewSeat)
            {
                case 0://左侧玩家
                    {
                        tfIsLeftCallZhuanged.gameObject.SetActive(true);
                        imgIsLeftCallZhuang.sprite = HNStaticView.GetInstance.qiangSprites[value];
                        hnLeftCountDown.gameObject.SetActive(false);
                        hnLeftCountDown.StopCountDown();
                    }
                    break;
                case 1://右侧玩家
                    {
                        tfIsRightCallZhuanged.gameObject.SetActive(true);
                        imgIsRightCallZhuang.sprite = HNStaticView.GetInstance.qiangSprites[value];
                        hnRightCountDown.gameObject.SetActive(false);
                        hnRightCountDown.StopCountDown();
                    }
                    break;
                case 2://自己
                    {
                        tfIsSelfCallZhuanged.gameObject.SetActive(true);
                        imgIsSelfCallZhuang.sprite = HNStaticView.GetInstance.qiangSprites[value];
                        hnSelfCountDown.gameObject.SetActive(false);
                        hnSelfCountDown.StopCountDown();
                        btnCallBtn.transform.parent.gameObject.SetActive(false);
                        btnNoCallBtn.transform.parent.gameObject.SetActive(false);
                    }
                    break;
                default:
                    break;
            }
            // Only a value of exactly 3 stores byRobCount into sRobNtMutiple at the desk index, so
            // byDeskNo must lie within that array; each branch builds the clip name from the
            // seat's GetAudioStr prefix plus a suffix chosen by iValue.
            if (iValue == 3)//用户抢庄了
            {
                HNSingletonMono<HNGame>.GetInstance.m_MutipleGather.sRobNtMutiple[byDeskNo]  = byRobCount;
                
                //播放音频
                AudioClip as1 = HNSingleton<HNResoucesLoader>.GetInstance.LoadAudio(HNSingletonMono<HNGame>.GetInstance.GetAudioStr(byDeskNo) + "RobNt" + Random.Range(0, 3));
                // The int overload of Random.Range excludes its upper bound, so the rob clip is
                // RobNt0, RobNt1 or RobNt2.
                HNAudioManager.Instance.Play(as1);
            }
            else if(iValue == 2)
            {
                //播放音频
                AudioClip as1 = HNSingleton<HNResoucesLoader>.GetInstance.LoadAudio(HNSingletonMono<HNGame>.GetInstance.GetAudioStr(byDeskNo) + "NotRobNt");
                HNAudioManager.Instance.Play(as1);
            }
            else if (iValue == 1)
            {
                //播放音频
                AudioClip as1 = HNSingleton<HNResoucesLoader>.GetInstance.LoadAudio(HNSingletonMono<HNGame>.GetInstance.GetAudioStr(byDeskNo) + "jiaodizhu");
                HNAudioManager.Instance.Play(as1);
            }
            else//不叫庄  叫音频
            {
                //播放音频
                AudioClip as1 = HNSingleton<HNResoucesLoader>.GetInstance.LoadAudio(HNSingletonMono<HNGame>.GetInstance.GetAudioStr(byDeskNo) + "bujiao");
                // This final branch plays the bujiao clip for every value not matched above,
                // including 0.
                HNAudioManager.Instance.Play(as1);
            }
        }

        /// <summary>
        /// 抢庄界面的 显示 or 隐藏
        /// </summary>
        /// <param name="isShow"></param>
        private void CallZhuangTurnViewShowOrHide(bool isShow = false)
        {
            // Returns without changing anything when the left container reference is null, for
            // example when it has not yet been assigned.
            if (tfUserLeftCallZhuang == null) 
            {
                return;
            }
            tfUserLeftCallZhuang.gameObject.SetActive(isShow);
            tfUserRightCallZhuang.gameObject.SetActive(isShow);
            tfUserSelfCallZhuang.gameObject.SetActive(isShow);
            // Showing also resets every countdown, marker and button through HideShowUI, so each
            // round starts empty until R_RobNt events begin individual turns; hiding only
            // deactivates the three containers and leaves their children as they were.
            if (isShow)
            {
                HideShowUI();
            }
        }
        /// <summary>
        /// 隐藏所有的标识、倒计时和按钮
        /// </summary>
        private void HideShowUI()
        {
            // Deactivates children only and leaves the three containers active, so showing the
            // panel ends with visible but empty seat areas.
            hnSelfCountDown.gameObject.SetActive(false);
            hnLeftCountDown.gameObject.SetActive(false);
            hnRightCountDown.gameObject.SetActive(false);
            tfIsLeftCallZhuanged.gameObject.SetActive(false);
            tfIsRightCallZhuanged.gameObject.SetActive(false);
            tfIsSelfCallZhuanged.gameObject.SetActive(false);
            btnCallBtn.transform.parent.gameObject.SetActive(false);
            btnNoCallBtn.transform.parent.gameObject.SetActive(false);
        }
    }
}
