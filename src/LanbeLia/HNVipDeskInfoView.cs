/*
 * Runs the friend-desk (VIP) controls: the room number and round counter texts, a dissolve button,
 * an invite button and the dissolve vote panel it creates. Awake finds the children, adds and
 * hides an HNDissolvePanel on the dissolvePanel child, and subscribes to EventCenter events. The
 * handlers mostly refresh button visibility or text from state held in HNGameLogicTable. Desk info
 * from the server is copied into HNGameLogicTable before the texts are redrawn, and a dissolve
 * request from any player opens the vote panel for that requester.
 */
using UnityEngine;
using UnityEngine.UI;
using EventHandleModel;
using HallEvent;
using Tools;

namespace LanbeLia
{
    /// <summary>
    /// 朋友桌控制按钮.
    /// </summary>
    public class HNVipDeskInfoView : MonoBehaviour
    {
        /// <summary>
        /// The view's own RectTransform; it is reset in Awake and used as the root for all child
        /// lookups.
        /// </summary>
        RectTransform trans;
        #region Field

        Text DeskNoText;
        Text CurrentCountText;

        Button DissolveButton;
        Text DissolveButtonText;

        Button InviteButton;

        HNDissolvePanel DisssolveAgreePanel;
        #endregion

        #region Field
        int CurrentCount = 0; //当前局数
        #endregion
        // Use this for initialization
        void Awake()
        {
            trans = gameObject.GetComponent<RectTransform>();
            UGUITools.ResetRectTransform(trans);
            FindChild();
            AddListen();
        }
        void Start()
        {
            // The first layout is the between-rounds one; it uses the buttons that FindChild set
            // up in Awake.
            ShowGameEnd();

        }
        void FindChild()
        {
            DeskNoText = trans.FindChild("VipInfo/DeskNo").GetComponent<Text>();
            CurrentCountText = trans.FindChild("VipInfo/CurrentCount").GetComponent<Text>();
            DissolveButton = trans.FindChild("dissolveButton").GetComponent<Button>();
            DissolveButton.onClick.AddListener(RequestDissolveDesk);
            DissolveButtonText = DissolveButton.transform.GetChild(0).GetComponent<Text>();
            // The vote panel is added here as a component, not placed in the scene, and is hidden
            // at once by its zero-scale Hide.
            DisssolveAgreePanel = trans.FindChild("dissolvePanel").gameObject.AddComponent<HNDissolvePanel>();
            DisssolveAgreePanel.Hide();
            InviteButton = trans.FindChild("inviteButton").GetComponent<Button>();
            InviteButton.onClick.AddListener(InviteJoinGame);
        }
        void AddListen()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.RoomVipDeskInfo_Event, HandlerVipDeskInfoEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.RoomVipDeskDissolve_Event, HandlerDissolveDeskEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.RoomRequestDissolve_Event, HandlerRequestDissolveEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Game_UpdateVipRemainCount, HandlerReimainCountEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameBegin, HandlerGameStartEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.GameContinueEnd, HandlerGameEndEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Room_User_Up_Event, HandlerUserUpEvent);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Room_UserSit_Event, HandlerUserSitEvent);
        }
        #region Event Handler
        void RequestDissolveDesk()
        {
            HNGameLogicTable.Instance.RequestDissolve();
        }

        void InviteJoinGame()
        {
            HNGameLogicTable.Instance.InviteJoinGame();
        }
        void ShowGameStart()
        {
            // During a round every player sees the dissolve button labelled as a request (申请解散),
            // and the invite button is off.
            DissolveButton.gameObject.SetActive(true);
            DissolveButtonText.text = "申请解散";
            InviteButton.gameObject.SetActive(false);
        }
        void ShowGameEnd()
        {
            // Between rounds, only the player for whom IsMaskter is true keeps the dissolve
            // button, labelled 解散桌子.
            if (HNGameLogicTable.Instance.IsMaskter)
            {
                DissolveButton.gameObject.SetActive(true);
                DissolveButtonText.text = "解散桌子";
            }
            else
            {
                DissolveButton.gameObject.SetActive(false);
            }
            ShowInviteButton();
        }
        void ShowInviteButton()
        {
            // Invites are off in the editor, on Windows and once the VIP game has started;
            // otherwise the button shows only while the desk is not full and no game is playing.
            if (UtilsTool.isEditor || UtilsTool.isWindow || HNGameLogicTable.Instance.VipStart)
            {
                InviteButton.gameObject.SetActive(false);
            }
            else
            {
                if (HNGameLogicTable.Instance.IsFullPeople || HNGameLogicTable.Instance.GameIsPlaying())
                {
                    InviteButton.gameObject.SetActive(false);
                }
                else
                {
                    InviteButton.gameObject.SetActive(true);
                }
            }
        }
        void HandlerUserUpEvent(IEvent evt)
        {
            // Sitting down and standing up change whether the desk is full, so both re-check the
            // invite button.
            ShowInviteButton();
        }
        void HandlerUserSitEvent(IEvent evt)
        {
            ShowInviteButton();
        }

        /// <summary>
        /// 游戏开始.第2局开始
        /// </summary>
        void HandlerGameStartEvent(IEvent evt)
        {
            ShowGameStart();
        }

        void HandlerGameEndEvent(IEvent evt)
        {
            ShowGameEnd();
        }
        void HandlerDissolveDeskEvent(IEvent evt)
        {
            HNRoomVipDeskDissolveEvent resEvent = evt as HNRoomVipDeskDissolveEvent;
            // The vote panel closes on any dissolve result, whether it succeeded or failed.
            DisssolveAgreePanel.Hide();
            if (resEvent.IsSuccess)
            {
                HNLogger.Log("!!!RemainCount===" + HNGameLogicTable.Instance.RemainCount);
                // On success, the message box that leads back to the hall appears only when
                // RemainCount is at least 1; at 0 nothing is shown here.
                if (HNGameLogicTable.Instance.RemainCount >= 1)
                {
                    UIShowBox.Instance.ShowBoxMsg("成功解散桌子!", UIQuitGameControl.Instance.gameReturnHall);
                }
            }
            else
            {
                TextTip.Instance.ShowTip("解散桌子失败!");
            }
        }
        void HandlerRequestDissolveEvent(IEvent evt)
        {
            HNRoomRequestDissolveEvent resEvent = evt as HNRoomRequestDissolveEvent;
            // The panel lists every other seated player and hides the vote buttons if this client
            // is the requester.
            DisssolveAgreePanel.Show(resEvent.RequestUid);
        }
        /// <summary>
        /// 处理朋友桌信息.
        /// </summary>
        void HandlerVipDeskInfoEvent(IEvent evt)
        {
            HNRoomVipDeskInfoEvent resEvent = evt as HNRoomVipDeskInfoEvent;
            // The server's values are stored on HNGameLogicTable first, because ShowDeskPassword
            // and ShowCurrentCount read them from there.
            HNGameLogicTable.Instance.passWord = resEvent.passWord;
            HNGameLogicTable.Instance.PlayCount = resEvent.PlayCount;
            HNGameLogicTable.Instance.MaskterId = resEvent.MaskterId;
            ShowDeskPassword();
            ShowCurrentCount();
            // Here the dissolve button follows MaskterId compared with the local UserID, while
            // ShowGameEnd decides it with IsMaskter.
            if (HNGameLogicTable.Instance.MaskterId == HNGameLogicTable.Instance.myInfo.UserID)
            {
                DissolveButton.gameObject.SetActive(true);
            }
            else
            {
                DissolveButton.gameObject.SetActive(false);
            }
        }
        void HandlerReimainCountEvent(IEvent evt)
        {
            // Only the round text is refreshed, using the counts held in HNGameLogicTable.
            ShowCurrentCount();
        }
        void ShowDeskPassword()
        {
            //房间号
            string s1 = string.Format("     :{0}", HNGameLogicTable.Instance.passWord);
            DeskNoText.text = s1;
        }

        void ShowCurrentCount()
        {
            //当前局数.
            string s2 = string.Format("第{0}/{1}局", HNGameLogicTable.Instance.CurrentCount, HNGameLogicTable.Instance.PlayCount);
            // Example: CurrentCount 2 and PlayCount 8 give 第2/8局.
            CurrentCountText.text = s2;
        }
        #endregion
    }
}
