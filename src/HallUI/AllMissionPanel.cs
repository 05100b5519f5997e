/*
 * Shows four reward buttons (share, first registration, phone binding, online) and marks each as
 * claimable from award-result events. Awake first looks up the buttons and wires their clicks,
 * then subscribes to three result events on the EventCenter singleton; OnDestroy unsubscribes
 * them. Each result handler switches a button's "Hook" child and the button's enabled state from
 * the event's bEnable flag, and keeps the reported amount in a field. Clicking any of the four
 * buttons, or the panel itself, hides the panel.
 */
using HallEvent;
using System;
using Tools;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using EventHandleModel;
using UnityEngine.EventSystems;

namespace HallUI
{
    public class AllMissionPanel : MonoBehaviour, IPointerClickHandler
    {
        public Button SharedBtn;       
        public Button FirstRegBtn;      
        public Button BPhoneBtn;       
        public Button OnLineBtn;        
        public HallPrpWindowManager propWindow;

        private bool shareAward;
        /// <summary>
        /// The share type and counts are read and written only through the public properties below;
        /// no method in this class sets them.
        /// </summary>
        private ShareType shareType;
        private int allreadyShare;
        private int needShare;
        /// <summary>
        /// Each amount changes only when its result event reports bEnable == 1, so a later disabled
        /// result leaves the last amount in place.
        /// </summary>
        private long shareAwardCont;
        private long frAwardCont;
        private long bpAwardCont;
        public bool ShareAward
        {
            get{ return shareAward; }
            set{ shareAward = value; }
        }
        public ShareType ShareType
        {
            get{ return shareType; }
            set{ shareType = value; }
        }
        public int AllreadyShare
        {
            get{ return allreadyShare; }
            set{ allreadyShare = value; }
        }
        public int NeedShare
        {
            get{ return needShare; }
            set{ needShare = value; }
        }
        public long ShareAwardCont
        {
            get{ return shareAwardCont; }
            set{ shareAwardCont = value; }
        }
        public long FrAwardCont
        {
            get{ return frAwardCont; }
            set{ frAwardCont = value; }
        }
        public long BpAwardCont
        {
            get{ return bpAwardCont; }
            set{ bpAwardCont = value; }
        }
        /// <summary>
        /// FindChild runs before AddListener so the button fields are assigned before any result
        /// handler can dereference them.
        /// </summary>
        void Awake()
        {
            FindChild();
            AddListener();
        }

        /// <summary>
        /// Listeners are registered in Awake and removed here, when the panel is destroyed, so
        /// they stay in place while the panel is hidden.
        /// </summary>
        void OnDestroy ()
	    {
		    RemoveListener();
        }
        /// <summary>
        /// 查找孩子结点
        /// </summary>
        private void FindChild()
        {
            // The manager is read from the direct parent, so the panel must sit right under the
            // object holding HallPrpWindowManager.
            propWindow = transform.parent.GetComponent<HallPrpWindowManager>();
            SharedBtn = transform.FindChild("Content/SharedBtn").GetComponent<Button>();
            // The click listeners are added here rather than in AddListener, so calling FindChild
            // again would stack a second listener on each button.
            SharedBtn.onClick.AddListener(ShowSharedAward);
            FirstRegBtn = transform.FindChild("Content/FirstRegBtn").GetComponent<Button>();
            FirstRegBtn.onClick.AddListener(ShowFRAward);
            BPhoneBtn = transform.FindChild("Content/BPhoneBtn").GetComponent<Button>();
            BPhoneBtn.onClick.AddListener(ShowBPAward);
            OnLineBtn = transform.FindChild("Content/OnLineBtn").GetComponent<Button>();
            OnLineBtn.onClick.AddListener(ShowOLAward);
        }
        /// <summary>
        /// All four button handlers only deactivate the panel; none of them reads the stored award
        /// amounts.
        /// </summary>
        private void ShowOLAward()
        {
            transform.gameObject.SetActive(false);
        }
        private void ShowBPAward()
        {
            transform.gameObject.SetActive(false);
        }
        private void ShowFRAward()
        {
            transform.gameObject.SetActive(false);
        }
        private void ShowSharedAward()
        {
            transform.gameObject.SetActive(false);
        }
        /// <summary>
        /// 添加事件完成监听
        /// </summary>
        private void AddListener()
        {
            // Only the share, first-registration and phone-binding results are subscribed; the
            // online button gets no result handler, so its hook and enabled state are never
            // changed here.
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.SharedResult_Event_Hall_Award, SharedAwardHandler, false);        
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.FirstRegResult_Event_Hall_Award, FirstRegHandler, false);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.BPResult_Event_Hall_Award, BindPhoneHandler, false);
        }
        /// <summary>
        /// 对象不为空并且对应的事件也存在则去除相应的监听事件
        /// </summary>
        private void RemoveListener()
        {
            // When the EventCenter instance is null, no removal is attempted at all.
            if( HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.SharedResult_Event_Hall_Award, SharedAwardHandler);             
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.FirstRegResult_Event_Hall_Award, FirstRegHandler);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.BPResult_Event_Hall_Award, BindPhoneHandler);
            }
        }
        /// <summary>
        /// 分享奖励监听回调
        /// </summary>
        /// <param name="evt"></param>
        void SharedAwardHandler(IEvent evt)
        {
            // With bEnable 1 and i64Money 500, the Hook is shown, the button is enabled and
            // ShareAwardCont becomes 500; any other bEnable value hides the Hook and disables the
            // button.
            HNHallSharedAwardResultEven sharedEven = evt as HNHallSharedAwardResultEven;
            // Only the share result keeps a separate boolean flag; the other two handlers record
            // their state only on their buttons.
            ShareAward = (sharedEven.SharedAward.bEnable == 1);
            if (sharedEven.SharedAward.bEnable == 1)
            {
                SharedBtn.transform.FindChild("Hook").gameObject.SetActive(true);
                // Setting enabled on the Button component controls whether it reacts to clicks,
                // while the button stays visible either way.
                SharedBtn.enabled = true;
                shareAwardCont = sharedEven.SharedAward.i64Money;
            }
            else
            {
                SharedBtn.transform.FindChild("Hook").gameObject.SetActive(false);
                SharedBtn.enabled = false;
            }
        }
        /// <summary>
        /// 首次注册奖励监听回调
        /// </summary>
        /// <param name="evt"></param>
        void FirstRegHandler(IEvent evt)
        {
            // Follows the same enable-or-disable pattern as the share handler, storing the amount
            // in frAwardCont.
            HNHallFirstRegAwardResultEven sharedEven = evt as HNHallFirstRegAwardResultEven;
            if (sharedEven.bEnable == 1)
            {
                FirstRegBtn.transform.FindChild("Hook").gameObject.SetActive(true);
                FirstRegBtn.enabled = true;
                frAwardCont = sharedEven.i64Money;
            }
            else
            {
                FirstRegBtn.transform.FindChild("Hook").gameObject.SetActive(false);
                FirstRegBtn.enabled = false;
            }
        }
        /// <summary>
        /// 绑定手机奖励监听回调
        /// </summary>
        /// <param name="evt"></param>
        void BindPhoneHandler(IEvent evt)
        {
            // Follows the same pattern for the phone-binding reward, storing the amount in
            // bpAwardCont.
            HNHallBPAwardResultEven sharedEven = evt as HNHallBPAwardResultEven;
            if (sharedEven.bEnable == 1)
            {
                BPhoneBtn.transform.FindChild("Hook").gameObject.SetActive(true);
                BPhoneBtn.enabled = true;
                bpAwardCont = sharedEven.i64Money;
            }
            else
            {
                BPhoneBtn.transform.FindChild("Hook").gameObject.SetActive(false);
                BPhoneBtn.enabled = false;
            }
        }
        /// <summary>
        /// A click that reaches the panel itself rather than a child button hides the panel.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {

            gameObject.SetActive(false);

        }
    }
}
