/*
 * Shows the dissolve-room vote: a heading naming the requester, one status row per other seated
 * player, and agree/refuse buttons that send the local player's vote through HNGameLogicTable.
 * Awake attaches an HNWaitAgreeItem to each child of AgreePanel and wires the buttons. Show fills
 * the rows and maps each voter's uid to its row in waitAgreeItems, and vote results arriving
 * through EventCenter are looked up by uid in that map. Hiding is done by scaling to zero rather
 * than deactivating. Hide clears the uid map, so Show must run before any vote result for that
 * round is handled.
 */
using UnityEngine;
using Tools;
using HallEvent;

using EventHandleModel;
using System.Collections.Generic;
using UnityEngine.UI;

namespace LanbeLia
{
    public class HNDissolvePanel : MonoBehaviour
    {
        Text RequestDissolveText;
        Transform ButtonPanel;
        Button AgreeButton;
        Button RefuseButton;
        /// <summary>
        /// Row components in the child order of AgreePanel; Show hands them out from index 0
        /// upward, so the number of rows limits how many voters can be listed.
        /// </summary>
        List<HNWaitAgreeItem> items = new List<HNWaitAgreeItem>();
        /// <summary>
        /// Maps each voter uid to its row for the current request; Show fills it, and both Show and
        /// Hide clear it.
        /// </summary>
        Dictionary<int, HNWaitAgreeItem> waitAgreeItems = new Dictionary<int, HNWaitAgreeItem>();

        // Use this for initialization
        void Awake()
        {
            RequestDissolveText = transform.FindChild("Dissolve").GetComponent<Text>();
            Transform panel = transform.FindChild("AgreePanel");
            foreach (Transform child in panel)
            {
                // Each child becomes one row, and the order of the children decides which row each
                // voter gets.
                items.Add(child.gameObject.AddComponent<HNWaitAgreeItem>());
            }
            ButtonPanel = transform.FindChild("ButtonPanel");
            AgreeButton = ButtonPanel.FindChild("AgreeButton").GetComponent<Button>();
            AgreeButton.onClick.AddListener(Agree);
            RefuseButton = ButtonPanel.FindChild("RefuseButton").GetComponent<Button>();
            RefuseButton.onClick.AddListener(Refuse);
        }

        // Use this for initialization
        void Start()
        {
            AddListen();
        }

        void Agree()
        {
            // Sends this client's vote, with true meaning agree; the panel itself changes only
            // when the result event for a uid comes back.
            HNGameLogicTable.Instance.RequestAgreeDissolve(true);
        }
        void Refuse()
        {
            HNGameLogicTable.Instance.RequestAgreeDissolve(false);
        }

        #region ShowContent
        void ShowRequestDissolveText(string nickname)
        {
            string coloredNickname = string.Format("{0} 申请解散房间,是否同意?", nickname);
            RequestDissolveText.text = coloredNickname;
        }
        #endregion
        void AddListen()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.RoomvVipDeskDismissAgreeRes_Event, HandlerAgreeDissolveEvent);
        }
        public void Show(int RequestUid)
        {
            string nickname = HNGameLogicTable.Instance.GetNickNameByUid(RequestUid);
            ShowRequestDissolveText(nickname);
            int index = 0;
            waitAgreeItems.Clear();
            // Seats 0 to 2 are checked, and the requester and any seat whose uid is -1 get no row.
            // Example: with the requester in seat 1 and all seats full, rows 0 and 1 go to the
            // players in seats 0 and 2.
            for (int i = 0; i < 3; i++)
            {
                int seat = i;
                int uid = HNGameLogicTable.Instance.GetUserID(seat);
                if (uid == RequestUid || uid == -1)
                {
                    continue;
                }
                // index counts only listed players, so rows fill from the first with no gaps.
                HNWaitAgreeItem item = items[index++];
                item.Init(uid);
                waitAgreeItems.Add(uid, item);
            }
            gameObject.SetActive(true);
            transform.localScale = Vector3.one;
            // The requester does not vote, so the requester's own client hides the buttons; other
            // clients show them until their own vote result comes back.
            if (RequestUid == HNGameLogicTable.Instance.myInfo.UserID)
            {
                ButtonPanel.gameObject.SetActive(false);
            }
            else
            {
                ButtonPanel.gameObject.SetActive(true);
            }
        }
        public void Hide()
        {
            // The GameObject stays active at zero scale; Show sets the scale back to one.
            transform.localScale = Vector3.zero;
            waitAgreeItems.Clear();
        }
        void HandlerAgreeDissolveEvent(IEvent evt)
        {
            HNRoomvVipDeskDismissAgreeResEvent resEvent = evt as HNRoomvVipDeskDismissAgreeResEvent;
            // The result is matched to its row by uid, using the map built by Show.
            HNWaitAgreeItem item = waitAgreeItems[resEvent.UserId];
            item.ShowAgree(resEvent.IsAgree);
            // Once this client's own vote is confirmed, the buttons are hidden so it cannot vote
            // again from this panel.
            if (resEvent.UserId == HNGameLogicTable.Instance.myInfo.UserID)
            {
                ButtonPanel.gameObject.SetActive(false);
            }
        }
    }
}
