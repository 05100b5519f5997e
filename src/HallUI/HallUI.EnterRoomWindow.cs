/*
 * Drives a hall window with three panels: a chooser, a create-room form and a join-room keypad.
 * Awake looks up the panel children, wires the button handlers and subscribes to the create-room
 * and join-room result events. ShowEnterRoomWindow is the entry point: it records the selected
 * game, then either shows the chooser or enters a normal room straight away. The create form
 * cycles a game count through a configured list and shows its jewel cost, while the keypad fills
 * six digit slots into a room number. Requests go out through PlatFormSocket, and the result
 * handlers use the stored psd to enter the VIP desk.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Tools;
using ShareData;
using ClientPlat;

namespace HallUI
{
    public class EnterRoomWindow : MonoBehaviour
    {

        /// <summary>
        /// Holds the six digit slots of the join keypad, filled in order by ClickNum and read back
        /// by GetRoomNo.
        /// </summary>
        Text[] RoomNoText = new Text[6];
        UIGameItem SelectGame;

        Button minusbtn;
        Button plusbtn;

        bool haveVipDesk = true;

        InputField gameCountInput;
        Text jewelOwn;
        Text JewelCostTipText;
        int GameCount;
        int JewelCost;

        Transform EnterRoom;
        Transform JoinRoom;
        Transform CreateRoom;

        INameInfo Game = null;

        /// <summary>
        /// Points to the next keypad slot to fill: 0 means no digit is entered yet, and 6 means all
        /// six are filled.
        /// </summary>
        int index;
        /// <summary>
        /// Keeps the room password between a request and its result event. JoinRoomSure or the
        /// create-room result sets it, and HandlerJoinRoomEvent reads it.
        /// </summary>
        string psd;
        /// <summary>
        /// Gives the position in VipRoomGameCountConfig of the current game count; it wraps in both
        /// directions.
        /// </summary>
        int minIndex;


        private void Awake()
        {
            // Each Find method caches its panel Transform in a field that the Show and Hide
            // methods use later.
            FindEnterRoomChild();
            FindCreateRoomChild();
            FindJoinRoomChild();
            AddListen();
        }
        void FindEnterRoomChild()
        {
            EnterRoom = transform.FindChild("EnterRoom");
            Button btnClose = transform.FindChild("EnterRoom/CloseButton").gameObject.GetComponent<Button>();
            btnClose.onClick.AddListener(Hide);
            Button NormalRoom = transform.FindChild("EnterRoom/Buttons/NormalRoomButton").gameObject.GetComponent<Button>();
            NormalRoom.onClick.AddListener(EnterNormalRoom);
            // The locals named CreateRoom and JoinRoom shadow the Transform fields; those fields
            // are assigned in their own Find methods.
            Button CreateRoom = transform.FindChild("EnterRoom/Buttons/CreateRoomButton").gameObject.GetComponent<Button>();
            CreateRoom.onClick.AddListener(ShowCreateRoomWindow);
            Button JoinRoom = transform.FindChild("EnterRoom/Buttons/JoinRoomButton").gameObject.GetComponent<Button>();
            JoinRoom.onClick.AddListener(ShowJoinRoomWindow);
            
        }

        void FindCreateRoomChild()
        {
            CreateRoom = transform.FindChild("CreateRoom");
            Button bntClose = transform.FindChild("CreateRoom/CloseButton").gameObject.GetComponent<Button>();
            bntClose.onClick.AddListener(Hide);
            Button RequestCreate = transform.FindChild("CreateRoom/CreateButton").gameObject.GetComponent<Button>();
            RequestCreate.onClick.AddListener(RequestCreateRoom);
            Button bntCancle = transform.FindChild("CreateRoom/CancleButton").gameObject.GetComponent<Button>();
            bntCancle.onClick.AddListener(Hide);
            Transform content = transform.FindChild("CreateRoom/Content");


            // CreateRoom here is the field set just above, so these lookups are relative to the
            // CreateRoom panel.
            minusbtn = CreateRoom.FindChild("InputPanel/Line3/MinusBtn").GetComponent<Button>();
            minusbtn.onClick.AddListener(downGameCount);
            plusbtn = CreateRoom.FindChild("InputPanel/Line3/PlusBtn").GetComponent<Button>();
            plusbtn.onClick.AddListener(AddGameCount);
            gameCountInput = CreateRoom.FindChild("InputPanel/Line3/Games").GetComponent<InputField>();
            // Users cannot edit the field, so only the plus and minus buttons change it, and its
            // change event recomputes the cost.
            gameCountInput.interactable = false;
            gameCountInput.onValueChanged.AddListener(ShowConsumeNum);
            jewelOwn = CreateRoom.FindChild("InputPanel/Line2/Amount").GetComponent<Text>();
            JewelCostTipText = CreateRoom.FindChild("InputPanel/Line4/Amount").GetComponent<Text>();

            // With a non-empty config, the form starts on entry minIndex (still 0 here) and that
            // entry's cost; otherwise the fields keep their scene values.
            if(HNSingleton<GameInfoModule>.Instance.VipRoomGameCountConfig!=null &&HNSingleton<GameInfoModule>.Instance.VipRoomGameCountConfig.Count>0)
            {
                GameCount = HNSingleton<GameInfoModule>.Instance.VipRoomGameCountConfig[minIndex];
                gameCountInput.text = HNSingleton<GameInfoModule>.Instance.VipRoomGameCountConfig[minIndex].ToString();
                JewelCostTipText.text = HNSingleton<GameInfoModule>.Instance.GetGameCountCost(HNSingleton<GameInfoModule>.Instance.VipRoomGameCountConfig[minIndex])
                    .ToString();
            }     
        }

        /// <summary>
        /// Steps forward through the configured counts and wraps at the end: with three entries,
        /// index 2 becomes 3 and wraps to 0. Both step methods index the config, so it must hold at
        /// least one entry.
        /// </summary>
        void AddGameCount()
        {
            minIndex++;
            if (minIndex > HNSingleton<GameInfoModule>.Instance.VipRoomGameCountConfig.Count-1)
            {
                minIndex = 0;
            }
            GameCount = HNSingleton<GameInfoModule>.Instance.VipRoomGameCountConfig[minIndex];
            gameCountInput.text = HNSingleton<GameInfoModule>.Instance.VipRoomGameCountConfig[minIndex].ToString();
            ShowConsumeNum();
     
        }

        /// <summary>
        /// Steps back and wraps from 0 to the last entry (Count - 1), then refreshes the count and
        /// the cost.
        /// </summary>
        void downGameCount()
        {
            minIndex--;
            if (minIndex < 0)
                minIndex = HNSingleton<GameInfoModule>.Instance.VipRoomGameCountConfig.Count-1;
            GameCount = HNSingleton<GameInfoModule>.Instance.VipRoomGameCountConfig[minIndex];
            gameCountInput.text = HNSingleton<GameInfoModule>.Instance.VipRoomGameCountConfig[minIndex].ToString();
            ShowConsumeNum();
        }

        void FindJoinRoomChild()
        {
            JoinRoom = transform.FindChild("JoinRoom");
            Button bntClose = transform.FindChild("JoinRoom/CloseButton").gameObject.GetComponent<Button>();
            bntClose.onClick.AddListener(Hide);
            Transform RoomNo = transform.FindChild("JoinRoom/inputRoomNo/RoomNo");
            // The slots are child objects named 0 to 5, and each one has a num Text.
            for (int i = 0; i < 6; i++)
            {
                Transform itemNo = RoomNo.FindChild(i.ToString());
                Text txtNo = itemNo.FindChild("num").GetComponent<Text>();
                RoomNoText[i] = txtNo;
            }
            Transform btns = transform.FindChild("JoinRoom/Buttons");
            // The keypad keys are named 0 to 9, and ClickNum parses the clicked object's name as
            // its digit.
            for (int i = 0; i < 10; i++)
            {
                Transform item = btns.FindChild(i.ToString());
                EventTriggerListener listener = EventTriggerListener.Get(item.gameObject);
                listener.onClick = ClickNum;
            }
            Button JoinRoomButton = btns.FindChild("Join").gameObject.GetComponent<Button>();
            JoinRoomButton.onClick.AddListener(JoinRoomSure);
            Button deleteButton = btns.FindChild("Delete").gameObject.GetComponent<Button>();
            deleteButton.onClick.AddListener(Delete);

        }

        void AddListen()
        {
            HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener((System.Enum)HallEvent.HNHallEventID.HallCreateRoom_Event, HandlerCreateRoomResEvent, false);
            HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener((System.Enum)HallEvent.HNHallEventID.HallJoinRoom_Event, HandlerJoinRoomEvent, false);
        }

        /// <summary>
        /// Raises the HallUIControl OnPropWindow flag while the window is active; OnDisable clears
        /// it again.
        /// </summary>
        void OnEnable()
        {
            HallUIControl.Instance.OnPropWindow = true;
        }
        void OnDisable()
        {
            HallUIControl.Instance.OnPropWindow = false;
        }
        public void ShowEnterRoomWindow(UIGameItem selectGame)
        {
            this.SelectGame = selectGame;
            this.Game = selectGame.GameInfo.GameStruct;

            // When the room for this game is not known yet, a room list request goes out before
            // the method decides what to show.
            IRoomInfo room = HNSingleton<RoomInfoModule>.Instance.FindRoomByNameID(Game.NameID);

            if (room==null)
            {
               PlatFormSocket.Instance.RequestRoomListInfo(Game.KindID, Game.NameID);
            }


            // Buy-room games get the chooser panel with the other two panels hidden; any other
            // game enters a normal room straight away.
            if (HNSingleton<GameListAdapter>.Instance.IsBuyRoom(Game.NameID))
            {
                gameObject.SetActive(true);
                HideCreateRoom();
                HideJoinRoomWindow();
                EnterRoom.gameObject.SetActive(true);
                this.gameObject.SetActive(true);
                haveVipDesk = true;
            }
            else
            {
                EnterNormalRoom();
            }
        }

        public void ShowCreateRoomWindow()
        {
          
            // Opening the form needs at least one jewel; with fewer, a text tip is shown and the
            // panel stays closed.
            if (HNSingleton<PersonalData>.Instance.UserInfo.Jewels < 1)
            {
                TextTip.Instance.ShowTip("您的钻石不足,请去商城购买!");
                return;
            }

            jewelOwn.text = HNSingleton<PersonalData>.Instance.UserInfo.Jewels.ToString();
            HideEnterRoom();
            HideJoinRoomWindow();

            CreateRoom.gameObject.SetActive(true);
            // Recomputes the cost from the current GameCount, so the shown cost matches the
            // selected count.
            ShowConsumeNum();
            this.gameObject.SetActive(true);

        }

        /// <summary>
        /// Hides the window, builds the room number from the six slots and keeps it in psd for
        /// HandlerJoinRoomEvent.
        /// </summary>
        public void JoinRoomSure()
        {
            Hide();
            psd = GetRoomNo();
            Debug.Log("psd:" + psd);
            PlatFormSocket.Instance.RequestJoinRoom(psd);

        }

        public void ShowJoinRoomWindow()
        {
            HideEnterRoom();
            HideCreateRoom();
            JoinRoom.gameObject.SetActive(true);
            IniteJoinRoomWindow();
            this.gameObject.SetActive(true);

        }
        void HideEnterRoom()
        {
            EnterRoom.gameObject.SetActive(false);
        }
        void HideCreateRoom()
        {
            CreateRoom.gameObject.SetActive(false);
        }
        void HideJoinRoomWindow()
        {
            JoinRoom.gameObject.SetActive(false);
        }
        /// <summary>
        /// Deactivates the whole window while the inner panels keep their own active state, so each
        /// Show method sets all three panels explicitly.
        /// </summary>
        void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public void EnterNormalRoom()
        {
            // Hands the entering over to the selected game item, then closes the window.
            SelectGame.StartEnterGameRoom();
            Hide();
        }
        void ShowConsumeNum()
        {
            JewelCost = HNSingleton<GameInfoModule>.Instance.GetGameCountCost(GameCount);
            JewelCostTipText.text = JewelCost.ToString();
                       
        }

        /// <summary>
        /// Handles the input field's change event. It ignores the text argument and takes the cost
        /// from GameCount.
        /// </summary>
        void ShowConsumeNum(string str)
        {
            JewelCost = HNSingleton<GameInfoModule>.Instance.GetGameCountCost(GameCount);
            JewelCostTipText.text = JewelCost.ToString();

        }

        /// <summary>
        /// Clamps the parsed field value to 1..5: 0 gives 1, 7 gives 5 and 3 stays 3. It then
        /// writes the value back and refreshes the cost; int.Parse throws on text that is not a
        /// number.
        /// </summary>
        void AdjustNum(string str)
        {
            int a = int.Parse(gameCountInput.text);
            Debug.Log(a);
            if (a < 1)
            {
                GameCount = 1;
            }
            if (a > 5)
            {
                GameCount = 5;
            }
            if (a > 0 && a < 6)
            {
                GameCount = a;
            }
            gameCountInput.text = GameCount.ToString();
            ShowConsumeNum();
        }
        
        void RequestCreateRoom()
        {
            // Sends the last computed JewelCost with the game's NameID; the reply arrives as
            // HallCreateRoom_Event.
            PlatFormSocket.Instance.RequestCreateRoom(JewelCost, Game.NameID);
                Hide();
        }


        void IniteJoinRoomWindow()
        {
            // Resets the keypad by setting index back to 0 and hiding all six slots, though their
            // old text stays in place.
            HallUIControl.Instance.OnPropWindow = true;
            index = 0;
            for (int i = 0; i < 6; i++)
            {
                RoomNoText[i].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Fills the next slot while fewer than six are entered; once all six are filled, further
        /// digits replace the last one. For example, after 1,2,3,4,5,6, pressing 9 turns slot 5
        /// into 9.
        /// </summary>
        void ClickNum(GameObject go)
        {
            int num = int.Parse(go.name);
            if (index < 6)
            {
                RoomNoText[index].text = num.ToString();
                RoomNoText[index].gameObject.SetActive(true);
                index += 1;
            }
            if (index >= 6)
            {
                RoomNoText[5].text =num.ToString();
            }
        }

        string GetRoomNo()
        {
            // Joins the text of all six slots in order, whether a slot is shown or hidden.
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < 6; i++)
            {
                str.Append(RoomNoText[i].text);
            }
            return str.ToString();
        }

        /// <summary>
        /// Steps index back and hides that slot. At index 0 it stays at 0, and slot 0 is hidden
        /// again.
        /// </summary>
        void Delete()
        {
            if (index > 0)
            {
                index -= 1;
            }
            if (index >= 0)
            {
                RoomNoText[index].gameObject.SetActive(false);
            }

        }

        private void HandlerJoinRoomEvent(EventHandleModel.IEvent evt)
        {
            // The event is cast with as, and on success the stored psd goes along with the room
            // and desk ids.
            HallEvent.HNHallJoinRoomResEvent joinRoomEvent = evt as HallEvent.HNHallJoinRoomResEvent;
            if(!joinRoomEvent.IsSuccess)
            {
                TextTip.Instance.ShowTip(joinRoomEvent.ErrorTip);
            }
            else
            {
                UIQuitGameControl.Instance.StartEnterVipDesk((uint)joinRoomEvent.RoomId, (int)joinRoomEvent.DeskId, psd);
            }
        }

        
        private void HandlerCreateRoomResEvent(EventHandleModel.IEvent evt)
        {
            HallEvent.HNHallCreateRoomResEvent createRoomEvent = evt as HallEvent.HNHallCreateRoomResEvent;

            
            // Success enters the new desk directly. AlreadyCreate sends a join request with the
            // returned password, so entry goes through HandlerJoinRoomEvent. NoMoreDesk shows a
            // tip, and any other code does nothing.
            switch (createRoomEvent.RespondCode)
            {
                case ClientPlat.BuyVipDeskCode.Success:
                    psd = createRoomEvent.PassWord;
                    UIQuitGameControl.Instance.StartEnterVipDesk((uint)createRoomEvent.RoomId, (int)createRoomEvent.DeskId, createRoomEvent.PassWord);
                    break;

                case ClientPlat.BuyVipDeskCode.AlreadyCreate:
                    psd = createRoomEvent.PassWord;
                    PlatFormSocket.Instance.RequestJoinRoom(createRoomEvent.PassWord);
                    break;

                case ClientPlat.BuyVipDeskCode.NoMoreDesk:
                    TextTip.Instance.ShowTip("桌子已经购买完了!");
                    break;
                default://购买桌子失败
                    break;
            }
               
           
        }

       
    }
}
