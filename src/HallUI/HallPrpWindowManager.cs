/*
 * Creates and shows the hall's pop-up windows on demand. Each Show method loads its prefab from
 * Resources on the first call, parents it under this object, resets its transforms, adds the
 * window component (some also get open and close tween components) and keeps that component in a
 * field, so later calls only reactivate the same object. Awake publishes the manager through the
 * static Instance field, registers for the sign-in check result and, when sign-in is enabled, asks
 * the socket for sign data. A sign-in reward that arrives while the bind-phone window is open is
 * held in SignReward until CheckNeedToSign opens the rotate window with it.
 */
using Common;
using HallEvent;
using ClientPlat;
using EventHandleModel;
using Tools;
using UnityEngine;

namespace HallUI
{
    /// <summary>
    /// 大厅游戏道具、排行、活动奖励等窗口管理
    /// </summary>
    public class HallPrpWindowManager : MonoBehaviour
    {

        /// <summary>
        /// 银行
        /// </summary>
        private HNUIBankControl BankWindow;

        /// <summary>
        /// 绑定手机
        /// </summary>
        private BindPhoneWindow BindPhonePanel;

        /// <summary>
        /// 客服
        /// </summary>
        private CustomerWindow CustomerPanel;

        /// <summary>
        /// 兑换
        /// </summary>
        private ExchangControl ExchangeWindow;
        /// <summary>
        /// Cached MnyExWindow component built by MnyExWidnowShow; it stays null until the first
        /// call, which is how that method decides whether to load the prefab.
        /// </summary>
        private MnyExWindow mnyExWidnow;

        /// <summary>
        /// 家族
        /// </summary>
        private HallFamilyWindow FamilyWindow;

        /// <summary>
        /// 游戏管理
        /// </summary>
        private GameManagerUI GameManagerWindow;

        /// <summary>
        /// 修改密码
        /// </summary>
        private ModifyPassWindow ModifyPassPanel;

        /// <summary>
        /// 在线奖励
        /// </summary>
        private HallOnLineAward OnLineAwardWindow;

        /// <summary>
        /// 所有奖励
        /// </summary>
        private ClientPlat.HallRewardWindow allAward;

        /// <summary>
        /// 奖励
        /// </summary>
        private HallAwardWindow awardWindow;
        /// <summary>
        /// Cached pay window component built by ShowPayWindow; null until the pay window is opened
        /// for the first time.
        /// </summary>
        private PayControl PayWindow;

        /// <summary>
        /// 个人中心
        /// </summary>
        private PersonalCenterWindow PersonalCenterPanel;

        /// <summary>
        /// 排行榜
        /// </summary>
        private RankControl RankWindow;


        /// <summary>
        /// 大转盘
        /// </summary>
        private HallRotateControl RotateWindow;

        /// <summary>
        /// 声音设置
        /// </summary>
        private SystemSettingUI SoundSettingWindow;

        /// <summary>
        /// 切换账号
        /// </summary>
        private SwitchAccountWindow SwitchAccountPanel;

        /// <summary>
        /// 系统公告
        /// </summary>
        private SysNoticePanelControl SysNoticeWindow;

        /// <summary>
        /// 推广窗口
        /// </summary>
        private SpreadUI SpreadWindow;

        /// <summary>
        /// 进入房间窗口
        /// </summary>
        private EnterRoomWindow EnterRoomUI;
        /// <summary>
        /// Cached record window built by ShowRecordWindow, which sends the record request before it
        /// creates or reactivates this window.
        /// </summary>
        private ClientPlat.HallRecordWindow RecordWindow;

        #region 成员

        /// <summary>
        /// 单例
        /// </summary>
        public static HallPrpWindowManager Instance;

        /// <summary>
        /// 奖励数
        /// </summary>
        public int SignReward = 0;
        #endregion

        #region Mono实现
        /// <summary>
        /// 初始化
        /// </summary>
        private void Awake()
        {
            // The last manager to run Awake becomes the one reached through Instance; it is set
            // before the listener and the sign request so the handler can already use it.
            Instance = this;
           
            //监听事件
            AddEventListen();
            //每日签到
            if (HNSingleton<FeatureConfig>.Instance.FeatureIsOpen(FeatureType.signin))//判断是否开通签到
            {
                // The sign data request is only sent when the sign-in feature is switched on, and
                // the listener registered just above is already in place when it goes out.
                PlatFormSocket.Instance.CheckSignData();
            }
           
            
        }

        /// <summary>
        /// 启用处理
        /// </summary>
        void OnEnable()
        {
            // On the first activation Awake has already called AddEventListen, and Unity runs
            // Awake before OnEnable; later enables re-register because OnDisable removed the
            // listener.
            AddEventListen();

        }


        /// <summary>
        /// 禁用处理
        /// </summary>
        void OnDisable()
        {
            // Paired with OnEnable, so while this manager is disabled it does not handle sign-in
            // results.
            RemoveEventListen();

        }

        #endregion

        #region 事件

        /// <summary>
        /// 添加事件监听
        /// </summary>
        private void AddEventListen()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Hall_SignCheckResult_Event, HandlerSignCheckResultEvent);
        }

        /// <summary>
        /// 移除事件监听
        /// </summary>
        private void RemoveEventListen()
        {
            // The event centre is checked first so that disabling does not throw when no event
            // centre instance exists any more.
            if (HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Hall_SignCheckResult_Event, HandlerSignCheckResultEvent);
            }

        }
        /// <summary>
        /// Opens the rotate window for a reward deferred by HandlerSignCheckResultEvent and then
        /// clears it, so it is shown only once; with SignReward at 0 nothing happens. Example: 500
        /// parked while the bind-phone window was open opens the rotate window with 500 and resets
        /// SignReward to 0.
        /// </summary>
        public void CheckNeedToSign()
        {

            if (SignReward > 0)
            {
                ShowHallRotateWindow(SignReward);
                SignReward = 0;
            }
        }
        /// <summary>
        /// 签到处理
        /// </summary>
        /// <param name="evt">事件</param>
        private void HandlerSignCheckResultEvent(IEvent evt)
        {

            // The event is cast with as and used directly; results already marked as signed and
            // rewards of zero or less end here without opening anything.
            HallEvent.HallSignCheckResultEvent SignEvent = evt as HallEvent.HallSignCheckResultEvent;
            //已经签到
            if (SignEvent.isSigned)
            {
                return;
            }
            if (SignEvent.iGetMoney<=0)
            {
                return;
            }
            // While the bind-phone window is open the reward is parked in SignReward instead of
            // covering that window; a second reward arriving before CheckNeedToSign runs replaces
            // the first one.
            if (BindPhoneWindow.IsOpen)
            {
                SignReward = SignEvent.iGetMoney;
            }
            else
            {
                ShowHallRotateWindow(SignEvent.iGetMoney);
            }
        }



        #endregion
        //银行界面
        public void ShowBankWindow()
        {
            // The prefab is loaded and instantiated only while the cached component is null; after
            // that the same object is reused, so its state carries over between openings.
            if (BankWindow == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/BankWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                // SetParent keeps the world position by default, which is why the transform and
                // the RectTransform are reset right after parenting.
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                // AddComponent on an active object runs the new component's Awake at once, before
                // this method goes on to the next line.
                BankWindow = winMgr.AddComponent<HNUIBankControl>();
            }
            // HNUIBankControl.Awake hides the new window, so it is shown here on every call.
            BankWindow.gameObject.SetActive(true);
        }
        //绑定手机界面
        public void ShowBindPhoneWindow(bool showCloseBtn)
        {
            // Only the reuse path calls SetActive(true); a new instance keeps whatever active
            // state the prefab was saved with.
            if (BindPhonePanel == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/BindPhoneWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                BindPhonePanel = winMgr.AddComponent<BindPhoneWindow>();
            }
            else
            {
                BindPhonePanel.gameObject.SetActive(true);
            }
            // Runs after both creation and reactivation, so every caller decides again whether the
            // close button is visible.
            BindPhonePanel.ShowCloseBtn(showCloseBtn);
        }

        //客服界面
        public void ShowCustomerWindow()
        {
            if (CustomerPanel == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/CustomerWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                CustomerPanel = winMgr.AddComponent<CustomerWindow>();
            }
            else
            {
                CustomerPanel.gameObject.SetActive(true);
            }

        }

        //兑换界面
        public void ShowExchangeWindow()
        {
            if (ExchangeWindow == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/ExchangeWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                // The open and close tween components are attached only when the object is first
                // built and then stay on it for every later opening.
                winMgr.AddComponent<UIOnEnableTween>();
                winMgr.AddComponent<UIOnDisableTween>();
                ExchangeWindow = winMgr.AddComponent<ExchangControl>();
            }
            else
            {
                ExchangeWindow.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Same load-once pattern as the other windows; the resource path UI/MnyExWidnow has to
        /// match the prefab's name exactly.
        /// </summary>
        public void MnyExWidnowShow()
        {
            if (mnyExWidnow == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/MnyExWidnow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                mnyExWidnow = winMgr.AddComponent<MnyExWindow>();
            }
            else
            {
                mnyExWidnow.gameObject.SetActive(true);
            }
        }
        //家族界面
        public void ShowFamilyWindow()
        {

            if (FamilyWindow == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/HallFamilyWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                winMgr.AddComponent<UIOnEnableTween>();
                winMgr.AddComponent<UIOnDisableTween>();
                FamilyWindow = winMgr.AddComponent<HallFamilyWindow>();
            }
            else
            {
                FamilyWindow.gameObject.SetActive(true);
            }

        }


        //游戏管理界面
        public void ShowGameManagerWindow()
        {
            // Unlike most windows here, SetActive(true) also runs right after creation, so this
            // window shows even if its prefab is saved inactive.
            if (GameManagerWindow == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/GameManagerPanel");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                GameManagerWindow = winMgr.AddComponent<GameManagerUI>();
            }
            GameManagerWindow.gameObject.SetActive(true);
        }
        //修改密码界面
        public void ShowModifyPassWindow()
        {
            if (ModifyPassPanel == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/ModifyPassWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                ModifyPassPanel = winMgr.AddComponent<ModifyPassWindow>();
            }
            else
            {
                ModifyPassPanel.gameObject.SetActive(true);
            }
        }
        //在线奖励界面
        public void ShowOnLineAwardWindow()
        {
            if (OnLineAwardWindow == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/OnLineWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                winMgr.AddComponent<UIOnEnableTween>();
                winMgr.AddComponent<UIOnDisableTween>();
                OnLineAwardWindow = winMgr.AddComponent<HallOnLineAward>();
            }
            else
            {
                OnLineAwardWindow.gameObject.SetActive(true);
            }

        }
        public void ShowAllAwardWindow()
        {
            // The mission info request goes out on every call, before the window is built or
            // reactivated, so new data is asked for each time it opens.
            HNSingleton<MissionLogic>.Instance.RequestInfo();
            if (allAward == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/AllAwardWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                winMgr.AddComponent<UIOnEnableTween>();
                winMgr.AddComponent<UIOnDisableTween>();
                allAward = winMgr.AddComponent<ClientPlat.HallRewardWindow>();
            }
            else
            {
                allAward.gameObject.SetActive(true);
            }


        }
        public void ShowRecordWindow()
        {
            // Record data is requested on every call; RecordControl broadcasts the reply as an
            // HNRecordEvent through the event centre.
            HNSingleton<RecordControl>.Instance.RequestRecordData();
            if (RecordWindow == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/Record");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                RecordWindow = winMgr.AddComponent<ClientPlat.HallRecordWindow>();
            }
            else
            {
                RecordWindow.gameObject.SetActive(true);
            }


        }
        public void ShowPayWindow()
        {
            // The UI select sound plays on every call, before the window is created or shown.
            HNSingleton<HNAudioResource>.Instance.PlayUISelect();
            if (PayWindow == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/payWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                PayWindow = winMgr.AddComponent<PayControl>();
            }
            // Activated on both paths, so a pay window saved inactive in its prefab still appears
            // on the first call.
            PayWindow.gameObject.SetActive(true);

        }
        private void OpenRechargeUrl()
        {
            // The address comes from WebConfig's GetRechargeURL and is handed to
            // Application.OpenURL, which opens it outside the game.
            string url = HNSingleton<WebConfig>.Instance.GetRechargeURL();
            Application.OpenURL(url);
        }
        /// <summary>
        /// 显示个人中心窗口
        /// </summary>
        public void ShowPersonalCenterWindow()
        {
            if(PersonalCenterPanel == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/PersonalCenterWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                PersonalCenterPanel = winMgr.AddComponent<PersonalCenterWindow>();
            }
            else
            {
                PersonalCenterPanel.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 显示排行窗口
        /// </summary>
        public void ShowRankWindow()
        {
            if(RankWindow == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/RankWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                // This window fetches its RectTransform with GetComponent and resets it through
                // UGUITools.ResetTransform instead of UtilsTool, unlike the other windows.
                RectTransform rt = winMgr.GetComponent<RectTransform>();
                UGUITools.ResetTransform(rt);
                UGUITools.ResetRectTransform(rt);
                RankWindow = winMgr.AddComponent<RankControl>();
            }
            // Activated after creation as well as on reuse.
            RankWindow.gameObject.SetActive(true);
        }

        /// <summary>
        /// 显示大转盘窗口
        /// </summary>
        public void ShowHallRotateWindow(int money)
        {
            if (RotateWindow == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/HallRotate");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                winMgr.AddComponent<UIOnEnableTween>();
                winMgr.AddComponent<UIOnDisableTween>();
                RotateWindow = winMgr.AddComponent<HallRotateControl>();
            }
            else
            {
                RotateWindow.gameObject.SetActive(true);
            }
            // Runs after both creation and reactivation, so the window always gets this call's
            // amount; ShowHallRotateWindow(300) passes 300 whether the window is new or reused.
            RotateWindow.InitData(money);
        }

        /// <summary>
        /// Does nothing when the rotate window has never been created.
        /// </summary>
        public void HideHallRotateWindow()
        {
            if (RotateWindow != null)
                RotateWindow.gameObject.SetActive(false);
        }

        /// <summary>
        /// 显示声音设置窗口
        /// </summary>
        public void ShowSoundSettingWindow()
        {
            if (SoundSettingWindow == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/SoundSettingWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                // Here the tweens go on the Content child instead of the root, and the
                // RectTransform is not reset, so the prefab's own layout is kept.
                winMgr.transform.FindChild("Content").gameObject.AddComponent<UIOnEnableTween>();
                winMgr.transform.FindChild("Content").gameObject.AddComponent<UIOnDisableTween>();
                SoundSettingWindow = winMgr.AddComponent<SystemSettingUI>();
            }
            else
            {
                SoundSettingWindow.gameObject.SetActive(true);
            }

        }

        /// <summary>
        /// 显示切换账号窗口
        /// </summary>
        public void ShowSwitchAccountWindow()
        {
            if (SwitchAccountPanel == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/SwitchAccountWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                // Like the sound settings window, this one only resets its transform and skips the
                // RectTransform reset.
                winMgr.AddComponent<UIOnEnableTween>();
                winMgr.AddComponent<UIOnDisableTween>();
                SwitchAccountPanel = winMgr.AddComponent<SwitchAccountWindow>();
            }
            // Activated on both the creation path and the reuse path.
            SwitchAccountPanel.gameObject.SetActive(true);
        }

        //公告界面
        public void ShowSysNoticeWindow()
        {
            if (SysNoticeWindow == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/SysNoticePanel");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                SysNoticeWindow = winMgr.AddComponent<SysNoticePanelControl>();
            }
            // Activated on both paths, so the notice window shows on every call.
            SysNoticeWindow.gameObject.SetActive(true);
        }

        /// <summary>
        /// 显示推广窗口
        /// </summary>
        public void ShowSpreadWindow()
        {
            if (SpreadWindow == null)
            {
                // The resource path UI/SpeadWindow has to match the prefab's name exactly for
                // Resources.Load to find it.
                GameObject winPrefab = Resources.Load<GameObject>("UI/SpeadWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                winMgr.AddComponent<UIOnEnableTween>();
                winMgr.AddComponent<UIOnDisableTween>();
                SpreadWindow = winMgr.AddComponent<SpreadUI>();
            }
            SpreadWindow.gameObject.SetActive(true);
        }

        /// <summary>
        /// 显示进入房间界面
        /// </summary>
        public void ShowEnterRoomWindow(UIGameItem selectGame)
        {
            // The window is built first if needed, and the selected game is then handed to
            // EnterRoomUI.ShowEnterRoomWindow; LoadEnterRoomWindow itself never calls SetActive on
            // a reused window.
            LoadEnterRoomWindow();
            EnterRoomUI.ShowEnterRoomWindow(selectGame);
        }

        /// <summary>
        /// 加载进入房间界面
        /// </summary>
        private void LoadEnterRoomWindow()
        {
            // Creation only: unlike the Show methods, nothing here activates an already built
            // window.
            if (EnterRoomUI == null)
            {
                GameObject winPrefab = Resources.Load<GameObject>("UI/EnterRoomWindow");
                GameObject winMgr = Object.Instantiate<GameObject>(winPrefab);
                winMgr.transform.SetParent(transform);
                UtilsTool.ResetTransform(winMgr.transform);
                UGUITools.ResetRectTransform((RectTransform)winMgr.transform);
                winMgr.AddComponent<UIOnEnableTween>();
                winMgr.AddComponent<UIOnDisableTween>();
                EnterRoomUI = winMgr.AddComponent<EnterRoomWindow>();
            }
        }
    }

}
