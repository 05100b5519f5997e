/*
 * Runs a reward window that either shows share progress or a gold amount with a claim button, and
 * sends the claim through MissionLogic. Awake loads the coin sprite, finds the child objects and
 * subscribes to two claim-completion events; OnEnable hides every section and resets the claim
 * flags, and callers then pick a view with ShareDetialShow or AwardCountShow. A claim sets
 * isGeting until a completion event reports failure, and the completion handlers show a success or
 * failure tip. ShowCion plays a falling-coin animation whose last finished sequence opens the bank
 * and clears CoinParent.
 */
using System;
using System.Timers;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Tools;
using ClientPlat;
using HallEvent;

namespace HallUI
{
    public class HallAwardWindow : MonoBehaviour
    {
        public Text TitleText;

        private Transform AwardPanel;
        private AwardDetail AwardDetail;
        private Transform GetPanel;
        private Transform CoinParent;
        private Button GetButton;
        private Button CloseButton;
        private Text GoldNumText;

        private long LeftTime;
        private long NextTime;
        private long NextMoney;

		private Transform TipText;
		private Transform content;

        /// <summary>
        /// Loaded once in Awake and shared by every coin image that ShowCion creates.
        /// </summary>
        private Sprite CoinSprite;

        public MissionType missionType;

        public OtherType othertype;

        /// <summary>
        /// Blocks repeat claims: DoGetAward returns early while it is true, and only a failed
        /// completion or OnEnable clears it.
        /// </summary>
        private bool IsRequesting;
        private bool isGeting;

        /// <summary>
        /// Counts coin sequences still running; DestoryCoin finishes the animation when it drops to
        /// zero.
        /// </summary>
        private int countTweenNum;//目前金币tween对象个数
        void Awake()
        {
            //初始化图片
            CoinSprite = HNSingleton<ResourceCacheManager>.Instance.GetSprite("Coin", "hall/others");
            FindChild();
            AddListener();
        }

        /// <summary>
        /// 查找孩子结点
        /// </summary>
        private void FindChild()
        {
            CoinParent = transform.FindChild("WindowPanel/CoinParent");
            AwardPanel = transform.FindChild("WindowPanel/Content/AwardPanel");
            // When no AwardDetail is held, a new component is added to the child object instead of
            // looking up an existing one.
            if (AwardDetail == null)
            {
                AwardDetail = transform.FindChild("WindowPanel/Content/AwardDetail").gameObject.AddComponent<AwardDetail>();
            }
            else
            {
                AwardDetail = transform.FindChild("WindowPanel/Content/AwardDetail").GetComponent<AwardDetail>();
            }
            GetPanel = transform.FindChild("WindowPanel/Content/GetPanel");
            GetButton = transform.FindChild("WindowPanel/Content/GetButton").GetComponent<Button>();
            CloseButton = transform.FindChild("WindowPanel/CloseButton").GetComponent<Button>();
            TipText = transform.FindChild("WindowPanel/TipText");
            TitleText = transform.FindChild("WindowPanel/Title/title").GetComponent<Text>();
            content = transform.FindChild("WindowPanel/Content");

            // The gold label is found under AwardPanel, so AwardPanel must be assigned before this
            // line.
            GoldNumText = AwardPanel.FindChild("GoldNum").GetComponent<Text>();

            GetButton.onClick.AddListener(DoGetAward);
            CloseButton.onClick.AddListener(CloseWindow);
        }
        void OnEnable()
        {
            // Every section starts hidden, so nothing is visible until ShareDetialShow or
            // AwardCountShow is called.
            countTweenNum = 0;
            GetPanel.gameObject.SetActive(false);
            TipText.gameObject.SetActive(false);
            AwardPanel.gameObject.SetActive(false);
            AwardDetail.gameObject.SetActive(false);
            GetButton.gameObject.SetActive(false);
            IsRequesting = true;
            isGeting = false;
            // OnPropWindow stays true while the window is active and is set back to false in
            // OnDisable.
            HallUIControl.Instance.OnPropWindow = true;
        }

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

        private void InitMoney(long GoldNum)
        {

            // Shows the gold amount and the claim button while keeping GetPanel hidden.
            AwardPanel.gameObject.SetActive(true);
            GetPanel.gameObject.SetActive(false);
            GetButton.gameObject.SetActive(true);
            GoldNumText.text = GoldNum.ToString();
        }

        /// <summary>
        /// Shows only the share-progress detail and hides the gold amount and claim button, so no
        /// claim can be made from this view.
        /// </summary>
        public void ShareDetialShow(ShareType shareType, int sharenum, int shareNeed)
        {
            AwardPanel.gameObject.SetActive(false);
            GetPanel.gameObject.SetActive(false);
            GetButton.gameObject.SetActive(false);
     
            AwardDetail.gameObject.SetActive(true);
            AwardDetail.Init(shareType, sharenum, shareNeed);

        }
        public void AwardCountShow(long awardMoney)
        {

            AwardPanel.gameObject.SetActive(true);
            GetPanel.gameObject.SetActive(false);
            GetButton.gameObject.SetActive(true);
            // The visibility calls above match what InitMoney does, so the text update is the only
            // new effect here.
            InitMoney(awardMoney);


        }





        /// <summary>
        /// 领取按钮响应函数
        /// </summary>
        private void DoGetAward()
        {
            if(isGeting)
            {
                return;
            }
            // Any othertype other than BIND_PHONE is claimed as FIRST_REGISTER.
            if (othertype == OtherType.BIND_PHONE)
            {
                HNSingleton<MissionLogic>.Instance.GetAward(missionType, OtherType.BIND_PHONE);
            }
            else
            {
                HNSingleton<MissionLogic>.Instance.GetAward(missionType, OtherType.FIRST_REGISTER);
            }
            // The flag is set after the request, so a second click is ignored until the claim fails or the window reopens.
            isGeting = true;
        }
        /// <summary>
        /// 添加事件完成监听
        /// </summary>
        private void AddListener()
        {
            HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(
                (Enum)HNHallEventID.SharedAwardComplete_Event_Hall_Award, SharedAwardDoneHandler, false);
            HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(
                (Enum)HNHallEventID.OtherAwardComplete_Event_Hall_Award, OtherAwardDoneHandler, false);
        }
        /// <summary>
        /// 对象不为空并且对应的事件也存在则去除相应的监听事件
        /// </summary>
        private void RemoveListener()
        {
            if (HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.SharedAwardComplete_Event_Hall_Award, SharedAwardDoneHandler);
                HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.OtherAwardComplete_Event_Hall_Award, OtherAwardDoneHandler);
            }
        }
        /// <summary>
        /// 其他奖励领取完成
        /// </summary>
        /// <param name="evt"></param>
        void OtherAwardDoneHandler(EventHandleModel.IEvent evt)
        {
            HallEvent.OtherAwardCompletedEvent done = evt as HallEvent.OtherAwardCompletedEvent;
            // A bSucc of 1 keeps isGeting set, so the claim button stays inert until the window is
            // re-enabled.
            if (done.bSucc == 1)
            {
                TextTip.Instance.ShowTip("领取奖励完成", 3f);
            }
            else
            {
                isGeting = false;
                TextTip.Instance.ShowTip("领取奖励失败", 3f);
            }
            
        }
        /// <summary>
        /// 分享奖励领取完成
        /// </summary>
        /// <param name="evt"></param>
        void SharedAwardDoneHandler(EventHandleModel.IEvent evt)
        {
            HallEvent.ShareAwardCompletedEvent done = evt as HallEvent.ShareAwardCompletedEvent;
            if (done.bSucc == 1)
            {
                TextTip.Instance.ShowTip("领取奖励完成", 3f);
            }
            else {
                isGeting = false;
                TextTip.Instance.ShowTip("领取奖励失败", 3f);
             }
           
        }
        private void ShowCion()
        {
            // Ten coins are made; the first eight get fixed spread positions and the last two get
            // random ones.
            int num = 10;//数量
            float g = UnityEngine.Random.Range(50f, 100f);//重力的值
            Transform target = PersonInfoWindow.Instance.GoldNumText.rectTransform;
            for (int i = 0; i < num; i++)
            {
                GameObject go = new GameObject();
                go.transform.SetParent(CoinParent);
                float targetX;
                if (i <= 7)
                {
                    // Integer division pairs the indices around -50: i=0 gives -50, i=1 gives
                    // -110, i=2 gives 10, i=3 gives -170, i=4 gives 70, through i=7 at -290.
                    targetX = ((i % 2) == 0) ? (-50 + (i + 1) / 2 * 60) : (-50 - (i + 1) / 2 * 60);
                }
                else
                {
                    // The integer Range excludes its maximum, so x falls between -280 and 179.
                    targetX = (UnityEngine.Random.Range(-280, 180));
                }
                go.transform.localPosition = new Vector3(targetX, -220f, 0);
                // The coin is placed relative to CoinParent first, then moved under the gold
                // label, which keeps its world position; its rotation and scale are then reset
                // locally.
                go.transform.SetParent(target);
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.name = "Ani_Coin" + i;
                go.AddComponent<UIDepth>().order = 100;
                Image a = go.AddComponent<Image>();
                a.sprite = CoinSprite;
                a.SetNativeSize();

                RectTransform rect = a.rectTransform;
                Vector3 _startpos = rect.localPosition;
                Vector3 _posoffset = new Vector3(0, g, 0);

                // The first drop falls by g and the second by 2g from the start point, with g
                // chosen once for all coins between 50 and 100.
                Vector3 targetPos1 = _startpos - _posoffset;
                var seque = DOTween.Sequence();

                Tweener tw1 = rect.DOLocalMove(targetPos1, 1f);
                tw1.SetEase(Ease.OutBounce);

                Vector3 targetPos2 = _startpos - _posoffset * 2;
                Tweener tw2 = rect.DOLocalMove(targetPos2, 1f);
                tw2.SetEase(Ease.OutBounce);

                Tweener tw3 = rect.DOLocalMove(new Vector3(0, 10f, 0), 1f);

                Tweener tw4 = rect.DOScale(Vector3.zero, 1f);

                seque.AppendInterval(0.5f);
                seque.Append(tw1);

                seque.AppendInterval(0.25f);
                seque.Append(tw2);
                seque.AppendInterval(0.5f);
                seque.Append(tw3);
                // Timeline: wait 0.5s, drop for 1s, wait 0.25s, drop again for 1s, wait 0.5s, then
                // move to (0,10) from 3.25s to 4.25s; the shrink is inserted at 1+1+1.25 = 3.25s,
                // so it runs alongside that move; a final 1s wait ends the sequence at 5.25s.
                seque.Insert(tw1.Duration(true) + tw2.Duration(true) + 1.25f, tw4);
                seque.AppendInterval(1f);

                seque.OnComplete(DestoryCoin);
                countTweenNum++;
            }
            HNSingleton<HNAudioResource>.Instance.Play("coin");
        }
        //销毁金币
        void DestoryCoin()
        {
            // Each finished sequence decrements the count; when it reaches zero, the bank opens,
            // every child still under CoinParent is destroyed, the coin sound is stopped and the
            // count is pinned back to zero.
            countTweenNum--;
            if (countTweenNum <= 0)
            {
                HallUIControl.Instance.OpenBank();
                foreach (Transform tr in CoinParent)
                {
                    Destroy(tr.gameObject);
                }
                HNBehaviourSingleton<HNAudioManager>.Instance.StopMusic("coin");
                countTweenNum = 0;
            }
        }


        private void CloseWindow()
        {
			// The window is not deactivated directly; a UIOnDisableTween is fetched or added, and
			// its disable tween is played.
			UIOnDisableTween uiOnDisableTween = this.GetComponent<UIOnDisableTween>();
			if (uiOnDisableTween == null) {
				uiOnDisableTween = this.gameObject.AddComponent<UIOnDisableTween> ();
			}
			uiOnDisableTween.PlayDisableTween ();

        }
    }
}
