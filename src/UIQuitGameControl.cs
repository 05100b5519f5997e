/*
 * Runs the quit popup and recovery after a lost connection, and also steps the player into VIP and
 * expiring rooms by itself. The Escape key and the application quit request both go through the
 * popup, depending on the static RunState, which also remembers the state before it. Plaza and
 * room disconnect events start coroutines that reconnect the sockets, log in to the hall again,
 * wait for the game list, and then log in to the room and sit back down at TempDeskNo/TempSeat,
 * with each pass limited to a 30-second budget. Instance flags tie those coroutines to the event
 * handlers that finish their stages, and StopAllPorcess resets them. Start must run before any of
 * it, because it wires the buttons, hides the panel and registers the permanent listeners.
 */
using ClientPlat;
using DG.Tweening;
using EventHandleModel;
using HallEvent;
using HallUI;
using ShareData;
using System;
using System.Collections;
using System.Collections.Generic;
using Tools;
using UnityEngine;
using UnityEngine.UI;

public class UIQuitGameControl : MonoBehaviour
{
    //重连大厅服务器的时间限制
    private const float ReConnect_TimeOut_Limit = 30.0f;//单位:秒

    //临时桌号
    public int TempSeat;
    /// <summary>
    /// Seat that HandlerRoomLoginEvent asks for again after a room reconnect. EnterVipDesk writes
    /// both values when it picks an empty seat, and HandlerUserSitEvent compares the server's seat
    /// against them.
    /// </summary>
    public int TempDeskNo;

    //是否退出游戏
    public static bool IsQuitGame = false;

    //是否准备退出
    static bool isQuiting = false;

    //是否正在进行弹出退出框的动作
    bool isDoScaleing = false;

    //是否正在显示退出按钮
    bool isShowQuitUI = false;

    //是否正在重连大厅
    bool PlatIsReConnecting = false;

    //大厅重连超时
    bool PlatReConectTimeOut = false;

    //是否正在重连大厅
    bool RoomIsReConnecting = false;

    //房间重连超时
    bool RoomReConnectTimeOut = false;

    //是否得到游戏列表
    bool GameListComeOver = false;

    //当前运行状态
    static GameRunState CurrentRunState;

    //之前状态
    static GameRunState LastRunState;


    //游戏退出面板
    Transform GameQuitContent;
    //大厅退出内容
    Transform HallQuitContent;

    //大厅重新登录是否成功
    bool HallLoginIsSucess = false;
    /// <summary>
    /// CheckPlatConnect's re-login wait polls this flag together with HallLoginIsSucess.
    /// HandlerHallLoginEvent sets success and clears this flag.
    /// </summary>
    bool HallLoginIsFail = false;
    /// <summary>
    /// Reset to 0 at the start of each re-login stage and incremented on every failed hall login
    /// result.
    /// </summary>
    int LoginCount = 0;

    /// <summary>
    /// The most recently awakened instance overwrites this, so other scripts reach only that one.
    /// </summary>
    public static UIQuitGameControl Instance = null;

    //游戏运行状态
    public static GameRunState RunState
    {
        get
        {
            return CurrentRunState;
        }
        // Moves the old value into LastRunState before storing the new one, so SwitchState can
        // compare the two; setting the same state twice makes both equal.
        set
        {
            LastRunState = CurrentRunState;
            CurrentRunState = value;
            HNLogger.Log("设定游戏运行状态:" + value, null, null);
        }
    }

    /*---------------------------------------------------*/

    void Awake()
    {
        // Set in Awake so that other components can reach it from their own Start, which runs
        // after every Awake.
        Instance = this;
    }

    //是否暂停
    long PauseTime = 0;
    /// <summary>
    /// Threshold in whole seconds. OnApplicationPause truncates the elapsed pause before it
    /// compares.
    /// </summary>
    int PauseTimeout = 2;


    //进入vip房间是否出错
    bool EnterRoomError = false;
    /// <summary>
    /// EnterVipDesk resets both flags and polls them; HandlerRoomConnect, HandlerRoomLogin and
    /// HandlerRoomDeskInfoComeEvent set them.
    /// </summary>
    bool EnterRoomFinished = false;

    /// <summary>
    /// Result of CheckDownGameResource. The DownOver/DownError callbacks fill these in, or the
    /// method does when nothing needs downloading, and the callers read IsSuccessDown afterwards.
    /// </summary>
    bool IsDownOver;
    bool IsSuccessDown;

    /// <summary>
    /// The child paths must match the panel's hierarchy: a missing one makes FindChild return null
    /// and the chained GetComponent call throws. Both quit buttons lead to QuitGame, but the two
    /// ReturnHall buttons differ: the in-game one asks for confirmation, the hall one only closes.
    /// </summary>
    void FindChild()
    {
        transform.FindChild("CloseButton").GetComponent<Button>().onClick.AddListener(Close);

        //游戏退出内容
        GameQuitContent = transform.FindChild("Content/GameQuitContent");
        //退出游戏
        GameQuitContent.FindChild("QuitGameButton").GetComponent<Button>().onClick.AddListener(QuitGame);
        //返回游戏
        GameQuitContent.FindChild("ReturenGame").GetComponent<Button>().onClick.AddListener(Close);
        //返回房间
        GameQuitContent.FindChild("ReturnHall").GetComponent<Button>().onClick.AddListener(GameReturnHall);

        //大厅退出内容
        HallQuitContent = transform.FindChild("Content/HallQuitContent");
        //退出游戏
        HallQuitContent.FindChild("QuitHallButton").GetComponent<Button>().onClick.AddListener(QuitGame);
        //切换帐号
        HallQuitContent.FindChild("SwitchAccount").GetComponent<Button>().onClick.AddListener(SwitchAccount);
        //返回
        HallQuitContent.FindChild("ReturnHall").GetComponent<Button>().onClick.AddListener(HallReturnHall);

    }

    /// <summary>
    /// FindChild must come first, because ShowButtons later needs the two content transforms. Close
    /// then hides the panel at scale zero, so Update keeps running for the Escape key.
    /// </summary>
    void Start()
    {
        FindChild();

        Close();

        AddEventListen();
    }


    #region 事件处理

    // Update is called once per frame
    void Update()
    {
        // Escape acts as one step back. In game, or on the game list, it opens the popup. On the
        // room list it goes to the game list and on the desk list to the room list. In other hall
        // states it does nothing. Without a HallUIControl it quits at once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isInGame)
            {
                ShowQuitUI();
            }
            else if (HallUIControl.Instance != null)
            {
                switch (RunState)
                {
                    //游戏列表
                    case GameRunState.InGameList:
                        ShowQuitUI();
                        break;

                    //房间列表
                    case GameRunState.InRoomList:
                        HallUIControl.Instance.ShowGameList(); 
                        break;

                    //桌子列表
                    case GameRunState.InDeskList:
                        HallUIControl.Instance.ShowRoomList(); 
                        break;
                }
            }
            else
            {
                QuitGame();
            }
        }
    }

    //显示之前的面板
    public void ShowHall()
    {
        // Unlike Escape, this shows the panel that matches the current state again instead of
        // going up one level.
        if (HallUIControl.Instance != null)
        {
            switch (RunState)
            {
                //游戏列表
                case GameRunState.InGameList:
                    HallUIControl.Instance.ShowGameList();
                    break;

                //房间列表
                case GameRunState.InRoomList:
                    HallUIControl.Instance.ShowRoomList();
                    break;

                    //桌子列表
                case GameRunState.InDeskList:
                    HallUIControl.Instance.ShowDeskList();
                    break;
            }
        }
        else
        {
            Debug.LogError("HallUIControl.Instance == null");
        }
    }
    #endregion


    #region 退出操作

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        // Clicks are ignored while the show tween is still scaling. Clearing IsQuitGame makes a
        // later OnApplicationQuit show the popup again instead of letting the quit through.
        if (isDoScaleing)
        {
            return;
        }

        IsQuitGame = false;

        isShowQuitUI = false;

        Hide();
    }

    /// <summary>
    /// 游戏返回大厅
    /// </summary>
    public void GameReturnHall()
    {
        // The popup closes before the confirmation box opens; only a confirmation calls
        // gameReturnHall.
        if (isDoScaleing)
        {
            return;
        }

        HNLogger.Log("从游戏退出，返回大厅", null, null);

        Close();

        UIShowBox.Instance.ShowBoxMsg("您确认要退出游戏吗?", gameReturnHall, null, false);
    }

    /// <summary>
    /// StopAllCoroutines must run before QuitGameProcess: it ends any reconnect coroutines, and
    /// running it afterwards would also kill the DoQuit coroutine just started. With a hall the
    /// Hall scene is loaded; otherwise the whole application quits.
    /// </summary>
    public void gameReturnHall()
    {
        Close();

        StopAllCoroutines();

        QuitGameProcess();

        if (GameListAdapter.isWithHall)
        {
            TransitionalSence.LoadLevel("Hall", false);
        }
        else
        {
            QuitGame();
        }
    }

    //上桌退出游戏
    void QuitGameProcess()
    {
        StartCoroutine(DoQuit());
    }

    /// <summary>
    /// The service reference is read before ClearClient, which drops the service's consumer but is
    /// still followed by calls on the service itself. Unless the desk is dissolved, it sends leave
    /// and force-quit requests and waits 2 seconds before closing the room.
    /// </summary>
    IEnumerator DoQuit()
    {
        GameAdapter.ISocketSevice sevice = HNSingleton<GameListAdapter>.Instance.GetSocketSevice();

        ClearClient();

        if (sevice != null)
        {
            if(!sevice.IsDissolved)
            {
                sevice.RequestLeaveUp();
                sevice.RequestForceQuit();
                yield return new WaitForSeconds(2.0f); 
            }
            sevice.CloseRoom();
        }
    }



    /// <summary>
    /// 清理客户端
    /// </summary>
    public void ClearClient()
    {
        // Clears the event center, destroys the socket consumer if one exists, and clears the
        // service's consumer slot either way. It then empties the room and user caches, so room
        // and seat lookups start from nothing.
        if (HNBehaviourSingleton<EventCenter>.Instance != null)
        {
            HNBehaviourSingleton<EventCenter>.Instance.Clear();
        }

        GameAdapter.ISocketSevice sevice = HNSingleton<GameListAdapter>.Instance.GetSocketSevice();
        if (sevice != null)
        {
            GameAdapter.ISocetConsumercs consumer = sevice.GetConsumercs();
            if (consumer != null)
            {
                HNLogger.Log("清理客户端", "UIQuitGameControl", "GameReturnHall");
                consumer.DestroySelf();
            }
            else
            {
                HNLogger.Log("客户端已经被清理", "UIQuitGameControl", "GameReturnHall");
            }

            sevice.ClearConsumercs();
        }

        HNSingleton<RoomInfoModule>.Instance.Clear(); 
        HNSingleton<UserInfoModule>.Instance.ClearUser();
    }

    /// <summary>
    /// 大厅返回
    /// </summary>
    public void HallReturnHall()
    {
        // Only closes the popup, and it too is ignored while the tween runs.
        if (isDoScaleing)
        {
            return;
        }

        Close();
    }


    /// <summary>
    /// 程序退出
    /// </summary>
    public void OnApplicationQuit()
    {
        // Unity calls this on a quit request, and Application.CancelQuit cancels that request. On
        // the login screen the quit goes ahead. With a hall the popup is shown instead. Without a
        // hall it leaves the room and calls QuitGame, whose own quit request comes back here with
        // IsQuitGame set and is let through.
        HNLogger.Log("程序正在退出.....", null, null);

        if (!IsQuitGame)
        {
            //如果是在登录界面，就还原
            if (CurrentRunState == GameRunState.InLogin)
            {
                return;
            }

            Application.CancelQuit();


            if (GameListAdapter.isWithHall)
            {
                HNLogger.Log("弹出退出提示框", null, null);
                ShowQuitUI();
            }
            else
            {
                QuitGameProcess();

                IsQuitGame = true;
                QuitGame();
            }
        }
        else
        { 
            QuitGame();
        }
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void QuitGame()
    {
        // IsQuitGame is set before the isQuiting check, so any later OnApplicationQuit lets the
        // quit continue. The static isQuiting means the sockets are freed and Application.Quit is
        // requested at most once per process. The hall build frees both hall sockets; the
        // standalone build frees only PCRoomSocket.
        if (isDoScaleing)
        {
            return;
        }

        HNLogger.Log("退出游戏", "UIQuitGameControl", "QuitGame");

        IsQuitGame = true;

        if (isQuiting)
        {
            return;
        }

        if (GameListAdapter.isWithHall)
        {
            RoomSocket.Free();
            PlatFormSocket.Free();
        }
        else
        {
            PCRoomSocket.Free();
        }

        Application.Quit();
        Loom.AbortRunningThreads();

        isQuiting = true;

        HNLogger.Quit();
    }

    /// <summary>
    /// 显示退出界面
    /// </summary>
    public void ShowQuitUI()
    {
        // Repeated Escape presses don't restart the tween, because only Close clears isShowQuitUI.
        if (isShowQuitUI)
        {
            return;
        }

        isShowQuitUI = true;

        HNLogger.Log("显示退出游戏提示", "UIQuitGameControl", null);

        ShowButtons();

        ShowTween();
    }

    //根据运行状态显示退出内容
    void ShowButtons()
    {
        // Exactly one of the two contents is shown: the game content only in the InGame state, the
        // hall content in any other.
        if (isInGame)
        {
            HallQuitContent.gameObject.SetActive(false);
            GameQuitContent.gameObject.SetActive(true);
        }
        else
        {
            HallQuitContent.gameObject.SetActive(true);
            GameQuitContent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True only for InGame; room and desk lists count as not in game.
    /// </summary>
    public bool isInGame
    {
        get
        {
            return RunState == GameRunState.InGame;
        }
    }

    /// <summary>
    /// True for the desk list only, not the room list.
    /// </summary>
    public bool IsInRoom
    {
        get
        {
            return RunState == GameRunState.InDeskList;
        }
    }

    #endregion

    #region 界面动画

    /// <summary>
    /// OnComplete callback of ShowTween; until it runs, Close, QuitGame and the return and
    /// switch-account buttons do nothing.
    /// </summary>
    void DoScaleFinish()
    {
        isDoScaleing = false;
    }

    /// <summary>
    /// Scales from the current scale, zero after Hide, to 1 over one second with an elastic ease,
    /// and blocks the button actions until the tween finishes.
    /// </summary>
    public void ShowTween()
    {
        isDoScaleing = true;

        transform.DOScale(new Vector3(1, 1, 1), 1.0f).SetEase(Ease.OutElastic).OnComplete(DoScaleFinish);
    }

    /// <summary>
    /// Shrinks the panel instead of deactivating it, so the component's Update and coroutines keep
    /// running.
    /// </summary>
    void Hide()
    {
        transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// True when the state went from any hall list to InLogin. For example Last=InRoomList with
    /// Current=InLogin gives true, while Last=InGame with Current=InLogin gives false.
    /// HandlerPlatDisconnectEvent uses it to ignore the plaza drop that comes with switching
    /// accounts.
    /// </summary>
    public bool SwitchState()
    {
        bool x1 = (LastRunState == GameRunState.InRoomList || LastRunState == GameRunState.InDeskList || LastRunState == GameRunState.InGameList);
        bool x2 = CurrentRunState == GameRunState.InLogin;
        return x1 && x2;
    }

    #endregion

    #region 连接处理

    //注册事件监听
    void AddEventListen()
    {
        // Both handlers listen to the same connect event, and each one keeps only its own socket
        // type: plaza here, room on the next line.
        HNBehaviourSingleton<EventCenter>.Instance.AddEventListenerPermanently((Enum)HNHallEventID.Hall_Connect_Event, HandlerPlatDisconnectEvent);
        HNBehaviourSingleton<EventCenter>.Instance.AddEventListenerPermanently((Enum)HNHallEventID.Hall_Connect_Event, HandlerRoomDisconnectEvent);


        HNBehaviourSingleton<EventCenter>.Instance.AddEventListenerPermanently((Enum)HNHallEventID.Room_User_Up_Event, HandlerUserUpEvent);

        HNBehaviourSingleton<EventCenter>.Instance.AddEventListenerPermanently((Enum)HNHallEventID.Hall_QuitGame_Event, HanderQuitGameEevent);


        HNBehaviourSingleton<EventCenter>.Instance.AddEventListenerPermanently((Enum)HNHallEventID.HallCutRoom_Event, HandlerCutVipRoomInfoEvent);
    }

    /// <summary>
    /// Reacts only when the standing user is this player, the player is in game and the room socket
    /// is still connected. VIP desks are left alone; otherwise a box offers gameReturnHall.
    /// </summary>
    void HandlerUserUpEvent(IEvent evt)
    {
        HNRoomUserUpEvent eventData = evt as HNRoomUserUpEvent;

        //自己被请离桌子
        if (eventData.UserID == HNSingleton<PersonalData>.Instance.UserInfo.UserID && this.isInGame && RoomSocket.Instance.isConnected)
        {
            //取得客户端
            var consumer = RoomSocket.Instance.GetConsumercs();
            if (consumer != null)
            {
                string tip = "系统请您离开房间";

                if (consumer.IsVipDesk)
                {
                    return;
                }

                UIShowBox.Instance.ShowBoxMsg(tip, gameReturnHall, null, true);
            }
        }
    }

    /// <summary>
    /// Used only in the standalone build; with a hall this event is ignored.
    /// </summary>
    void HanderQuitGameEevent(IEvent evt)
    {
        if (!GameListAdapter.isWithHall)
        {
            QuitGameProcess();
            QuitGame();
            HNLogger.Log("退出程序", "UIQuitGameControl", "HanderQuitGameEevent");
        }
    }
    //平台断线
    void HandlerPlatDisconnectEvent(IEvent evt)
    {
        // The login flags are cleared first, so ReConnectPlat's "already logged in" check can't
        // stop the run that follows.
        HNHallConnectEvent eventData = evt as HNHallConnectEvent;
        if (eventData.Type != Common.HNSocketType.HNCoreSocket_PLAZA)
        {
            return;
        }

        //刷新大厅登录状态
        if (!eventData.ConnectState)
        {
            HNSingleton<PersonalData>.Instance.HallConnectState = false;
            PlatFormSocket.Instance.LoginState = false;
            HNLogger.Log("重置个人大厅登录状态和大厅服务器连接状态为false", "UIQuitGameControl", "HandlerPlatDisconnectEvent");

            //对大厅的特殊处理
            //1.如果正在游戏中，不做处理
            //2.如果正在重连大厅服务器，就不做处理
            if (this.isInGame || this.IsInRoom || this.PlatIsReConnecting)
            {
                return;
            }

            //如果没有准备好连接服务器
            if (!PlatFormSocket.Instance.Ready)
            {
                TextTip.Instance.StartHide();
                UIShowBox.Instance.ShowBoxMsg("无法连接服务器!", QuitGame, null, true);
                return;
            }

            //正在切换账号中.大厅断线不做处理
            if (this.SwitchState())
            {
                HNLogger.Log("正在切换帐号中.大厅断线不做处理", "UIQuitGameControl", "HandlerPlatDisconnectEvent");
                return;
            }


            //连接大厅服务器重连超时
            if (this.PlatReConectTimeOut)
            {
                return;
            }

            //正在房间或者游戏中
            if (this.IsInRoom || this.isInGame)
            {
                HNLogger.Log("正在房间或者游戏中.大厅断线不做处理", "UIQuitGameControl", "HandlerPlatDisconnectEvent");
                return;
            }

            ReConnectPlat();
        }
    }

    /// <summary>
    /// Returns early when the hall is both connected and logged in, or while a run is already
    /// active. Otherwise it clears the timeout flag and starts CheckPlatConnect.
    /// </summary>
    public void ReConnectPlat()
    {
        if (PlatFormSocket.Instance.isConnected && HNSingleton<PersonalData>.Instance.HallConnectState)
        {
            HNLogger.Log("大厅已经处于登录状态", "UIQuitGameControl", "ReConnectPlat");
            return;
        }

        if (PlatIsReConnecting)
        {
            return;
        }

        this.PlatReConectTimeOut = false;
        StartCoroutine(this.CheckPlatConnect());
    }

    /// <summary>
    /// Works in stages that share one duration: reconnect the socket, wait for LoginState, log in
    /// again, then wait for the game list. The time is added up across stages and not reset, so if
    /// 25 seconds go to connecting, the later stages have 5 left. Any stage that times out sets
    /// PlatReConectTimeOut and quits unless the player is in game.
    /// </summary>
    public IEnumerator CheckPlatConnect()
    {
        HNLogger.Log("开始处理大厅断线重连", "UIQuitGameControl", "CheckPlatConnect");

        float duration = 0.0f;
        // The flag is set here and not in ReConnectPlat, so CheckConnectRoom's direct call also
        // counts as a run.
        this.PlatIsReConnecting = true;

        //检测连接
        while (!PlatFormSocket.Instance.isConnected && duration < ReConnect_TimeOut_Limit)
        {
            TextTip.Instance.ShowTipWithoutTween("正在重连大厅服务器...");

            //等待连接
            while (PlatFormSocket.Instance.isConnecting && duration < ReConnect_TimeOut_Limit)
            {
                yield return new WaitForEndOfFrame();
                // Only frames spent while the socket reports connecting are added to duration. The
                // 2-second pause before each retry below is not counted.
                duration = duration + Time.deltaTime;
            }

            // It retries only when the socket is idle, so a pending connect attempt is never
            // doubled.
            if (!PlatFormSocket.Instance.isConnecting && !PlatFormSocket.Instance.isConnected)
            {
                yield return new WaitForSeconds(2.0f);
                PlatFormSocket.Instance.ConnectSever();
            }
        }

        if (duration >= ReConnect_TimeOut_Limit)
        {
            this.PlatReConectTimeOut = true;

            HNLogger.Log("连接 大厅服务器重连超时 duration:" + duration);

            //非游戏中才返回登录界面
            if (!this.isInGame)
            {
                TextTip.Instance.ShowTip("重连大厅服务器超时，程序将自动退出");
                QuitGame();
            }
            yield break;
        }


        //检查校验码
        if (PlatFormSocket.Instance.isConnected && !PlatFormSocket.Instance.LoginState)
        {
            TextTip.Instance.ShowTipWithoutTween("正在获取大厅服务器校验码...");

            while (PlatFormSocket.Instance.isConnected && !PlatFormSocket.Instance.LoginState && duration < ReConnect_TimeOut_Limit)
            {
                yield return new WaitForEndOfFrame();
                duration = duration + Time.deltaTime;
            }

            if (duration >= ReConnect_TimeOut_Limit)
            {
                this.PlatReConectTimeOut = true;

                HNLogger.Log("未获取校验码 大厅服务器重连超时 duration:" + duration);

                //非游戏中才返回登录界面
                if (!this.isInGame)
                {
                    TextTip.Instance.ShowTip("重连大厅服务器超时，程序将自动退出");
                    QuitGame();
                }
                yield break;
            }
        }


        //检查登录状态
        if (PlatFormSocket.Instance.isConnected && PlatFormSocket.Instance.LoginState && !HNSingleton<PersonalData>.Instance.HallConnectState && duration < ReConnect_TimeOut_Limit)
        {
            HallLoginIsFail = false;
            HallLoginIsSucess = false;
            LoginCount = 0;

            //处理登录事件
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.Hall_LoginHall_Event, HandlerHallLoginEvent);
            
            //重登
            ReLoginHal();

            //等待
            while (!(HallLoginIsFail || HallLoginIsSucess) && duration < ReConnect_TimeOut_Limit)
            {
                yield return new WaitForEndOfFrame();
                duration = duration + Time.deltaTime;
            }

            //超时
            if (duration >= ReConnect_TimeOut_Limit)
            {
                this.PlatReConectTimeOut = true;
                this.PlatIsReConnecting = false;

                HNLogger.Log("未成功登录 大厅服务器重连超时 duration:" + duration);

                //非游戏中才返回登录界面
                if (!this.isInGame)
                {
                    TextTip.Instance.ShowTip("重连大厅服务器超时，程序将自动退出");
                    QuitGame();
                }
                yield break;
            }


            //重登陆成功 等待游戏列表
            while (HallLoginIsSucess && GameListComeOver == false && duration < ReConnect_TimeOut_Limit)
            {
                yield return new WaitForEndOfFrame();
                duration = duration + Time.deltaTime;
            }
            //超时
            if (duration >= ReConnect_TimeOut_Limit)
            {
                this.PlatReConectTimeOut = true;
                this.PlatIsReConnecting = false;

                HNLogger.Log("未获取游戏列表 大厅服务器重连超时 duration:" + duration);

                //非游戏中才返回登录界面
                if (!this.isInGame)
                {
                    TextTip.Instance.ShowTip("重连大厅服务器超时，程序将自动退出");
                    QuitGame();
                }
                yield break;
            }
        }
        

        //处理大厅断线重连完毕
        this.PlatIsReConnecting = false;

        HNLogger.Log("大厅断线重连处理完毕!", "UIQuitGameControl", "CheckPlatConnect");
    }

    /// <summary>
    /// 登录大厅
    /// </summary>
    void ReLoginHal()
    {
        // Logs in again with the stored login name and the hashed password from PersonalData. The
        // player doesn't type anything.
        TextTip.Instance.ShowTipWithoutTween("正在重新登录大厅服务器");

        string LoginName = HNSingleton<PersonalData>.Instance.UserInfo.LoginName;
        string Password = HNSingleton<PersonalData>.Instance.UserInfo.MD5PassWord;

        PlatFormSocket.Instance.Login(LoginName, Password);
    }

    /// <summary>
    /// On success it swaps listeners: it resets GameListComeOver, listens for the game list, stops
    /// listening for login results, and requests the list. On failure it sends the login again at
    /// once, unless the timeout flag is already set. In that case it stops everything and goes back
    /// to the hall if in game, or to the login screen if not.
    /// </summary>
    void HandlerHallLoginEvent(IEvent evt)
    {
        HNLoginHallNoticeEvent eventData = evt as HNLoginHallNoticeEvent;

        HNLogger.Log("收到大厅登录结果:" + eventData.IsSuccess, "UIQuitGameControl", "HandlerHallLoginEvent");

        if (eventData.IsSuccess)
        {
            HallLoginIsSucess = true;
            HallLoginIsFail = false;

            TextTip.Instance.ShowTipWithoutTween("成功重连大厅服务器"); 

            //发送大厅获取游戏列表请求
            GameListComeOver = false;
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.Hall_RequestGameListFinished_Event, HandlerHallRequestGameListFinishedEvent);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.Hall_LoginHall_Event, HandlerHallLoginEvent);
            PlatFormSocket.Instance.RequestGameListInfo();
        }
        else
        {
            LoginCount++;
            //如果超时了
            if (PlatReConectTimeOut)
            {
                StopAllPorcess();

                if (isInGame)
                {
                    TextTip.Instance.ShowTip("重连游戏失败,将自动返回大厅界面");
                    gameReturnHall();
                }
                else
                {
                    TextTip.Instance.ShowTip("重连大厅失败,将自动返回登录界面");
                    //返回登录界面
                    SwitchAccount();
                }
            }
            else
            {
                ReLoginHal();
            }
        }
    }

    /// <summary>
    /// Stops every coroutine on this component, including a running DoQuit, and cancels pending
    /// Invoke calls such as the delayed StartReConnectRoom. It resets the reconnect and login
    /// flags, but not GameListComeOver, the room-entry flags or any registered listener.
    /// </summary>
    void StopAllPorcess()
    {
        this.StopAllCoroutines();
        this.CancelInvoke();

        PlatIsReConnecting = false;
        RoomIsReConnecting = false;
        RoomReConnectTimeOut = false;
        PlatReConectTimeOut = false;
        HallLoginIsFail = false;
        HallLoginIsSucess = false;
    }

    /// <summary>
    /// One-shot: the listener removes itself after the first list arrives, and the wait loop in
    /// CheckPlatConnect ends on the flag.
    /// </summary>
    void HandlerHallRequestGameListFinishedEvent(IEvent evt)
    {
        GameListComeOver = true;
        HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.Hall_RequestGameListFinished_Event, HandlerHallRequestGameListFinishedEvent);
        TextTip.Instance.ShowTip("重新获取游戏列表完成!");
    }
    //房间断线
    void HandlerRoomDisconnectEvent(IEvent evt)
    {
        // A room drop on the game or room list needs no action. In any other state, desk list and
        // in game included, a lost connection starts a room reconnect.
        HNHallConnectEvent eventData = evt as HNHallConnectEvent;
        if (eventData.Type != Common.HNSocketType.HNCoreSocket_ROOM)
        {
            return;
        }

        if (RunState == GameRunState.InGameList || RunState == GameRunState.InRoomList)
        {
            return;
        }

        if (!eventData.ConnectState)
        {
            StartReConnectRoom();
        }
    }

    /// <summary>
    /// The name is also passed as a string to Invoke in OnApplicationPause, so renaming it breaks
    /// that call. The plaza flags are cleared too, so the nested CheckPlatConnect is not turned
    /// away.
    /// </summary>
    public void StartReConnectRoom()
    {
        if (RoomIsReConnecting)
        {
            return;
        }

        RoomReConnectTimeOut = false;
        PlatReConectTimeOut = false;
        PlatIsReConnecting = false;
        //开始重连
        StartCoroutine(CheckConnectRoom());
    }

    /// <summary>
    /// The plaza run goes first and is awaited inline. Only when the hall is both connected and
    /// logged in does the room reconnect follow.
    /// </summary>
    IEnumerator CheckConnectRoom()
    {
        RoomIsReConnecting = true;

        //检测大厅是否已经连接
        if (!PlatFormSocket.Instance.isConnected)
        {
            yield return StartCoroutine(CheckPlatConnect());
        }

        //连接大厅服务器进度完成以后，进行房间重连
        GameAdapter.ISocketSevice sevice = HNSingleton<GameListAdapter>.Instance.GetSocketSevice();
        // When the hall is not logged in, it stops and quits. When the login flag is still true
        // but the plaza socket is down, the room service is checked and a disconnected one sends
        // the player back to the hall.
        if (PlatFormSocket.Instance.isConnected && HNSingleton<PersonalData>.Instance.HallConnectState)
        {
            yield return StartCoroutine(ReConnectRoom());
        }
        else if (!HNSingleton<PersonalData>.Instance.HallConnectState)
        {
            HNLogger.Log("登录大厅服务器失败");
            StopAllPorcess();

            TextTip.Instance.ShowTip("重连大厅服务器失败,将自动退出游戏");
            QuitGame();
        }
        else if (!sevice.isConnected)
        {
            TextTip.Instance.ShowTip("重连房间服务器失败,将自动返回登录界面");
            yield return new WaitForSeconds(1.0f);
            StopAllPorcess();

            gameReturnHall();
        }

        // Cleared as soon as the socket stage ends; the room login and the re-sit go on through
        // HandlerRoomLoginEvent and HandlerUserSitEvent.
        RoomIsReConnecting = false;
    }

    //开始重连房间服务器
    IEnumerator ReConnectRoom()
    {
        // Same loop shape as the plaza reconnect, with a 1-second pause before each retry and its
        // own 30-second budget. On success it only registers the room login listener, and the
        // login result drives what happens next.
        float duration = 0;
        while (!RoomSocket.Instance.isConnected && duration < ReConnect_TimeOut_Limit)
        {
            TextTip.Instance.ShowTipWithoutTween("正在重连房间服务器...");

            //等待连接成功
            while (RoomSocket.Instance.isConnecting && duration < ReConnect_TimeOut_Limit)
            {
                yield return new WaitForEndOfFrame();
                duration = duration + Time.deltaTime;
            }

            //重连
            if (!RoomSocket.Instance.isConnecting && !RoomSocket.Instance.isConnected)
            {
                yield return new WaitForSeconds(1.0f);
                RoomSocket.Instance.ReConnect();
            }
        }


        if (RoomSocket.Instance.isConnected)
        {
            // Registered with the extra true argument and removed later with
            // RemoveEventListenerPermanently in HandlerRoomLoginEvent.
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.Room_Login_Event, HandlerRoomLoginEvent, true);

            if (this.isInGame)
            {
                HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.Room_UserSit_Event, HandlerUserSitEvent);
            }
        }
        else
        {
            RoomReConnectTimeOut = true;
            TextTip.Instance.ShowTip("重连服务器超时,将自动返回大厅");
            yield return new WaitForSeconds(1.0f);
            StopAllPorcess();

            gameReturnHall();
        }
    }

    /// <summary>
    /// One-shot handler. After a successful room login in game it asks to sit at
    /// TempDeskNo/TempSeat again with an empty password; outside a game it only shows a tip. A
    /// failed login sends the player back to the hall.
    /// </summary>
    void HandlerRoomLoginEvent(IEvent evt)
    {
        HNRoomLoginEvent eventData = evt as HNRoomLoginEvent;

        HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListenerPermanently((Enum)HNHallEventID.Room_Login_Event, HandlerRoomLoginEvent);

        if (RoomSocket.Instance.isConnected && eventData.IsSuccess)
        {
            RoomIsReConnecting = false;
            RoomReConnectTimeOut = false;

            if (this.isInGame)
            {
                TextTip.Instance.ShowTipWithoutTween("正在重新坐下...");

                HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.Room_UserSitError_Event, HandlerUserSitErrorEvent);
                HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.Room_UserSit_Event, HandlerUserSitEvent);

                RoomSocket.Instance.RequestSit(TempDeskNo, TempSeat, string.Empty);
            }
            else
            {
                TextTip.Instance.ShowTip("成功重连房间服务器", 5f);
            }
        }
        else
        {
            TextTip.Instance.ShowTip("重连服务器失败,将自动返回大厅", 3f);
            this.StopAllPorcess();

            gameReturnHall();
        }
    }



    /// <summary>
    /// Only this player's own sit event counts. A seat that differs from TempDeskNo/TempSeat is
    /// only logged. In game with a service, it asks the server for game info, ends the reconnect
    /// and removes both sit listeners. Otherwise the sit came from normal desk entry and the game
    /// scene is launched.
    /// </summary>
    void HandlerUserSitEvent(IEvent evt)
    {
        HNRoomUserSitEvent eventData = evt as HNRoomUserSitEvent;

        if (eventData.UserID == HNSingleton<PersonalData>.Instance.UserInfo.UserID)
        {
            //坐下的信息不一致
            if (eventData.LogicSeat != TempSeat || eventData.DeskNo != TempDeskNo)
            {
                string Tip = string.Format("坐下位置不一致,TempDeskNo:{0},TempSeat:{1}",TempDeskNo,TempSeat);

                HNLogger.Log(Tip, "UIQuitGameControl", "HandlerUserSitEvent");
            }


            //请求游戏信息
            //发送进入游戏信息
            GameAdapter.ISocketSevice sevice = HNSingleton<GameListAdapter>.Instance.GetSocketSevice();
            if (this.isInGame && sevice != null)
            {
                sevice.SendGameInfo();

                TextTip.Instance.ShowTip("成功重连房间服务器");

                this.StopAllPorcess();

                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.Room_UserSitError_Event, HandlerUserSitErrorEvent);
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.Room_UserSit_Event, HandlerUserSitEvent);

            }
            else
            {
                LaunchGame();
            }
        }
    }

    /// <summary>
    /// Failing to sit again ends the reconnect. Only an in-game player is sent back to the hall;
    /// both sit listeners are removed either way.
    /// </summary>
    void HandlerUserSitErrorEvent(IEvent evt)
    {
        TextTip.Instance.ShowTip("重新坐下失败,将自动返回大厅");

        this.StopAllPorcess();

        if (this.isInGame)
        {
            gameReturnHall();
        }

        HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.Room_UserSitError_Event, HandlerUserSitErrorEvent);
        HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.Room_UserSit_Event, HandlerUserSitEvent);
    }
    #endregion

    #region 房间内
    //启动游戏
    public void LaunchGame()
    {
        // The TextTip stays up until StartGame hides it, after the 2-second delay.
        TextTip.Instance.ShowTip("正在启动游戏,请稍后..."); 

        //设定游戏的socket
        StartCoroutine(WaitForStartGame(2.0f));
    }

    /// <summary>
    /// Stops background downloads, points GameListAdapter at RoomSocket so the game scene uses the
    /// room connection, and preloads the room's loading-icon bundle before waiting.
    /// HallUIControl.CurrunRoom must already be set; EnterVipDesk and AutoEnterNormalDesk set it.
    /// </summary>
    public IEnumerator WaitForStartGame(float time)
    {
        AssetsManager.AssetAutoDown.Instance.StopAutoDown();

        HNSingleton<GameListAdapter>.Instance.SetSocketSevice(RoomSocket.Instance);

        //加载桌面loading图片资产
        IRoomInfo room = HallUIControl.Instance.CurrunRoom;
        int NameId = (int)room.NameID; 
        string LoadBundle = AssetBundleStr.GetGameLoadingIconBundle(NameId);
        HNSingleton<ResourceCacheManager>.Instance.LoadAsset(LoadBundle);

        //延时发送标志
        yield return new WaitForSeconds(time);

        StartGame();
    }

    /// <summary>
    /// The scene name is the room's NameID in decimal; for example NameID 123 loads the scene "123"
    /// through the transition scene.
    /// </summary>
    void StartGame()
    {
        TextTip.Instance.StartHide();

        IRoomInfo room = HallUIControl.Instance.CurrunRoom;
        uint NameID = room.NameID;
        string LevelName = NameID.ToString();
        string tip = string.Format("加载游戏场景,NameId:{0},levelname:{1}", NameID, LevelName);

        HNLogger.Log(tip, "UIQuitGameControl", "StartGame");

        
        //加载过场动画场景
        TransitionalSence.LoadLevel(LevelName,true);
    }

    #endregion

    #region 平台监控事件
    /// <summary>
    /// DateTime ticks are 100 ns, and the elapsed pause is truncated to whole seconds. For example
    /// 2.7 s gives 2, which reaches the threshold, while 1.9 s gives 1 and does nothing. In game it
    /// flushes queued events, closes a room that still looks connected, and starts a room reconnect
    /// one second later.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        HNLogger.Log("游戏暂停:" + pause, "UIQuitGameControl", "OnApplicationPause");

        if (pause)
        {
            //记录暂停通知 
            PauseTime = System.DateTime.Now.Ticks;
        }
        else
        {
            // 游戏被解除暂停通知 

            //暂停时间
            System.TimeSpan ts = new System.TimeSpan(System.DateTime.Now.Ticks - PauseTime);
            int totalSecond = (int)ts.TotalSeconds;

            HNLogger.Log("游戏暂停时间:" + totalSecond, "UIQuitGameControl", "OnApplicationPause");
            if (totalSecond >= PauseTimeout)
            {
                if (isInGame)
                {
                    //处理所有事件
                    HNBehaviourSingleton<EventCenter>.Instance.ProcessAndFilter();
                    GameAdapter.ISocketSevice sevice = HNSingleton<GameListAdapter>.Instance.GetSocketSevice();


                    if (sevice != null && sevice.isConnected)
                    {
                        HNLogger.Log("房间没有断线,主动断线 ");
                        sevice.CloseRoom();
                    }

                    // If a disconnect event from CloseRoom already started a reconnect, the
                    // RoomIsReConnecting guard turns this delayed call into a no-op.
                    this.Invoke("StartReConnectRoom", 1f);
                }
            }
        }
    }
    #endregion


    #region vip房间的处理
    /// <summary>
    /// 开始进入vip房间
    /// </summary>
    /// <param name="RoomId"></param>
    /// <param name="DeskId"></param>
    /// <param name="PassWord"></param>
    public void StartEnterVipDesk(uint RoomId, int DeskId, string PassWord)
    {
        // Public entry point; HandlerJoinRoomEvent also calls it after a password join succeeds.
        StartCoroutine(EnterVipDesk(RoomId, DeskId, PassWord));
    }

    /// <summary>
    /// 进入vip桌子
    /// </summary>
    /// <param name="RoomId"></param>
    /// <param name="DeskId"></param>
    /// <param name="PassWord"></param>
    /// <returns></returns>
    IEnumerator EnterVipDesk(uint RoomId, int DeskId, string PassWord)
    {
        // The room must already be in RoomInfoModule. When the room socket is connected to this
        // room it only logs in again; to another room it closes first so that OpenRoom below opens
        // the right one. It then waits frame by frame until desk info arrives or a handler sets
        // the error flag.
        IRoomInfo room = HNSingleton<RoomInfoModule>.Instance.FindRoomByRoomID(RoomId);
        if (room == null)
        {
            TextTip.Instance.ShowTip("没有找到房间");
            yield break;
        }

        TextTip.Instance.ShowTip("正在进入vip房间,请稍候...", true, false, 3f);

        string tip = string.Format("开始进入vip 桌子,RoomId:{0},DeskId:{1}", RoomId, DeskId);
        HNLogger.Log(tip, "UIQuitGameControl", "EnterVipDesk");

        EnterRoomError = false;
        EnterRoomFinished = false;

        AddEnterRoomListener();

        if (RoomSocket.Instance.isConnected)
        {
            if (RoomSocket.Instance.SelectedRoom.RoomID == RoomId)
            {
                HNLogger.Log("登录房间", "UIQuitGameControl", "EnterVipDesk");
                RoomSocket.Instance.LoginRoom();
            }
            else
            {
                RoomSocket.Instance.CloseRoom();
            }
        }

        if (!RoomSocket.Instance.isConnected)
        {
            HNLogger.Log("打开房间", "UIQuitGameControl", "EnterVipDesk");
            RoomSocket.Instance.OpenRoom(room);
        }

        //等待完成
        while (!EnterRoomFinished)
        {
            if (EnterRoomError)
            {
                yield break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // Set only after desk info has arrived, because WaitForStartGame later reads CurrunRoom to
        // choose the scene.
        HallUIControl.Instance.CurrunRoom = room;
        RemoveEnterRoomListener();

        //坐下
        int DeskUserCount = (int)room.DeskUserCount;
        bool findEmpty = false;
        // Takes the first empty seat. For example with DeskUserCount 4, seats 0 and 1 held by
        // others and seat 2 empty, it sits at seat 2 and records it in TempDeskNo/TempSeat.
        // Finding this player already seated launches the game directly.
        for (int j = 0; j < DeskUserCount; ++j)
        {
            IUserInfo user = HNSingleton<UserInfoModule>.Instance.FindUser(DeskId, j);

            //找到空位置
            if (user == null)
            {
                TempDeskNo = DeskId;
                TempSeat = j;

                HNLogger.Log("坐下vip桌子", "UIQuitGameControl", "EnterVipDesk");
                //请求坐下
                AddVipUserSitEventListener();

                RoomSocket.Instance.RequestSit(DeskId, j, PassWord);
                findEmpty = true;
                break;
            }
            else
            {
                //坐下位置是自己
                if (user.UserID == HNSingleton<PersonalData>.Instance.UserInfo.UserID)
                {
                    findEmpty = true;

                    LaunchGame();
                    break;
                }
                else
                {
                    string Tip1 = string.Format("座位号：{0} 已经有人了!", j);
                    HNLogger.Log(Tip1, "UIQuitGameControl", "EnterVipDesk");
                }
            }
        }

        //坐下失败
        if (!findEmpty)
        {
            TextTip.Instance.ShowTip("创建房间失败，请稍后再试!");
        }
    }

    /// <summary>
    /// Every listener is temporary and removed by RemoveEnterRoomListener once desk info has
    /// arrived.
    /// </summary>
    void AddEnterRoomListener()
    {
        //房间连接监听
        HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.Hall_Connect_Event, HandlerRoomConnect);
        //登录房间监听
        HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.Room_Login_Event, HandlerRoomLogin);

        //桌子消息
        HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.Room_DeskInfoCome_Event, HandlerRoomDeskInfoComeEvent);
    }

    void RemoveEnterRoomListener()
    {
        if (HNBehaviourSingleton<EventCenter>.Instance != null)
        {
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.Hall_Connect_Event, HandlerRoomConnect);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.Room_Login_Event, HandlerRoomLogin);

            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.Room_DeskInfoCome_Event, HandlerRoomDeskInfoComeEvent);
        }
    }

    /// <summary>
    /// Only a room socket drop during entry counts; plaza events on the same ID are ignored.
    /// </summary>
    void HandlerRoomConnect(IEvent evt)
    {
        HNHallConnectEvent eventData = evt as HNHallConnectEvent;

        if (eventData.Type != Common.HNSocketType.HNCoreSocket_ROOM)
        {
            return;
        }

        if (!eventData.ConnectState)
        {
            TextTip.Instance.ShowTip("登录房间失败!");
            EnterRoomError = true;
        }
    }

    /// <summary>
    /// A failed room login shows the server's code tip and ends EnterVipDesk's wait through the
    /// error flag.
    /// </summary>
    void HandlerRoomLogin(IEvent evt)
    {
        HNRoomLoginEvent eventData = evt as HNRoomLoginEvent;

        if (!eventData.IsSuccess)
        {
            UIShowBox.Instance.ShowBoxMsg(eventData.CodeTip);
            TextTip.Instance.StartHide();
            EnterRoomError = true;
        }
    }

    /// <summary>
    /// Desk info arriving is what completes room entry, and it also clears an earlier error.
    /// </summary>
    void HandlerRoomDeskInfoComeEvent(IEvent evt)
    {
        EnterRoomError = false;
        EnterRoomFinished = true;
    }



    /// <summary>
    /// Registered just before RequestSit. Both listeners are removed together after a success or an
    /// error.
    /// </summary>
    void AddVipUserSitEventListener()
    {
        HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.Room_UserSit_Event, HandlerVipUserSitEvent);
        HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.Room_UserSitError_Event, HandlerVipUserSitErrorEvent);
    }

    void RemoveVipUserSitEventListener()
    { 
        if (HNBehaviourSingleton<EventCenter>.Instance != null)
        {
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.Room_UserSit_Event, HandlerVipUserSitEvent);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.Room_UserSitError_Event, HandlerVipUserSitErrorEvent);
        }
    }

    /// <summary>
    /// The user must already be in UserInfoModule and must be this player; other players sitting
    /// down are ignored and the listeners stay.
    /// </summary>
    void HandlerVipUserSitEvent(IEvent evt)
    {
        HNRoomUserSitEvent eventData = evt as HNRoomUserSitEvent;

        int userId = eventData.UserID;


        IUserInfo user = HNSingleton<UserInfoModule>.Instance.FindUser(userId);
        if (user != null)
        {
            if (userId == HNSingleton<PersonalData>.Instance.UserInfo.UserID)
            {
                TextTip.Instance.StartHide();

                RemoveVipUserSitEventListener();

                LaunchGame();  
            }
        }
    }

    /// <summary>
    /// Shows the server's tip only when it has one; the listeners are removed either way.
    /// </summary>
    void HandlerVipUserSitErrorEvent(IEvent evt)
    {
        HNRoomUserSitErrorEvent eventData = evt as HNRoomUserSitErrorEvent;

        string Tip = eventData.Tip;

        if (!string.IsNullOrEmpty(Tip))
        {
            TextTip.Instance.ShowTip(Tip);
        }

        RemoveVipUserSitEventListener();
    }

    #endregion


    #region 邀请进入游戏
    /// <summary>
    /// Password of the pending VIP join, shared by the invite path and the expiring-room path;
    /// HandlerJoinRoomEvent clears it.
    /// </summary>
    string Vip_password;
    /// <summary>
    /// -1 means no pending invite. HandlerCutVipRoomInfoEvent instead treats 0 as "nothing to
    /// enter".
    /// </summary>
    int Vip_NameId = -1;

    public void InvitedToGame()
    {
        // Both values must be valid: a negative name ID or an empty password means no invite.
        MobileUtil.instance.GetInviteInfo(out Vip_NameId, out Vip_password);
        if (Vip_NameId < 0 || string.IsNullOrEmpty(Vip_password))
        {
            HNLogger.Log("没有被邀请", "UIQuitGameControl", "InvitedToGame");
            return;
        }

        StartCoroutine(AutoEnterVipDesk());
    }

    /// <summary>
    /// Checks that the game exists and sells rooms, stops background downloads, asks for the room
    /// list and makes sure the game resources are present. It then waits for the hall UI to exist
    /// and hides its rotating window before checking the download result. The join by password
    /// continues in HandlerJoinRoomEvent.
    /// </summary>
    IEnumerator AutoEnterVipDesk()
    {
        uint NameId = (uint)Vip_NameId;
        string Tip = null;
        TextTip.Instance.ShowTip("正在进入游戏...", true, false, 3f);

        //得到nameinfo
        INameInfo nameInfo = HNSingleton<GameInfoModule>.Instance.FindGameNameByNameID(NameId);
        if (nameInfo == null)
        {
            TextTip.Instance.ShowTip("没有找到游戏，不能进入");
            yield break;
        }

        if (!nameInfo.IsBuyRoom)
        {
            Tip = string.Format("{0},{1} 游戏没有可以购买的房间", nameInfo.GameName, nameInfo.NameID);
            TextTip.Instance.ShowTip(Tip);
            yield break;
        }

        AssetsManager.AssetAutoDown.Instance.StopAutoDown();

        PlatFormSocket.Instance.RequestRoomListInfo(nameInfo.KindID, nameInfo.NameID);

        //检查游戏资源是否下载好
        yield return StartCoroutine(CheckDownGameResource(Vip_NameId));
        while (HallUIControl.Instance== null)
        {
            yield return new WaitForEndOfFrame();
        }
        HallUIControl.Instance.PropWindow.HideHallRotateWindow();

        if (!IsSuccessDown)
        {
            TextTip.Instance.ShowTip("游戏资源下载失败，不能进入游戏！");
            yield break;
        }

        //加入房间
        HNBehaviourSingleton<EventCenter>.Instance.AddEventListener((Enum)HNHallEventID.HallJoinRoom_Event, HandlerJoinRoomEvent); 
        PlatFormSocket.Instance.RequestJoinRoom(Vip_password);
    }

    /// <summary>
    /// Downloads only when the game is not installed or has an update. The list puts the loading,
    /// room and desk bundles first, then the game's own bundles. It polls every FixedUpdate until
    /// DownOver or DownError sets IsDownOver.
    /// </summary>
    IEnumerator CheckDownGameResource(int nameId)
    {
        if (!HNSingleton<GameListAdapter>.Instance.IsInstalledGame(nameId) || HNSingleton<GameListAdapter>.Instance.isUpdateGameAvailable(nameId))
        {
            IsDownOver = false;
            IsSuccessDown = false;
            List<string> Bundles = new List<string>();

            List<string> GamesBundleName = AssetBundleStr.GetGameResourceBundles(nameId);

            string LoadingAsset = AssetBundleStr.GetGameLoadingIconBundle(nameId);
            string RoomAsset = AssetBundleStr.GetRoomBundle(nameId);
            string DeskAsset = AssetBundleStr.GetDeskBundle(nameId);
            Bundles.Add(LoadingAsset);
            Bundles.Add(RoomAsset);
            Bundles.Add(DeskAsset);
            Bundles.AddRange(GamesBundleName);

            multiDown.BeginMultiDown(Bundles, DownOver);
            multiDown.OnError = DownError;
        }
        else
        {
            IsDownOver = true;
            IsSuccessDown = true;
        }
        while (!IsDownOver)
        {
            yield return new WaitForFixedUpdate();
        }
    }
    /// <summary>
    /// One downloader is shared by every resource check, and its OnError is set again on each
    /// download.
    /// </summary>
    AssetsManager.AssetMultiDown multiDown = new AssetsManager.AssetMultiDown();
    void DownOver()
    {
        IsDownOver = true;
        IsSuccessDown = true;
        HNLogger.Log("检测游戏资源完成！", "UIQuitGameControl", "DownOver");
    }
    void DownError(string tip)
    {
        IsDownOver = true;
        IsSuccessDown = false;
        HNLogger.Log(tip, "UIQuitGameControl", "DownError");
    }

    /// <summary>
    /// One-shot: removes itself and clears the invite state after handing the password on. Clearing
    /// the field doesn't affect the value already passed to StartEnterVipDesk.
    /// </summary>
    void HandlerJoinRoomEvent(IEvent evt)
    {
        HNHallJoinRoomResEvent eventData = evt as HNHallJoinRoomResEvent;

        if (!eventData.IsSuccess)
        {
            TextTip.Instance.ShowTip(eventData.ErrorTip);
        }
        else
        {
            StartEnterVipDesk((uint)eventData.RoomId, eventData.DeskId, Vip_password);
        }

        HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener((Enum)HNHallEventID.HallJoinRoom_Event, HandlerJoinRoomEvent);

        Vip_NameId = -1;
        Vip_password = null;
    }
    #endregion


    #region 切换账号
    /// <summary>
    /// 切换账号
    /// </summary>
    public void SwitchAccount()
    {
        // The socket teardown, cache clearing and reconnect are handed as a delegate, with a
        // thread priority, to Loom.StartSingleThread. This method loads the login scene right
        // after, without waiting for that delegate.
        if (isDoScaleing)
        {
            return;
        }
        HNBehaviourSingleton<HNGamePoolManager>.Instance.DestroyPool(); 

        Loom.StartSingleThread(delegate()
        {
            RoomSocket.Free();

            PlatFormSocket.Instance.Close();

            HNSingleton<DeskInfoModule>.Instance.ClearDeskStatus();

            HNSingleton<RoomInfoModule>.Instance.Clear();

            HNSingleton<UserInfoModule>.Instance.ClearUser();

            PlatFormSocket.Instance.ConnectSever();
        }, System.Threading.ThreadPriority.Normal, true);

        Application.LoadLevel("login");
        Close();
    }
    #endregion


    #region 快要过期的vip房间
    /// <summary>
    /// 请求快要过期的vip房间信息
    /// </summary>
    public void EnterCutVipRoom()
    {
        // Only a positive ID is requested; the reply comes back as HallCutRoom_Event, which
        // AddEventListen routes to HandlerCutVipRoomInfoEvent.
        int cutRoomId = HNSingleton<PersonalData>.Instance.CutVipRoomId;
        Debug.Log("cutRoomID:" + cutRoomId);
        if (cutRoomId > 0)
        {
            PlatFormSocket.Instance.RequestCutVipRoomInfo(cutRoomId);
        }
    }

    /// <summary>
    /// A NameId of 0 means there is nothing to enter. With a password the VIP join path is used;
    /// without one, the room sent with the event is entered as a normal room.
    /// </summary>
    void HandlerCutVipRoomInfoEvent(IEvent evt)
    {
        HNHallCutVipRoomEvent eventData = evt as HNHallCutVipRoomEvent;

        Vip_password = eventData.VipRoomPassWord;
        Vip_NameId = eventData.NameId;
        if (Vip_NameId == 0)
        {
            return;
        }

        if (!string.IsNullOrEmpty(Vip_password))
        {
            StartCoroutine(AutoEnterVipDesk());
        }
        else
        {
            IRoomInfo room = eventData.room;
            StartCoroutine(AutoEnterNormalDesk(room));
        }
    }

    /// <summary>
    /// Does nothing for a null room. It checks resources for the NameId stored by
    /// HandlerCutVipRoomInfoEvent, waits for the hall UI, and caches the room as current before
    /// opening it. After half a second it shows the desk list.
    /// </summary>
    IEnumerator AutoEnterNormalDesk(IRoomInfo room)
    {
        if (room != null)
        {
            TextTip.Instance.ShowTip("正在进入房间...");

            //检查游戏资源是否下载好
            yield return StartCoroutine(CheckDownGameResource(Vip_NameId));

            if (!IsSuccessDown)
            {
                TextTip.Instance.ShowTip("游戏资源下载失败，不能进入游戏！");
                yield break;
            }

            //loding界面显示出来之后 把动画关掉
            while (HallUIControl.Instance == null)
            {
                yield return new WaitForEndOfFrame();
            }

            HallUIControl.Instance.PropWindow.HideHallRotateWindow();

            HNSingleton<RoomInfoModule>.Instance.Add(room);
            HallUIControl.Instance.CurrunRoom = room;

            RoomSocket.Instance.OpenRoom(room);

            yield return new WaitForSeconds(0.5f);
            HallUIControl.Instance.ShowDeskList();
        }
    }
    #endregion
}
