/*
 * Builds the hall screen and switches it between a game list, room list, desk list and match room
 * view. Awake publishes the component through the static Instance, then FindChild finds children
 * by fixed names, attaches the window, notice and view components, and binds the top and bottom
 * buttons to the prop window. Start takes the room already selected on the room socket and
 * schedules the bank request. Each Show method toggles a shared set of panels, sets
 * UIQuitGameControl.RunState and rebinds the single Return button, so that button's action changes
 * with the view.
 */
using ClientPlat;
using HNPlugin;
using ShareData;
using System;
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace HallUI
{
    public class HallUIControl : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null before the hall wakes and after it
        /// is destroyed.
        /// </summary>
        public static HallUIControl Instance;
        public bool OnPropWindow;
        [HideInInspector]
        public UIGame Gamelist;
        [HideInInspector]
        public EnterRoomButton RoomEnter;
        [HideInInspector]
        public UIDesk DeskList;
        [HideInInspector]
        public HNMatchRoom matchRoom;
        Button ReturnButton;
        [HideInInspector]
        public HallPrpWindowManager PropWindow;

        [HideInInspector]
        public IRoomInfo CurrunRoom;

        public Texture2D shareIcon;

        [HideInInspector]
        public RealSysNoticeControl realSysNotice;
        /// <summary>
        /// Assigned only on mobile or in the editor, and the Show methods touch it only under that
        /// same check.
        /// </summary>
        MMT.MobileMovieTexture HallMovie;

        /// <summary>
        /// On non-mobile, non-editor platforms, FindChild replaces any Inspector value with a
        /// HallBg newly added to MovieBgPc.
        /// </summary>
        public HallBg hallBg;

        [HideInInspector]
        public GameObject bottom;
        [HideInInspector]
        public GameObject top;
        Transform logo;

        void Awake()
        {
            Instance = this;
            UIQuitGameControl.Instance.ReConnectPlat();
            FindChild();
            // The phone binding prompt appears only when the account is unbound and also has no
            // stored mobile number. It runs after FindChild, which attaches the
            // HallPrpWindowManager component.
            if (HNSingleton<PersonalData>.Instance.HallInfo.IsBindMobile == false && string.IsNullOrEmpty(HNSingleton<PersonalData>.Instance.HallInfo.MobileNo))
            {
                HallPrpWindowManager.Instance.ShowBindPhoneWindow(false);
            }
        }

        void FindChild()
        {
            // Every lookup below uses a fixed child name or path. FindChild returns null for a
            // missing or renamed child, so the chained calls that follow would throw
            // NullReferenceException.
            Transform movieBg = transform.FindChild("MovieBg");
            Transform movieBgPc = transform.FindChild("MovieBgPc");

            // Mobile and editor builds play a movie texture on MovieBg, while other platforms use
            // HallBg on MovieBgPc. The object that is not chosen keeps its scene state.
            if (UtilsTool.isMobile || UtilsTool.isEditor)
            {
                movieBg.gameObject.SetActive(true);
                HallMovie = movieBg.GetComponent<MMT.MobileMovieTexture>();
            }
            else
            {
                movieBgPc.gameObject.SetActive(true);
                hallBg = movieBgPc.gameObject.AddComponent<HallBg>();
            }
            logo = transform.FindChild("logo");
            // The prop window manager is attached first because most of the button listeners below
            // are bound to its methods.
            PropWindow = transform.FindChild("PropWindow").gameObject.AddComponent<HallPrpWindowManager>();
            Transform panel = transform.FindChild("Middle");
            realSysNotice = panel.FindChild("SysNotice").gameObject.AddComponent<RealSysNoticeControl>();
            ReturnButton = panel.FindChild("Return").GetComponent<Button>();
            top = panel.FindChild("Top").gameObject;
            Transform topPanel = top.transform.FindChild("SwitchPanel");
            Button Settings = topPanel.FindChild("Settings").GetComponent<Button>();
            Settings.onClick.AddListener(PropWindow.ShowSoundSettingWindow);
            Button SysNoticeButton = topPanel.FindChild("SysNoticeButton").GetComponent<Button>();
            SysNoticeButton.onClick.AddListener(PropWindow.ShowSysNoticeWindow);
            // Each feature button gets an IconButtonItem tagged with its own FeatureType.
            // GameManagerButton is the only button wired here without one.
            var sys = SysNoticeButton.gameObject.AddComponent<IconButtonItem>();
            sys.AddFeature(FeatureType.notice);
            Button cus = topPanel.FindChild("Customer").GetComponent<Button>();
            cus.onClick.AddListener(PropWindow.ShowCustomerWindow);
            var ser = cus.gameObject.AddComponent<IconButtonItem>();
            ser.AddFeature(FeatureType.service);

            Button onLineAward = topPanel.FindChild("Task").GetComponent<Button>();
            onLineAward.onClick.AddListener(PropWindow.ShowOnLineAwardWindow);
            var task = onLineAward.gameObject.AddComponent<IconButtonItem>();
            task.AddFeature(FeatureType.task);
            
            Button exchange = topPanel.FindChild("Exchange").GetComponent<Button>();
            exchange.onClick.AddListener(PropWindow.ShowExchangeWindow);
            var exc = exchange.gameObject.AddComponent<IconButtonItem>();
            exc.AddFeature(FeatureType.exchange);
            Button SpreadButton = topPanel.FindChild("SpreadButton").GetComponent<Button>();
            SpreadButton.onClick.AddListener(PropWindow.ShowSpreadWindow);

            var spreadIcon = SpreadButton.gameObject.AddComponent<IconButtonItem>();
            spreadIcon.AddFeature(FeatureType.promotion);
            // On Windows the spread button is hidden, but its listener and icon component are
            // still set up beforehand.
            if (UtilsTool.isWindow)
            {
                SpreadButton.gameObject.SetActive(false);
            }
            bottom = panel.FindChild("Bottom").gameObject;
            Transform bottomPanel = bottom.transform.FindChild("SwitchPanel");
            Button BankBtn = bottomPanel.FindChild("Bank").GetComponent<Button>();
            BankBtn.onClick.AddListener(PropWindow.ShowBankWindow);
            var icbank = BankBtn.gameObject.AddComponent<IconButtonItem>();
            icbank.AddFeature(FeatureType.coffer);

            //查看商城
            Button RechargeBtn = bottomPanel.FindChild("Recharge").GetComponent<Button>();
            RechargeBtn.onClick.AddListener(PropWindow.ShowPayWindow);
            var icpay= RechargeBtn.gameObject.AddComponent<IconButtonItem>();
            icpay.AddFeature(FeatureType.mall);
          
            Button RankBtn = bottomPanel.FindChild("Rank").GetComponent<Button>();
            RankBtn.onClick.AddListener(PropWindow.ShowRankWindow);
            var icrank = RankBtn.gameObject.AddComponent<IconButtonItem>();
            icrank.AddFeature(FeatureType.ranklist);
           
            Button RecordBtn = bottomPanel.FindChild("RecordBtn").GetComponent<Button>();
            RecordBtn.onClick.AddListener(PropWindow.ShowRecordWindow);
            var icrecord = RecordBtn.gameObject.AddComponent<IconButtonItem>();
            icrecord.AddFeature(FeatureType.record);

            Button shareBtn = bottomPanel.FindChild("share").GetComponent<Button>();
            shareBtn.onClick.AddListener(Share);
            var icshare = shareBtn.gameObject.AddComponent<IconButtonItem>();
            icshare.AddFeature(FeatureType.share);

            Button gameManagerBtn = bottomPanel.FindChild("GameManagerButton").GetComponent<Button>();
            gameManagerBtn.onClick.AddListener(PropWindow.ShowGameManagerWindow);
            // This path is looked up from the Middle panel, not from the bottom SwitchPanel used
            // for the buttons above.
            Transform bg = panel.FindChild("Bottom/PersionInfo");
            bg.gameObject.AddComponent<PersonInfoWindow>();
           
            Transform content = panel.FindChild("Center");
            // These four Center children are the views that the Show methods activate and
            // deactivate.
            Gamelist = content.FindChild("GameList").gameObject.AddComponent<UIGame>();
            RoomEnter = content.FindChild("Room").gameObject.AddComponent<EnterRoomButton>();
            DeskList = content.FindChild("Desk").gameObject.AddComponent<UIDesk>();
            matchRoom = content.FindChild("Match").gameObject.AddComponent<HNMatchRoom>();
        }

        // Use this for initialization
        void Start() 
        {
            // RoomSocket.Instance is null-checked here, but ShowGameList calls it without a check.
            if (null != RoomSocket.Instance && RoomSocket.Instance.SelectedRoom != null)
            {
                CurrunRoom = RoomSocket.Instance.SelectedRoom;
            }
            // Invoke finds OpenBank by its string name and calls it two seconds later. Renaming
            // the method would stop the call without any compile error.
            Invoke("OpenBank", 2);
            UIQuitGameControl.Instance.ShowHall();
            //自动更新启动
            AssetsManager.AssetAutoDown.Instance.StartAutoDown();
            //请求房间配置 
            PlatFormSocket.Instance.RequestRoomConfig();
        }

        public void OpenBank()
        {
            HNSingleton<BankLogic>.Instance.RequestOpenBank();
        }

        public void ShowGameList()
        {
            RoomEnter.gameObject.SetActive(false);
            DeskList.gameObject.SetActive(false);
            matchRoom.gameObject.SetActive(false);
            Gamelist.gameObject.SetActive(true);
            bottom.SetActive(true);
            top.SetActive(true);
            realSysNotice.gameObject.SetActive(true);
            // Keeping its current height, the Return button is placed 10 units beyond the parent's
            // bottom edge in the game list, and 20 units below the top edge in the room and desk
            // views.
            RectTransform rect = ReturnButton.GetComponent<RectTransform>();
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, -10, rect.sizeDelta.y);
            UIQuitGameControl.RunState = GameRunState.InGameList;
            logo.gameObject.SetActive(true);
            // Returning to the game list closes the current room connection.
            RoomSocket.Instance.CloseRoom();
            // Listeners are removed before one is added, so repeated view switches never stack
            // callbacks on the Return button. Every Show method follows this pattern.
            ReturnButton.onClick.RemoveAllListeners();
            // In the game list, Return opens the switch account window instead of going back a
            // level.
            ReturnButton.onClick.AddListener(PropWindow.ShowSwitchAccountWindow);
            if (UtilsTool.isMobile || UtilsTool.isEditor)
            {
                // The hall movie is rebuilt with CreateMovie for the "hnhall" path. The room and
                // desk views only change Path and call Play.
                HallMovie.Stop();
                HallMovie.AbsolutePath = false;
                HallMovie.Path = "hnhall";
                HallMovie.CreateMovie();
                HallMovie.Play();
            }
            else
            {
            }
        }

        public void ShowRoomList()
        {
            // NameID is cast to int to pick the room asset bundle. ShowRoom is passed as the
            // callback, so the view switches only when LoadAsset invokes it.
            int gameKind = (int)CurrunRoom.NameID;
            string assetBundle = AssetBundleStr.GetRoomBundle(gameKind);
            HNSingleton<ResourceCacheManager>.Instance.LoadAsset(assetBundle, ShowRoom);
        }

        public void ShowRoom()
        {
            int gameKind = (int)CurrunRoom.NameID;
            RoomEnter.gameObject.SetActive(true);
            DeskList.gameObject.SetActive(false);
            Gamelist.gameObject.SetActive(false);
            matchRoom.gameObject.SetActive(false);
            bottom.SetActive(false);
            top.SetActive(false);
            realSysNotice.gameObject.SetActive(false);
            RectTransform rect = ReturnButton.GetComponent<RectTransform>();
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 20, rect.sizeDelta.y);
            UIQuitGameControl.RunState = GameRunState.InRoomList;
            ReturnButton.onClick.RemoveAllListeners();
            // From the room list, Return hands control to RoomEnter.ReturnHall.
            ReturnButton.onClick.AddListener(RoomEnter.ReturnHall);
            logo.gameObject.SetActive(false);
            HNLogger.Log("显示房间");
            if (UtilsTool.isMobile || UtilsTool.isEditor)
            {
                HallMovie.Stop();
                HallMovie.AbsolutePath = false;
                HallMovie.Path = "hnroom";
                HallMovie.Play();
            }
            else
            {
                // HallBg handles the room background on platforms without the movie texture.
                hallBg.PlayRoom();
            }
        }

        public void ShowDeskList()
        {
            int gameKind = (int)CurrunRoom.NameID;
            string assetBundle = AssetBundleStr.GetDeskBundle(gameKind);
            // Works like ShowRoomList, but uses the desk bundle and ShowDesk as the callback.
            HNSingleton<ResourceCacheManager>.Instance.LoadAsset(assetBundle, ShowDesk);
        }

        public void ShowDesk()
        {
            int gameKind = (int)CurrunRoom.NameID;
            RoomEnter.gameObject.SetActive(false);
            Gamelist.gameObject.SetActive(false);
            matchRoom.gameObject.SetActive(false);
            bottom.SetActive(false);
            top.SetActive(false);
            realSysNotice.gameObject.SetActive(false);
            // The desk view also hides the hall rotate window, which ShowRoom leaves alone.
            PropWindow.HideHallRotateWindow();
            RectTransform rect = ReturnButton.GetComponent<RectTransform>();
            rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 20, rect.sizeDelta.y);
            logo.gameObject.SetActive(false);
            UIQuitGameControl.RunState = GameRunState.InDeskList;
            DeskList.gameObject.SetActive(true);
            // DeskList is activated before ShowInfo fills it.
            DeskList.ShowInfo();
            ReturnButton.onClick.RemoveAllListeners();
            // Return from the desk list goes through ShowRoomList, so the room bundle is loaded
            // again before the room view appears.
            ReturnButton.onClick.AddListener(ShowRoomList);
            HNLogger.Log("显示房间");
            if (UtilsTool.isMobile || UtilsTool.isEditor)
            {
                HallMovie.Stop();
                HallMovie.AbsolutePath = false;
                HallMovie.Path = "hnroom";
                HallMovie.Play();
            }
            else
            {
                hallBg.PlayRoom();
            }
        }

        public void ShowMatchRoom(DateTime TimingBegin)
        {
            // Only the room entry and game list are hidden here. The desk list, top, bottom,
            // notice, logo, background movie and Return button position keep whatever the previous
            // view set.
            RoomEnter.gameObject.SetActive(false);
            Gamelist.gameObject.SetActive(false);
            UIQuitGameControl.RunState = GameRunState.InMatchRoom;
            // ShowInfo receives the match start time before the match room object is activated.
            matchRoom.ShowInfo(TimingBegin);
            matchRoom.gameObject.SetActive(true);
            ReturnButton.onClick.RemoveAllListeners();
            ReturnButton.onClick.AddListener(ShowRoomList);
        }

        public void OpenHomeWeb()
        {
            string homeWeb = HNSingleton<WebConfig>.Instance.HomeWebAddress;
            // Opens the configured home address through Application.OpenURL.
            Application.OpenURL(homeWeb);
        }

        public void Share()
        {
            // The share link and text both come from FeatureConfig and are passed to the social
            // manager unchanged.
            string url = HNSingleton<FeatureConfig>.Instance.ShareUrl;
            string content = HNSingleton<FeatureConfig>.Instance.ShareContent;
            HNBehaviourSingleton<HNSocialManager>.Instance.OpenShare(content, url);
        }
      
        public void OnDestroy()
        {
            // Clearing the static Instance keeps other code from reaching a destroyed hall.
            // matchRoom, PropWindow, CurrunRoom and the panel references are not cleared here.
            Instance = null;
            RoomEnter = null;
            DeskList = null;
            Gamelist = null;
            HallMovie = null;
            logo = null;
            realSysNotice = null;
            ReturnButton = null;
            shareIcon = null;
        }
    }
}
