/*
 * Drives a loading scene between the hall and a game, showing a slider, a tip and a count while it
 * loads assets and then loads the target scene in the background. LoadLevel stores the target in
 * static fields and opens the "Transitional" scene; Awake and Start then set up UI and services,
 * register EventCenter listeners and start a coroutine. If the asset manager has no manifest yet,
 * the code connects to the center server, initializes, downloads pending bundles and then loads
 * the hall bundles in a fixed chain driven by loaded events. Otherwise it goes straight to the
 * hall or game path. FixedUpdate animates the slider from three phase flags, and Update activates
 * the scene and destroys this object one second later.
 */
using Tools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AssetsManager;
using System;
using Common;
using HallEvent;
using EventHandleModel;
using ClientPlat;
using ResourceLib;

namespace HallUI
{

  
    /// <summary>
    /// 大厅过渡场景（加载资源及进度）
    /// </summary>
    public class TransitionalSence : MonoBehaviour
    {
        /// <summary>
        /// Set to the newest instance in Awake; it is static, so it keeps pointing at a destroyed
        /// object after ReadyDestory until another instance wakes.
        /// </summary>
        public static TransitionalSence Instance;
        /// <summary>
        /// Background scene load; Update activates it once progress reaches 0.9, and
        /// CheckLoadingProcess mirrors its progress while isloadingSecen is set.
        /// </summary>
        public AsyncOperation async;
        private Slider slider;
        private Text tip;
        private Text countTip;
        [HideInInspector]
        public UIUpdateTip tipBox;

        /// <summary>
        /// Target scene, read after the scene switch; on the game path it must hold a numeric game
        /// id, because BeginLoadGame, LoadGameError and OnDestroy pass it to int.Parse.
        /// </summary>
        public static string NextLevelName = "login";
        /// <summary>
        /// Chooses the game path over the hall path in StartLoadResource and decides whether
        /// OnDestroy unloads the game loading icon bundle.
        /// </summary>
        public static bool IsGame = false;
        /// <summary>
        /// Set when the target scene is activated; from then on Update counts delay until one
        /// second has passed and then calls ReadyDestory.
        /// </summary>
        private bool DestorysSelf = false;
        [SerializeField]
        private string LoadingAsset;
        [SerializeField]
        private string currentBundleName;

        /// <summary>
        /// The three phase flags below choose how CheckLoadingProcess moves the slider; each place
        /// that sets them sets exactly one to true.
        /// </summary>
        [SerializeField]
        private bool isLoaidngResource;
        [SerializeField]
        private bool isDowningResource;
        [SerializeField]
        private bool isloadingSecen;
        /// <summary>
        /// Numerator of the "(x/y)" count text and of the slider target in the loading phase; the
        /// hall chain raises it from 0 to 5 step by step.
        /// </summary>
        [SerializeField]
        private int loadedCount = 0;


        /// <summary>
        /// Denominator of the count text: 5 for the hall chain, 2 for the game path, or the number
        /// of bundles to download after the asset manager initializes.
        /// </summary>
        private int TotalLoadingCount = 5;

        /// <summary>
        /// Gate for Update and FixedUpdate; until it is true neither the slider nor the scene
        /// activation runs.
        /// </summary>
        private bool AssetManagerInited = false;

        /// <summary>
        /// Created in Awake, reused for game bundles and game icons with Init before each batch,
        /// and destroyed in OnDestroy.
        /// </summary>
        private AssetsManager.AssetMultiLoading MultiLoading;


        /// <summary>
        /// Loaded in Awake when still null.
        /// </summary>
        private BaseConfig baseConfig;

        /// <summary>
        /// Slider target: download progress, or (loadedCount + 1) / TotalLoadingCount while
        /// loading.
        /// </summary>
        private float process;
        /// <summary>
        /// Slider value at the start of the current CheckLoadingProcess call.
        /// </summary>
        private float value;
        /// <summary>
        /// Seconds since the target scene was activated; reset to 0 in Start.
        /// </summary>
        private float delay;
        /// <summary>
        /// 等级场景
        /// </summary>
        /// <param name="levelName">场景名</param>
        public static void LoadLevel(string levelName,bool isGame)
        {
            // Pauses the background music before switching scenes; the static fields are set
            // before the load so the new instance reads them in Start.
            HNBehaviourSingleton<HNAudioManager>.Instance.Pausebgm();
            NextLevelName = levelName;
            IsGame = isGame;
            SceneManager.LoadScene("Transitional");
        }
        /// <summary>
        /// 显示加载进度条
        /// </summary>
        /// <param name="tip">显示内容</param>
        private void ShowSlider(string tip = "")
        {
            // The tip text changes but the slider does not; only CheckLoadingProcess and the
            // download handlers move the slider.
            this.tip.text = tip;
            // For example loadedCount 2 with TotalLoadingCount 5 shows "(2/5)".
            this.countTip.text = string.Format("({0}/{1})",loadedCount,TotalLoadingCount);
            HNLogger.Log(tip, "TransitionalSence", "ShowSlider");
        }





        /// <summary>
        /// 设置当前进度条
        /// </summary>
        /// <param name="Process"></param>
        private void SetSlider(float Process=0)
        {
            // Called only from Awake, where it sets the slider to 0.
            slider.value = Process;
        }

        /// <summary>
        /// 自适应分辨率
        /// </summary>
        private void SetResolution()
        {

            // Keeps the screen awake on every platform; the resize below runs only in the Windows
            // player.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            if(Application.platform == RuntimePlatform.WindowsPlayer)
            {
                var w = Screen.currentResolution.width;
                var h = Screen.currentResolution.height;


                HNLogger.Log("屏幕分辨率:" + w + "x"+h);
                // Integer division with a floor of 100 gives a margin taken from the height. For
                // 1920x1080, fix is 213, so the window becomes round(867 * 1.6) = 1387 by 867; for
                // 800x600, fix becomes 100 and the window is 800 by 500.
                var fix = w / 9;
                if (fix < 100)
                {
                    fix = 100;
                }

                // The width is derived from the reduced height at a 1.6 ratio, and below it is
                // capped to the screen width; the height is not recomputed when the cap applies.
                w = Mathf.RoundToInt((h - fix) * 1.6f);
                h = h - fix;

                if (w > Screen.currentResolution.width)
                {
                    HNLogger.Log("宽度超出:" + w);
                    w = Screen.currentResolution.width;
                }
                


                HNLogger.Log("使用分辨率:" + w + "x" + h);
                // The last argument false opens a window instead of full screen.
                Screen.SetResolution(w, h, false);
            }
        }



        /// <summary>
        /// Runs before Start, so the UI references, the singleton and MultiLoading exist before the
        /// listeners and the coroutine use them.
        /// </summary>
        private void Awake()
        {
            

            //loomthread初始化
            Loom.Init();

            //初始化log日志（线程获取）
            HNLogger.Instance.ToString();

            //检查加载公共属性界面
            GloblePropWindow.CheckLoad();

            //查找子物体
            FindChild();

            //初始化单例
            Instance = this;
            //清除消息处理
            AssetManagerInited = false;
            // Clears consumers left on the game socket service when there is one, so handlers from
            // the scene being left do not keep receiving messages.
            ClientPlat.GameListAdapter.isWithHall = true;
            GameAdapter.ISocketSevice socketService = Tools.HNSingleton<ClientPlat.GameListAdapter>.Instance.GetSocketSevice();
            if (socketService != null)
            {
                socketService.ClearConsumercs();
            }
            //确保baseConfig一直存在
            if (baseConfig == null)
            {
                // Loads the BaseConfig prefab from Resources and calls Init on its component
                // directly; no instance is created, and a missing prefab or component throws here.
                baseConfig = (Resources.Load("BaseConfig") as GameObject).GetComponent<BaseConfig>();
                baseConfig.Init();
            }
            //初始化进度条
            this.SetSlider(0f);
            // Creates an FPS display only when debug mode is on.
            AddFPSTest();

            //新建加载
            MultiLoading = new AssetsManager.AssetMultiLoading();
        }

        /// <summary>
        /// Needs children named Slider, Tip, CountTip and BoxTip under this transform, or the
        /// lookups throw; UIUpdateTip is added to BoxTip, not found on it.
        /// </summary>
        private void FindChild()
        {
            slider = this.transform.FindChild("Slider").GetComponent<Slider>();
            tip = this.transform.FindChild("Tip").GetComponent<Text>();
            countTip = this.transform.FindChild("CountTip").GetComponent<Text>();
            tipBox = this.transform.FindChild("BoxTip").gameObject.AddComponent<UIUpdateTip>();
        }


        /// <summary>
        /// 添加FPS测试
        /// </summary>
        private void AddFPSTest()
        {
            // The local named isClosed holds GameConfig.DebugModule; a true value turns the FPS
            // display on.
            bool isClosed = GameConfig.DebugModule;
            if (isClosed)
            {
                // Looks for an existing display first so that repeated visits to this scene create
                // only one, which persists across scene loads.
                HNShowFPS temp = GameObject.FindObjectOfType<HNShowFPS>();
                if (temp == null)
                {
                    GameObject fps = new GameObject("ShowFPS");
                    GameObject.DontDestroyOnLoad(fps);
                    fps.AddComponent<HNShowFPS>();
                }
            }
        }

        /// <summary>
        /// DontDestroyOnLoad keeps this object alive while it loads the next scene; ReadyDestory
        /// destroys it once that scene is active.
        /// </summary>
        private void Start()
        {
            SetResolution();

            DontDestroyOnLoad(this.gameObject);
            //删除监听消息
            HNBehaviourSingleton<EventCenter>.Instance.Clear();
            // Destroys the pooled objects from the previous scene when a pool manager exists.
            if (HNBehaviourSingleton<HNGamePoolManager>.Instance != null)
            {
                HNBehaviourSingleton<HNGamePoolManager>.Instance.DestroyPool();
            }

            AddEventListenter();
            // Resets the destroy timer for this instance.
            delay = 0;
            if (!IsGame)
            {
                //启动背景音乐
                HNSingleton<ResourceCacheManager>.Instance.PlayHallMusic();
            }

            // The coroutine waits for the global property window, so loading starts a frame or
            // more after Start.
            StartCoroutine(StartLoadResource());

            MobileUtil.instance.Init();
        }

        /// <summary>
        /// Picks the start path: without an asset manager or manifest it connects to the center
        /// server and waits for HandlerHallLoginCenterResultEvent; otherwise it starts the hall or
        /// game load right away.
        /// </summary>
        IEnumerator StartLoadResource()
        {
            // Polls once per frame until the global property window exists and reports LoadOver.
            while (GloblePropWindow.Instance == null || !GloblePropWindow.Instance.LoadOver)
            {
                yield return new WaitForEndOfFrame();
            }
            if (AssetManager.Instance == null || AssetManager.Instance.AssetBundleManifestObject == null)
            {
                // The slider stays hidden and AssetManagerInited stays false until the connect
                // result arrives.
                this.slider.gameObject.SetActive(false);
                AssetManagerInited = false;
                TextTip.Instance.ShowTip("正在连接中心服务器,请稍后...", true,false,3f);
                PlatFormSocket.Instance.StartConnectCenterSever();

            }
            else
            {
                // On this path the slider, tip and count are hidden, so the loading that follows
                // is not shown.
                this.slider.gameObject.SetActive(false);
                this.tip.gameObject.SetActive(false);
                this.countTip.gameObject.SetActive(false);
                AssetManagerInited = true;
                if (!IsGame)
                {
                    BeginLoadHall();
                }
                else
                {
                    UIQuitGameControl.RunState = GameRunState.InGame;
                    BeginLoadGame();
                }
            }
        }
        /// <summary>
        /// Runs after a successful center server login: shows the slider, enters the download phase
        /// and starts asset manager initialization, which reports back through
        /// HandlerAssetManagerInitFinishedEvent.
        /// </summary>
        private void ConnectSeverCallback()
        {
            this.slider.gameObject.SetActive(true);
            isloadingSecen = false;
            isLoaidngResource = false;
            isDowningResource = true;
            ShowSlider("正在检查版本更新！请稍后...");
            AssetManager.Instance.Initialize();
        }
        /// <summary>
        /// 开始加载资源（进入大厅）
        /// </summary>
        private void BeginLoadHall()
        {
            // Unloads every cached resource and collects garbage before the hall bundles are
            // loaded again.
            Tools.HNSingleton<ResourceCacheManager>.Instance.UnLoadAllResource();
            GC.Collect();

            UIQuitGameControl.RunState = GameRunState.InGameList;
            // Starts the hall chain at the config bundle; HallAssetLoadedEvent then steps through
            // audioclip, gameiconbase, roombase and others before loading the hall scene.
            currentBundleName = AssetBundleStr.Config;
            isloadingSecen = false;
            isLoaidngResource = true;
            isDowningResource = false;
            loadedCount = 0;
            TotalLoadingCount = 5;
            ShowSlider("正在为您加载配置文件！请稍候...");
            Tools.HNSingleton<ResourceCacheManager>.Instance.TrigerLoadedConfig();
        }
        /// <summary>
        /// 开始加载资源（进入游戏）
        /// </summary>
        private void BeginLoadGame()
        {
            // Requires NextLevelName to be a numeric game id; int.Parse throws otherwise.
            int nameId = int.Parse(NextLevelName);
            Tools.HNSingleton<ResourceCacheManager>.Instance.SetGameResourceBundleName(nameId);
            string gameBundle = AssetBundleStr.GetGameLoadingIconBundle(nameId);
            List<string> removedAssetBundleNames = new List<string>();
            // Unloads all cached resources except the game loading icon bundle, which OnDestroy or
            // LoadGameError unload later.
            removedAssetBundleNames.Add(gameBundle);
            Tools.HNSingleton<ResourceCacheManager>.Instance.UnLoadAllResource(removedAssetBundleNames);

            UIQuitGameControl.RunState = GameRunState.InGame;
            GC.Collect();
            TotalLoadingCount = 2;
            loadedCount = 0;
            // Starts the batch before the phase flags and tip are set; the two steps counted here
            // are the bundle batch and the scene load.
            LoadGameSence(nameId);
            isloadingSecen = false;
            isLoaidngResource = true;
            isDowningResource = false;
            ShowSlider("正在为您加载游戏场景资源！请稍后...");
        }


        /// <summary>
        /// 加载场景
        /// </summary>
        public void LoadGameSence(int NameId)
        {
            List<string> assetArray = AssetBundleStr.GetGameResourceBundles(NameId);
            MultiLoading.Init();
            // When the whole batch is loaded LoadLevelCallback runs; OnStartLoadAsset records each
            // bundle as it starts, and LoadGameError handles a failure.
            MultiLoading.LoadAsset(assetArray, LoadLevelCallback, OnStartLoadAsset, LoadGameError);
        }
        private void LoadLevelCallback()
        {
            // Raises the event type that HallLoadGameAssetFinishedEvent casts to, carrying the
            // target scene name.
            HNRoomLoadGameAssetFinishedEvent evt = new HNRoomLoadGameAssetFinishedEvent();
            evt.SenceName = NextLevelName;
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
        }
        private void OnStartLoadAsset(string bundleName)
        {
            // Tracks the bundle being loaded so the slider logic always has a current name.
            currentBundleName = bundleName;
        }
        private void LoadGameError(string errorGame)
        {//加载不成功
            // Unloads the game loading icon bundle before IsGame is cleared, because after that
            // OnDestroy would no longer unload it.
            if (IsGame)
            {
                int nameId = int.Parse(NextLevelName);
                string gameBundle = AssetBundleStr.GetGameLoadingIconBundle(nameId);
                AssetsManager.AssetManager.Instance.UnloadAssetBundle(gameBundle);
            }
            NextLevelName = "Hall";
            IsGame = false;
            // Confirming falls back to the hall chain with BeginLoadHall; the other choice quits
            // the game. The '@' characters are passed through inside the message text.
            UIShowBox.Instance.ShowBoxMsg(string.Format("加载资源{0}@出现异常！@是否继续游戏？", errorGame), BeginLoadHall, UIQuitGameControl.Instance.QuitGame, false);
        }

        /// <summary>
        /// 加载大厅场景
        /// </summary>
        private void LoadHall()
        {
            // Loads the icon bundles of the selected games first and starts the hall scene load
            // when they finish.
            LoadAllGameIconAssets(LoadHallSence);
        }

        /// <summary>
        /// Builds one icon bundle name per selected game id. With no selected games the callback
        /// runs at once; otherwise it runs when MultiLoading has loaded every bundle, and failures
        /// go to LoadIconError.
        /// </summary>
        public void LoadAllGameIconAssets(Tools.CallBack onFinish = null)
        {
            List<int> gameIdList = HNSingleton<GameManager>.Instance.SelectedGames;
            List<string> gameIconBundle = new List<string>();
            for (int i = 0; i < gameIdList.Count; i++)
            {
                int gameId = gameIdList[i];
                string bundle = AssetBundleStr.GetGameIconBundle(gameId);
                gameIconBundle.Add(bundle);
            }
            if (gameIconBundle.Count > 0)
            {   
                MultiLoading.Init();
                MultiLoading.LoadAsset(gameIconBundle, onFinish, null, LoadIconError);
            }
            else if (onFinish != null)
            {
                onFinish();
            }
        }
        /// <summary>
        /// 显示下载补丁
        /// </summary>
        public void ShowDownPackageProgress(float progress)
        {
            // Zero or negative progress keeps the current slider value; the tip shows the ceiling
            // of the percentage, so 0.423 shows 43%.
            if(progress > 0)
            {
                slider.value = progress;
            }
            tip.text = "正在下载安装包(" + Mathf.Ceil((slider.value * 100)) + "%)";
            countTip.text = string.Empty;
        }
        private void LoadIconError(string errorIcon)
        {
            // Confirming deletes the local copy, downloads it again and resets the count;
            // declining skips the bundle and lets MultiLoading move on to the next one.
            UIShowBox.Instance.ShowBoxMsg(string.Format("加载{0}资源@出现异常，是否重新下载",errorIcon),()=> {
                AssetsManager.AssetManager.Instance.DeleteLocalBundle(errorIcon);
                AssetsManager.AssetDown.Instance.DownAsset(errorIcon);
                loadedCount = 0;
            }, MultiLoading.LoadNextAsset,false);
        }
        /// <summary>
        /// Loads the target scene in the background without activating it; Update activates it once
        /// progress reaches 0.9.
        /// </summary>
        private void LoadHallSence()
        {
            //释放
            async = null;
            //加载场景颤卡
            Application.backgroundLoadingPriority = ThreadPriority.Low;
            // Background loading priority is set to low before the load starts.
            async = SceneManager.LoadSceneAsync(TransitionalSence.NextLevelName);
            async.allowSceneActivation = false;
            GC.Collect();
            isloadingSecen = true;
            isLoaidngResource = false;
            isDowningResource = false;
        }

        /// <summary>
        /// Called from FixedUpdate, where Time.deltaTime is the fixed step, so the increments below
        /// are per physics step.
        /// </summary>
        void CheckLoadingProcess()
        {
            value = slider.value;
            if (isDowningResource)
            {
                // The download phase needs a bundle name to poll progress; without one it logs an
                // error and leaves the slider unchanged.
                if(string.IsNullOrEmpty(currentBundleName))
                {
                    Debug.LogError("currentBundleName==null");
                    return;
                }

                //看是否真正在下载
                process = AssetDown.Instance.GetDownProcess(currentBundleName);
                // With real progress the slider shows it; otherwise it is set to ten fixed steps,
                // 0.2 at a 0.02 step.
                if (process > 0)
                {//正在下载 实际显示
                    slider.value = process;
                }
                else
                {//未下载 假数值
                    slider.value = 10 * Time.deltaTime;
                }
            }
            else if (isLoaidngResource)
            {
                if (TotalLoadingCount > 0)
                {
                    // The target is the next step's share of the total. With loadedCount 1 of 5
                    // the target is 0.4; a slider at 0.2 gains (0.4 - 0.2) * 0.02 * 3 = 0.012 per
                    // step, easing toward it.
                    int currentloadedCount = loadedCount + 1;
                    process = currentloadedCount * 1f / TotalLoadingCount;
                    if (value < process)
                    {//加载完一个 假数值
                        slider.value += (process - value) * Time.deltaTime * 3;
                    }
                    else
                    {//未加载完 假数值
                        // At or past the target, the slider still grows by its own value times the
                        // step, 0.5 gaining 0.01 at a 0.02 step.
                        slider.value += value * Time.deltaTime;
                    }
                }
            }
            else if (isloadingSecen && async != null)
            {//加载场景真实数值
                // While the scene loads the slider shows the real progress, which stops at 0.9
                // until activation is allowed.
                slider.value = async.progress;
            }
        }
        public void FixedUpdate()
        {
            // The slider does not move before the asset manager has initialized.
            if (!AssetManagerInited)
            {
                return;
            }
            CheckLoadingProcess();
        }
        private void Update()
        {
            if (!AssetManagerInited)
            {
                return;
            }
            if (async!=null)
            {
                // Unity holds a load at 0.9 while activation is off, so this threshold means the
                // scene is ready to activate.
                if (async.progress >= 0.9f)
                {
                    async.allowSceneActivation = true;
                    DestorysSelf = true;
                    // Unloads the transitional scene once the target is activated; this object
                    // survives because of DontDestroyOnLoad and is destroyed by ReadyDestory.
                    SceneManager.UnloadScene("Transitional");
                }
            }
            if (DestorysSelf)
            {
                delay += Time.deltaTime;
                // Waits just over one second after activation before removing the listeners and
                // destroying this object.
                if (delay > 1)
                {
                    ReadyDestory();
                }
            }
        }
        /// <summary>
        /// 准备销毁过度场景
        /// </summary>
        private void ReadyDestory()
        {
            // Removes the listeners before destroying so that EventCenter holds no handlers of
            // this object.
            HNLogger.Log("销毁过度场景");
            RemoveEventListenter();
            Destroy(this.gameObject);
        }

        /// <summary>
        /// 进入游戏 加载游戏资源
        /// </summary>
        /// <param name="evt"></param>
        private void HallLoadGameAssetFinishedEvent(IEvent evt)
        {
            // Game path after the bundles load: starts the game scene load with activation off, so
            // Update finishes the switch as on the hall path.
            HNRoomLoadGameAssetFinishedEvent e = evt as HNRoomLoadGameAssetFinishedEvent;

            //释放
            async = null;
            //加载场景优先级
            Application.backgroundLoadingPriority = ThreadPriority.Low;
            //进入游戏场景
            async = SceneManager.LoadSceneAsync(e.SenceName);
            // Setting loadedCount to 1 makes the count read "(1/2)" for the scene step of the game
            // path.
            async.allowSceneActivation = false;
            isloadingSecen = true;
            isLoaidngResource = false;
            isDowningResource = false;
            GC.Collect();
            loadedCount = 1;
            ShowSlider("正在为您加载游戏场景！请稍候...");
        }
        /// <summary>
        /// 添加消息
        /// </summary>
        private void AddEventListenter()
        {
            // Each listener added here is removed in RemoveEventListenter; the two lists must stay
            // matched or handlers outlive this object.
            HNLogger.Log("添加事件监听：", "TransitionalSence", "AddEventListenter");
            //游戏资源场景加载消息
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Room_LoadGameSenceFinished_Event, HallLoadGameAssetFinishedEvent);
            //游戏加载资源完成
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Hall_LocalAssetLoaded_Event, HallAssetLoadedEvent);
            //游戏下载资源完成
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Hall_SeverAssetDownComplete_Event, HallAssetDownFinishedEvent);
            //连接服务器对象初始化成功
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.AssetManagerInitFinished_Event, HandlerAssetManagerInitFinishedEvent);
            // Center server login result, handled by HandlerHallLoginCenterResultEvent after
            // StartConnectCenterSever.
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HNHallEventID.Hall_LoginCenterSeverResult_Event, HandlerHallLoginCenterResultEvent);
        }


        /// <summary>
        /// 删除事件监听
        /// </summary>
        private void RemoveEventListenter()
        {
            //游戏资源场景加载消息
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Room_LoadGameSenceFinished_Event, HallLoadGameAssetFinishedEvent);
            //游戏加载资源完成
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Hall_LocalAssetLoaded_Event, HallAssetLoadedEvent);
            //游戏下载资源完成
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Hall_SeverAssetDownComplete_Event, HallAssetDownFinishedEvent);
            //连接服务器对象初始化成功
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.AssetManagerInitFinished_Event, HandlerAssetManagerInitFinishedEvent);
            // Mirrors the last listener added in AddEventListenter.
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HNHallEventID.Hall_LoginCenterSeverResult_Event, HandlerHallLoginCenterResultEvent);
        }


        /// <summary>
        /// 连接服务器对象结果返回
        /// </summary>
        /// <param name="evt"></param>
        private void HandlerHallLoginCenterResultEvent(IEvent evt)
        {
            // Hides the connecting tip shown by StartLoadResource before acting on the result.
            TextTip.Instance.StartHide();
            HNHallLoginCenterResultEvent e = evt as HNHallLoginCenterResultEvent;
            if(e.Result)
            {
                ConnectSeverCallback();
            }
            else
            {
                // On failure the only choice is to quit the application.
                UIShowBox.Instance.ShowBoxMsg("无法连接服务器!",Application.Quit, null, true);
            }
        }

        /// <summary>
        /// 连接服务器对象初始化完成
        /// </summary>
        /// <param name="evt"></param>
        private void HandlerAssetManagerInitFinishedEvent(IEvent evt)
        {
            
            // Enables the slider updates and asks the downloader how many bundles need updating;
            // that count becomes the denominator.
            this.AssetManagerInited = true;
            TotalLoadingCount = AssetDown.Instance.GetCheckDownTotalCount();
            if (TotalLoadingCount > 0)
            {
                // Starts the download and records its first bundle so the download phase can poll
                // its progress; each finished download arrives in HallAssetDownFinishedEvent.
                AssetDown.Instance.BeginCheckDown();

                currentBundleName = AssetDown.Instance.CurrentDownAssetName;
                loadedCount = 0;
                ShowSlider("正在为您更新配置文件！请稍候...");
            }
            else
            {
                //更链接完毕
                isloadingSecen = false;
                // With nothing to download, this starts the config load and the 5-step hall chain;
                // the same sequence appears in HallAssetDownFinishedEvent, and the two must stay
                // in step.
                isLoaidngResource = true;
                isDowningResource = false;
                process = 0;
                slider.value = process;
                currentBundleName = AssetBundleStr.Config;
                AssetManager.Instance.LoadConfig();
                TotalLoadingCount = 5;
                loadedCount = 0;
                ShowSlider("正在为您加载配置文件！请稍候...");
            }

        }

        /// <summary>
        /// 下载资源
        /// </summary>
        /// <param name="evt"></param>
        private void HallAssetDownFinishedEvent(IEvent evt)
        {

            // Each successful download counts one step and asks the downloader for the next; after
            // the last one the config load and hall chain start.
            HNDownAssetComplete e = evt as HNDownAssetComplete;

            isloadingSecen = false;
            isLoaidngResource = false;
            isDowningResource = true;
            if (e.isSuccess)
            {
                loadedCount++;
                AssetDown.Instance.CheckNextDown();
                if (!AssetDown.Instance.CheckDownIsOver())
                {
                    //更改场景加载状态
                    currentBundleName = AssetDown.Instance.CurrentDownAssetName;
                    // Updates the tip to match the kind of bundle now downloading.
                    CheckDownTip(currentBundleName);
                }
                else
                {
                    //更链接完毕
                    isloadingSecen = false;
                    isLoaidngResource = true;
                    isDowningResource = false;
                    process = 0;
                    slider.value = process;
                    currentBundleName = AssetBundleStr.Config;
                    AssetManager.Instance.LoadConfig();
                    TotalLoadingCount = 5;
                    loadedCount = 0;
                    ShowSlider("正在为您加载配置文件！请稍候...");
                }
            }
            else
            {
                // A failed download shows its error text and offers only quitting.
                UIShowBox.Instance.ShowBoxMsg(e.ErrorTip + "@无法连接服务器！",Application.Quit, null, true);
            }
        }




        /// <summary>
        /// 检查下载条显示（场景过渡条）
        /// </summary>
        /// <param name="AssetBundleName"></param>
        /// <returns></returns>
        private void CheckDownTip(string AssetBundleName)
        {
            // Picks the tip from the bundle name by exact names or suffixes, testing in order; a
            // name that matches no branch shows an empty tip.
            string showTip = string.Empty;
            if ( AssetBundleName == AssetBundleStr.Config)
            {
                //显示资源配置文件
                ShowSlider("正在为您加载配置文件！请稍候...");
                isloadingSecen = false;
                isLoaidngResource = true;
                isDowningResource = false;
            }
            else if (AssetBundleName == "hall/hnhall" || AssetBundleName == "hall/hnroom")
            {
                //大厅基本资源
                showTip = "正在为您更新大厅基本资源！请稍候...";
            }
            else if (AssetBundleName == "hall/audioclip")
            {
                //大厅音乐资源
                showTip = "正在为您更新大厅音乐组件！请稍候...";
            }
            else if (AssetBundleName == "hall/gameiconbase" || AssetBundleName.EndsWith("gameicon"))
            {
                //游戏列表
                showTip = "正在为您更新大厅房间列表图标！请稍候...";
            }
            else if (AssetBundleName == "hall/roombase" || AssetBundleName.EndsWith("room"))
            {
                //游戏房间
                showTip = "正在为您更新大厅房间列表图标！请稍候...";
            }
            else if (AssetBundleName == "hall/roombase" || AssetBundleName.EndsWith("desk"))
            {
                //游戏桌子
                showTip = "正在为您更新大厅桌子列表图标！请稍候...";
            }
            ShowSlider(showTip);
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        /// <param name="evt"></param>
        private void HallAssetLoadedEvent(IEvent evt)
        {
            // Stays empty for error codes other than the two handled below, so the box then shows
            // no text.
            string ErrorTip = string.Empty;
            //更链接完毕
            isloadingSecen = false;
            isLoaidngResource = true;
            isDowningResource = false;
            HNHallLocalAssetLoadedEvent e = evt as HNHallLocalAssetLoadedEvent;

            // Events for any bundle other than the one awaited are ignored; this check comes after
            // the phase flags are set.
            if (currentBundleName != e.LoadedBundel)
            {
                return;
            }
            if (!e.isSuccess)
            {
                switch (e.ErrorCode)
                {
                    //数据读取错误 
                    case AssetsManager.AssetLoadingError.IOError:
                        ErrorTip = "读取资源文件出现异常，可能是本地资源文件损害导致，@需要重新下载吗？";
                        break;
                    //创建错误
                    case AssetLoadingError.CreatError:
                        ErrorTip = "创建资源文件出现异常，可能是本地资源文件损害导致，@需要重新下载吗？";
                        break;
                }

                //删除资源 重新下载
                UIShowBox.Instance.ShowBoxMsg(ErrorTip, ()=> {
                    AssetsManager.AssetManager.Instance.DeleteLocalBundle(currentBundleName);
                    AssetsManager.AssetDown.Instance.DownAsset(currentBundleName);
                    loadedCount = 0;
                }, Application.Quit,false);
                return;
            }

            // Each branch moves to the next bundle and sets the step count: config 1, audioclip 2,
            // gameiconbase 3, roombase 4, others 5, then the hall scene.
            if (currentBundleName == AssetBundleStr.Config)
            {
                //加载配置资源状态
                ShowSlider("正在为您加载大厅音乐组件！请稍候...");
                //加载下一个资源
                currentBundleName = "hall/audioclip";
                // The music bundle is loaded through LoadHallMusic, while the later bundles use
                // LoadAsset.
                Tools.HNSingleton<ResourceCacheManager>.Instance.LoadHallMusic();
                loadedCount = 1;
            }
            else if (currentBundleName == "hall/audioclip")
            {
                //加载游戏列表
                ShowSlider("正在为您加载大厅游戏列表图标！请稍候...");
                currentBundleName = "hall/gameiconbase";

                // The loaded event for this bundle leads to the roombase step.
                Tools.HNSingleton<ResourceCacheManager>.Instance.LoadAsset(currentBundleName);
                loadedCount = 2;
            }
            else if (currentBundleName == "hall/gameiconbase")
            {
                //加载房间资源状态
                loadedCount = 3;
                ShowSlider("正在为您加载大厅房间列表图标！请稍候...");
                currentBundleName = "hall/roombase";
                // The loaded event for this bundle leads to the others step.
                Tools.HNSingleton<ResourceCacheManager>.Instance.LoadAsset(currentBundleName);
            }
            else if (currentBundleName == "hall/roombase")
            {
                // 加载大厅其他资源
                loadedCount = 4;
                ShowSlider("正在为您加载大厅其他资源！请稍候...");
                currentBundleName = "hall/others";
                // The loaded event for this bundle ends the chain and starts the hall scene load.
                Tools.HNSingleton<ResourceCacheManager>.Instance.LoadAsset(currentBundleName);
            }
            else if (currentBundleName == "hall/others")
            {
                // 加载大厅场景
                loadedCount = 5;
                ShowSlider("正在为您加载大厅场景！请稍候...");
                // Starts the icon loads before currentBundleName is cleared; once it is null,
                // later loaded events no longer match and are ignored.
                LoadHall();
                currentBundleName = null;
            }
        }

        /// <summary>
        /// Also runs when Unity tears the object down, so the game loading icon bundle is released
        /// whenever the game path was still selected.
        /// </summary>
        public void OnDestroy()
        {
            if (IsGame)
            {
                // Requires NextLevelName to still hold a numeric id whenever IsGame is true.
                int nameId = int.Parse(NextLevelName);
                string gameBundle = AssetBundleStr.GetGameLoadingIconBundle(nameId);
                AssetsManager.AssetManager.Instance.UnloadAssetBundle(gameBundle);
            }
            if (MultiLoading != null)
            {
                // Destroys the multi-loader and clears the field so it is not used again.
                MultiLoading.DestroySelf();
                MultiLoading = null;
            }
            
        }
    }
}
