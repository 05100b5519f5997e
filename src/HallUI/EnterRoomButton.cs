/*
 * Runs the hall's room-selection screen. It builds a card for the current IRoomInfo under the
 * Center child and lets the player move between rooms with the arrow buttons or a horizontal mouse
 * swipe. A click on the card tries to enter the room through RoomSocket. A room that is already
 * connected and logged in goes straight to its desk list; otherwise the room is opened and the
 * flow carries on from EventCenter events for connect, login and desk info. For match rooms it
 * also requests match data and, for timing contests, the start time, so that login can either open
 * the match screen or turn away an expired contest.
 */
using UnityEngine;
using Tools;
using ShareData;
using Common;
using ClientPlat;
using EventHandleModel;
using System;
using AssetsManager;
using System.Collections.Generic;

namespace HallUI
{
    /// <summary>
    /// 房间切换
    /// </summary>
    public class EnterRoomButton : MonoBehaviour
    {
        /// <summary>
        /// Holds the left and right arrows; shown only when RoomInfoModule reports more than one
        /// normal room.
        /// </summary>
        private GameObject SelectButton;
        /// <summary>
        /// Room on show, set by Show and read by OnClick and by every event handler, so Show must
        /// run before any of them.
        /// </summary>
        private IRoomInfo info;
        private Transform RoomItemParent;

        /// <summary>
        /// Position of info in RoomInfoModule's list, stepped with wrap-around by SelectLeft and
        /// SelectRight and set to 0 on disable.
        /// </summary>
        private int RoomIndex = 0;
        /// <summary>
        /// Card built by the first Show after enable, reused for every later room switch and
        /// destroyed in OnDisable.
        /// </summary>
        public RoomItem UIRoom = null;

        /// <summary>
        /// Set by the begin-time reply when the start is already past; read and cleared by the
        /// login handler.
        /// </summary>
        bool overdueTime = false; //比赛是否过期
       
        /// <summary>
        /// Assigned only when the reply's start time is in the future, then handed to ShowMatchRoom
        /// after login.
        /// </summary>
        DateTime TimingMatchBeginTime;//定时赛开始时间
        private AssetMultiLoading multiLoading;//多AB包加载

        /// <summary>
        /// Overwritten by every room login event; OnClick combines it with the socket state to
        /// decide whether a new login is needed.
        /// </summary>
        private bool isLoginSuccess;//房间登录是否成功
        /// <summary>
        /// Pointer position at press time in this transform's local space, compared with the
        /// release point to measure a swipe.
        /// </summary>
        private Vector3 MouseClick;
        private bool IsOnClick;

        void Awake()
        {
            // Child lookups must be done before OnEnable, which uses SelectButton and
            // RoomItemParent.
            FindChild();
            multiLoading = new AssetMultiLoading();
        }

        // Use this for initialization
        void Start()
        {
            RoomSocket roomSocket = RoomSocket.Instance;
            // The ToString result is discarded; these lines only access RoomSocket.Instance.
            roomSocket.ToString();
            if (UIRoom != null)
            {
                UIRoom.EnterRoomClick = OnClick;
            }
        }

        private void FindChild()
        {
            // Child paths are fixed names in the prefab; if one is missing, FindChild returns null
            // and the member access throws.
            SelectButton = transform.FindChild("Button").gameObject;
            RoomItemParent = transform.FindChild("Center");

            transform.FindChild("Button/left").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(SelectLeft);
            transform.FindChild("Button/right").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(SelectRight);
        }

        void OnEnable()
        {
            // Show has to run first because the next line reads info, which Show sets.
            Show(HallUIControl.Instance.CurrunRoom, true);

            // Matches RoomIndex to the room on show, so the arrows step from it and not from 0.
            RoomIndex = HNSingleton<RoomInfoModule>.Instance.FindRoomIndexByNameID(info.NameID);

            if (HNSingleton<RoomInfoModule>.Instance.NormalRoomCount > 1)
            {
                SelectButton.SetActive(true);
            }
            else
            {
                SelectButton.SetActive(false);
            }
            Addlistener();
            // Closes any room connection each time the screen is enabled.
            RoomSocket.Instance.CloseRoom();
        }

        void OnDisable()
        {
            RoomIndex = 0;
            RemoveListener();
            if (UIRoom != null)
            {
                // Destroying the card makes the next Show build a new one, with a prefab and
                // component chosen for the room current at that time.
                GameObject.DestroyObject(UIRoom.gameObject);
                UIRoom = null;
            }
        }

        /// <summary>
        /// Sets the current room, sends match requests when needed and builds the card only when
        /// none exists. Later calls keep the existing card and just refresh it. isFirst is passed
        /// through to the card.
        /// </summary>
        public void Show(IRoomInfo info, bool isFirst = false)
        {
            this.info = info;
            // Match requests go out on every Show, including each arrow step onto a match room.
            CheckMatchRoom();
            if (UIRoom == null)
            {
                // Prefab choice: desks of 6, 4 or 3 players use Room6, and every other count uses
                // Room1. For example, DeskUserCount 2 gives Room1.
                string roomName = "Room1";
                if (info.DeskUserCount == 6 || info.DeskUserCount == 4 || info.DeskUserCount == 3)
                {
                    roomName = "Room6";
                }
                // A null result means the prefab is not in the cache under hall/roombase; UIRoom
                // then stays null.
                GameObject room = HNSingleton<ResourceCacheManager>.Instance.GetGameObject(roomName, "hall/roombase");
                if (room == null)
                {
                    Debug.LogError("no find RoomItem ,IRoomInfo:" + info.NameID);
                    return;
                }
                // Parented under Center with zero offset and unit scale, so the card sits centred
                // whatever the prefab's own transform is.
                GameObject go = GameObject.Instantiate(room);
                go.transform.SetParent(RoomItemParent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = new Vector3(1, 1, 1);
                RoomItem item = null;
                // The component is chosen apart from the prefab: 1 or 180 seats get
                // Display180Room, and all others DisplayMultiPeopleRoom. So 180 ends up with Room1
                // plus Display180Room.
                if (info.DeskUserCount == 1 || info.DeskUserCount == 180)
                {
                    item = go.AddComponent<Display180Room>();
                }
                else
                {
                    item = go.AddComponent<DisplayMultiPeopleRoom>();
                }

                if (item != null)
                {
                    UIRoom = item;
                    UIRoom.EnterRoomClick = OnClick;
                }
                else
                {
                    Debug.LogError("no find RoomItem!");
                    return;
                }
            }
            UIRoom.Show(info, isFirst);
        }

        //创建请求比赛房间
        private void CheckMatchRoom()
        {
            // Only match rooms send requests, and RoomRule is tested through HNRoomRuleUtis.
            uint tradeRoomRule = info.RoomRule;
            if (HNRoomRuleUtis.IsMatchRoom(tradeRoomRule))
            {
                if (HNRoomRuleUtis.IsTimingContest(tradeRoomRule))
                {
                    // The reply arrives in HandlerTimingMatchBeginTimeResEvent, which sets
                    // overdueTime or TimingMatchBeginTime.
                    PlatFormSocket.Instance.RequestTimingMatchBeginTime(info);
                }
                // The reply arrives in HandlerMatchInitEvent, which stores the match data that
                // HNMatchRoom reads.
                PlatFormSocket.Instance.RequestMatchInit(info);
            }
        }

        /// <summary>
        /// Checks run in order (balance, then capacity, then connection state), and the first
        /// failing check shows a tip and stops.
        /// </summary>
        private void OnClick()
        {
            HNSingleton<HNAudioResource>.Instance.PlayUISelect();

            //金币不足
            long money = HNSingleton<PersonalData>.Instance.UserInfo.Money;
            // Rejects entry when the balance is below the room's GoldLessPint; for example, Money
            // 500 against GoldLessPint 1000 is refused.
            if (money < info.GoldLessPint)
            {
                TextTip.Instance.ShowTip("游戏币不足，请您先去充值", false, true);
                return;
            }
            //房间人数已满
            if (info.MaxPeople <= info.OnlineCount)
            {
                // The room counts as full once OnlineCount reaches MaxPeople, for example 100 of
                // 100.
                TextTip.Instance.ShowTip("房间已满", false, true);
                return;
            }

            string str = string.Format("进入房间 room:{0},RoomSocket Connecte State:{1},isLoginSuccess:{2}", info.toString(), RoomSocket.Instance.isConnected, isLoginSuccess);
            HNLogger.Log(str, "EnterRoomButton", "OnClick");

            // Same room, connected and logged in: open the desks now. Same room, connected but not
            // logged in: log in again. Anything else: open the room and let the connect, login and
            // desk-info events finish the job.
            if (RoomSocket.Instance.SelectedRoom == info && RoomSocket.Instance.isConnected && isLoginSuccess)
            {
                HNLogger.Log("房间已经处于打开状态，直接进入房间", null, null);
                ShowDeskList();
                return;
            }
            else if (RoomSocket.Instance.SelectedRoom == info && RoomSocket.Instance.isConnected)
            {
                RoomSocket.Instance.LoginRoom();
                return;
            }

            // Stored before OpenRoom so the socket and the later handlers see the same room.
            HallUIControl.Instance.CurrunRoom = info;
            TextTip.Instance.ShowTip("正在打开房间...", true, false);
            RoomSocket.Instance.OpenRoom(HallUIControl.Instance.CurrunRoom);
        }

        public void ReturnHall()
        {
            gameObject.SetActive(false);
            HallUIControl.Instance.ShowGameList();
            // Clears the room list and closes the room socket after switching back to the game
            // list.
            HNSingleton<RoomInfoModule>.Instance.Clear();
            RoomSocket.Instance.CloseRoom();
        }

        private void ShowDeskList()
        {
            int deskNameId = (int)info.NameID;
            // The desk bundle name comes from the room's NameID.
            string deskAssetBundle = AssetBundleStr.GetDeskBundle(deskNameId);
            List<string> loadList = new List<string>();
            loadList.Add(deskAssetBundle);
            // On success HallUIControl.ShowDesk runs; on failure LoadDeskAssetError offers a way
            // back to the game list.
            multiLoading.LoadAsset(loadList, HallUIControl.Instance.ShowDesk, null, LoadDeskAssetError);
        }

        private void LoadDeskAssetError(string deskError)
        {
            string tipMsg = string.Format("加载资源{0}@出现异常，点击游戏重新下载资源", deskError);
            // The box's confirm action returns to the game list.
            UIShowBox.Instance.ShowBoxMsg(tipMsg, HallUIControl.Instance.ShowGameList, null, true);
        }

        /// <summary>
        /// Steps forward with wrap-around and skips rooms flagged IsBuyRoom. With RoomCount 3 and
        /// RoomIndex 2 it moves to 0, and if room 0 is a buy room it goes on to 1. The loop ends
        /// only when it finds a non-buy room.
        /// </summary>
        public void SelectRight()
        {
            IRoomInfo info = null;

            do
            {
                RoomIndex++;
                if (RoomIndex >= HNSingleton<RoomInfoModule>.Instance.RoomCount)
                {
                    RoomIndex = 0;
                }
                info = HNSingleton<RoomInfoModule>.Instance.GetRoomByIndex(RoomIndex);
                if (info.IsBuyRoom)
                {
                    info = null;
                }
            }
            while (info == null);

            // Updates the shared current room so that OnClick and the next OnEnable use the newly
            // chosen room.
            HallUIControl.Instance.CurrunRoom = info;

            Show(info);
        }

        /// <summary>
        /// Mirror of SelectRight: moving left from index 0 wraps to RoomCount - 1.
        /// </summary>
        public void SelectLeft()
        {
            IRoomInfo info = null;
            do
            {
                RoomIndex--;
                if (RoomIndex < 0)
                {
                    RoomIndex = HNSingleton<RoomInfoModule>.Instance.RoomCount - 1;
                }
                info = HNSingleton<RoomInfoModule>.Instance.GetRoomByIndex(RoomIndex);
                if (info.IsBuyRoom)
                {
                    info = null;
                }
            }
            while (info == null);

            HallUIControl.Instance.CurrunRoom = info;

            Show(info);
        }

        /// <summary>
        /// 订阅相关事件
        /// </summary>
        private void Addlistener()
        {
            // These subscriptions carry the room-open flow that OnClick starts; they live from
            // OnEnable until OnDisable.
            HNBehaviourSingleton<EventCenter>.Instance
                .AddEventListener((Enum)HallEvent.HNHallEventID.Hall_Connect_Event, HandlerRoomConnect);

            HNBehaviourSingleton<EventCenter>.Instance
                .AddEventListener((Enum)HallEvent.HNHallEventID.Room_Login_Event, HandlerRoomLogin);

            HNBehaviourSingleton<EventCenter>.Instance
                .AddEventListener((Enum)HallEvent.HNHallEventID.Room_DeskInfoCome_Event, HandlerRoomDeskInfoComeEvent);

            HNBehaviourSingleton<EventCenter>.Instance
                .AddEventListener((Enum)HallEvent.HNHallEventID.Room_MatchInit_Event, HandlerMatchInitEvent);

            HNBehaviourSingleton<EventCenter>.Instance
                .AddEventListener((Enum)HallEvent.HNHallEventID.Room_TimingMatchBeginTimeRes_Event, HandlerTimingMatchBeginTimeResEvent);
        }

        private void RemoveListener()
        {
            // Removal is skipped when no EventCenter instance exists.
            if (HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventCenter>.Instance
                    .RemoveEventListener((Enum)HallEvent.HNHallEventID.Hall_Connect_Event, HandlerRoomConnect);

                HNBehaviourSingleton<EventCenter>.Instance
                    .RemoveEventListener((Enum)HallEvent.HNHallEventID.Room_Login_Event, HandlerRoomLogin);

                HNBehaviourSingleton<EventCenter>.Instance
                    .RemoveEventListener((Enum)HallEvent.HNHallEventID.Room_DeskInfoCome_Event, HandlerRoomDeskInfoComeEvent);

                HNBehaviourSingleton<EventCenter>.Instance
                    .RemoveEventListener((Enum)HallEvent.HNHallEventID.Room_MatchInit_Event, HandlerMatchInitEvent);

                HNBehaviourSingleton<EventCenter>.Instance
                    .RemoveEventListener((Enum)HallEvent.HNHallEventID.Room_TimingMatchBeginTimeRes_Event, HandlerTimingMatchBeginTimeResEvent);
            }
        }

        //房间处理连接状态
        private void HandlerRoomConnect(IEvent evt)
        {
            //房间
            HallEvent.HNHallConnectEvent d = evt as HallEvent.HNHallConnectEvent;
            // Ignores connect events from other sockets.
            if (d.Type != (HNSocketType)HNSocketCode.SocketEnum.RoomSocket)
                return;
            if (d.ConnectState)
            {
                TextTip.Instance.ShowTip("正在为您登录房间...", true, false);
            }
            else
            {
                TextTip.Instance.ShowTip("登录房间失败!", false, true);
            }
        }

        ///房间登录事件
        private void HandlerRoomLogin(IEvent evt)
        {
            HallEvent.HNRoomLoginEvent d = evt as HallEvent.HNRoomLoginEvent;
            // Stored before the IsFinished check, so OnClick always sees the latest login result.
            isLoginSuccess = d.IsSuccess;


            //登录完成
            if (d.IsFinished)
            {
                // When login finishes, an expired timing contest closes the room and goes back to
                // the game list, and other match rooms open the match screen. Non-match rooms wait
                // for desk info instead.
                HallUIControl.Instance.CurrunRoom = info;

                if (HNRoomRuleUtis.IsMatchRoom(info.RoomRule))
                {//判断比赛是否有开赛时间
                    if (overdueTime && HNRoomRuleUtis.IsTimingContest(info.RoomRule))
                    {
                        // Cleared here so the flag does not block the next login.
                        overdueTime = false;
                        TextTip.Instance.ShowTip("定时赛已经过期", false, true);
                        RoomSocket.Instance.CloseRoom();
                        HallUIControl.Instance.ShowGameList();
                    }
                    else
                    {
                        HallUIControl.Instance.ShowMatchRoom(TimingMatchBeginTime);
                    }
                }
                return;
            }
            //登录失败
            if (!d.IsSuccess)
            {
                // On failure, shows the server's CodeTip and hides the progress tip.
                UIShowBox.Instance.ShowBoxMsg(d.CodeTip);

                TextTip.Instance.StartHide();
                return;
            }
        }

        /// <summary>
        /// 房间处理桌子列表说到了消息
        /// </summary>
        /// <param name="evt"></param>
        private void HandlerRoomDeskInfoComeEvent(IEvent evt)
        {
            // Hides the progress tip shown during open and login.
            TextTip.Instance.StartHide();
            //如果是比赛房间，则不直接弹出桌子列表，
            if (HNRoomRuleUtis.IsMatchRoom(info.RoomRule))
                return;

            // Desk info leads straight to the desk list only for non-match rooms.
            ShowDeskList();
        }

        private void HandlerMatchInitEvent(IEvent evt)
        {
            HallEvent.HNRoomMatchInitEvent data;
            data = (evt as HallEvent.HNRoomMatchInitEvent);
            // HNMatchRoom.Init reads these keys back, so the key strings in both places must match
            // exactly.
            HNDataSave.Instance.SetInt("iConstestNum",data.iConstestNum);
            HNDataSave.Instance.SetInt("iChampionCount",data.iChampionCount);
            HNDataSave.Instance.SetInt("iBestRank",data.iBestRank);
            HNDataSave.Instance.SetInt("iJoinCount", data.iJoinCount);
            HNDataSave.Instance.SetInt("iEntryFee",data.iEntryFee);
            HNDataSave.Instance.SetIntArray("iRankAward",data.iRankAward);
            HNDataSave.Instance.SetIntArray("iAwardType",data.iAwardType);
        }

        private void HandlerTimingMatchBeginTimeResEvent(IEvent evt)
        {
            // Full-begin rooms are never treated as expired. Otherwise the start is compared with
            // the local clock: a start at 20:00 checked at 20:05 sets overdueTime, while a future
            // start is stored.
            if (HNRoomRuleUtis.IsFullBegin(info.RoomRule))
            {
                overdueTime = false;
            }
            else
            {
                HallEvent.HNRoomTimingMatchBeginTimeResEvent data = (evt as HallEvent.HNRoomTimingMatchBeginTimeResEvent);
                if (data.BeginTime < DateTime.Now)
                {
                    overdueTime = true;
                }
                else
                {
                    overdueTime = false;
                    TimingMatchBeginTime = data.BeginTime;
                }
            }
           
        }
        #region 滑动切换房间canvas

        void Update()
        {
            // Swipes are ignored while a prop window is open.
            if (HallUIControl.Instance.OnPropWindow)
            {
               
                return;
            }
            //切换房间
            if (Input.GetMouseButtonDown(0))
            {
                // Converted to local space so the distance is measured in this transform's units.
                MouseClick = transform.InverseTransformPoint(Input.mousePosition);
                IsOnClick = true;
               
            }
            // On release, the horizontal shift times 0.002 must go beyond ±0.5, which is more than
            // 250 local units. A 300-unit drag to the right gives 0.6 and calls SelectLeft, a
            // 300-unit drag to the left calls SelectRight, and 200 units gives 0.4 and does
            // nothing.
            if (Input.GetMouseButtonUp(0))
            {
                //算出横向滑动的距离  
                float num = (transform.InverseTransformPoint(Input.mousePosition).x - MouseClick.x)*0.002f;

                //判断滑动方向  
                if (IsOnClick)
                {
                    // Cleared on every release, so one press causes at most one switch.
                    IsOnClick = false;
                    if (num > 0.5f)
                    {
                        SelectLeft();
                    }
                    else if (num < -0.5f)
                    {
                        SelectRight();
                    }
                }
                       
            }
        }

        #endregion
       
    }
}
