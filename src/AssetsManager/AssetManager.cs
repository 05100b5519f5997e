/*
 * Loads asset bundles from local storage and runs the version check that decides whether bundles
 * or the app need updating. The first use of Instance creates a persistent singleton and fixes the
 * platform folder and storage roots. Initialize reads the local AppVersion.xml, then fetches the
 * server copy over HTTP and compares the two. Depending on the result it shows an update prompt,
 * wipes local bundles, or finishes and raises HNAssetManagerInitFinishedEvent. Request either
 * serves a bundle from LoadedAssets or starts one AssetLoading per bundle name, tracked in
 * LoadingAssets; on completion the named asset is loaded asynchronously, a loaded event fires and
 * the loader is destroyed. LoadConfig must finish before any unload, because dependency lookup
 * uses the manifest it loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Tools;
using CoroutinePackage;
using HallEvent;
using System;
using AssetsManager;
using ClientPlat;
using HNPlat;
using EventHandleModel;
using System.IO;
using System.Text;

namespace AssetsManager
{
    /// <summary>
    /// A MonoBehaviour, so loading work runs as coroutines on this component and ends if its
    /// GameObject is destroyed.
    /// </summary>
    public class AssetManager : MonoBehaviour
    {
        #region  public

        #region Init

        /// <summary>
        /// Starts and ends with a slash, so getAbsoluteURL and GetConfigPath can join a root, this
        /// constant and a folder or file name without adding separators.
        /// </summary>
        public const string kAssetBundlesPath = "/NorlaRioArcadeRes3/";
       
        public const string AppVersion = "AppVersion.xml";

        /// <summary>
        /// Set in InitPath from BaseLoader. It is also used as the bundle name that LoadConfig
        /// loads to obtain the AssetBundleManifest.
        /// </summary>
        public string platformFolderForAssetBundles;

        public AssetDown AssetDown;

        /// <summary>
        /// Stays null until InitCallback finds a manifest in the platform bundle.
        /// UnloadDependencies dereferences it, so unloading needs LoadConfig to have completed.
        /// </summary>
        private AssetBundleManifest m_AssetBundleManifest=null;

        /// <summary>
        /// Null when the local XML is missing or unreadable; PaerseSeverVersion then replaces it
        /// with the server copy and writes that copy to disk.
        /// </summary>
        public VersionManager LocalVersion;

        private VersionManager SeverVersion;

        /// <summary>
        /// Read root, set in InitPath to persistentDataPath. GetAssetPath uses it for local loads
        /// and DeleteAllLocalBundle uses it for deletion.
        /// </summary>
        private string m_BaseLocalDownloadingURL = string.Empty;

        /// <summary>
        /// Write root used by GetWritePath, GetConfigPath(local) and DeletLocalAsset, filled by
        /// InitWriteRoot.
        /// </summary>
        private string WriteRoot = string.Empty;

        /// <summary>
        /// In-flight loaders keyed by bundle name. At most one loader exists per name;
        /// AddLoadingAsset rejects a second one.
        /// </summary>
        private Dictionary<string, AssetLoading> LoadingAssets = new Dictionary<string, AssetLoading>();

        /// <summary>
        /// Bundles already loaded, keyed by bundle name. Entries are added through AddLoadedAsset
        /// and removed on unload or when an entry's Bundle is null.
        /// </summary>
        private Dictionary<string, AssetInfo> LoadedAssets = new Dictionary<string, AssetInfo>();

        private static AssetManager instance = null;

        public AssetBundleManifest AssetBundleManifestObject 
        {
            get 
            {
                return m_AssetBundleManifest;
            }
            set
            {
                m_AssetBundleManifest = value;
               
            }
        }

        /// <summary>
        /// Lazy singleton. instance is assigned only here, so an AssetManager added to a scene by
        /// any other means is not the object Instance returns. The new object survives scene loads,
        /// and InitPath runs before the getter returns, so every path helper sees the platform
        /// folder and roots.
        /// </summary>
        public static AssetManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject managerObject = new GameObject("AssetManager");
                    instance = managerObject.AddComponent<AssetManager>();
                    DontDestroyOnLoad(managerObject);
                    instance.InitPath();
                }
                return instance;
            }
        }

        void Awake()
        {
            this.AssetDown = new AssetDown();
        }

        /// <summary>
        /// LoadLocalVersion must run before the server fetch, because PaerseSeverVersion compares
        /// the server data against LocalVersion.
        /// </summary>
        public void Initialize()
        {
            HNLogger.Log("Initialize  AssetManager begin!", null, null);
            DontDestroyOnLoad(gameObject);
            LoadVersion();
        }

        private void LoadVersion()
        {
            LoadLocalVersion();
            loadSeverVersionsync();
        }

        /// <summary>
        /// Loads the platform-named bundle straight through RequestLoading, skipping the cache
        /// check in Request. The flag marks the loader as loading the manifest.
        /// </summary>
        public void LoadConfig()
        {
            AssetInfo info = new AssetInfo(platformFolderForAssetBundles);
            AssetRequest request = new AssetRequest(info, InitCallback);
            RequestLoading(request, true);
        }

        /// <summary>
        /// When the bundle is missing, the message box offers only a confirm button, and confirming
        /// calls QuitGame. If the bundle has no manifest asset, any previously stored manifest is
        /// kept and only the log reports the outcome.
        /// </summary>
        private void InitCallback(AssetRequest request)
        {
            AssetInfo info = request.info;
            AssetBundle bundle = info.Bundle;
            if (bundle == null)
            {
                string log = string.Format("加载 {0} 失败，不能初始化 AssetManager，程序将退出", info.AssetBundleName);
                HNLogger.ErrorInfo(log, "AssetManager", "InitCallback");
                ShowMesageBox(log, QuitGame, null, true);
                return;
            }

            AssetBundleManifest manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            if (manifest != null)
            {
                AssetBundleManifestObject = manifest;
            }

            if (AssetBundleManifestObject != null)
            {
                HNLogger.Log("init AssetBundleManifestObject finished!", null, null);
            }
            else
            {
                HNLogger.ErrorInfo("init AssetBundleManifestObject failed!", null, null);
            }
        }

        #endregion

        #region Public Load

        /// <summary>
        /// AssetBundle 资源加载
        /// </summary>
        /// <param name="assetName">AssetBundle 名称.Eg:clothes_apple.unity3d</param>
        /// <param name="resName">unity资源名称：Eg:ClothesPanelView</param>
        /// <param name="type">目标资源类型；Eg:GameObject</param>
        /// <param name="callback">返回回调函数</param>
        /// <param name="onFinish">加载数据结束函数</param>
        public void Request(string assetName, CallBackArg<AssetRequest> callback = null, string resName = "", System.Type type = null,CallBack onFinish=null)
        {
            // Packs the arguments into an AssetRequest. resName and type are used later by
            // LoadAssetRes; with an empty resName or a null type, only the bundle is loaded and
            // target stays unset.
            AssetInfo info = new AssetInfo(assetName);
            AssetRequest request = new AssetRequest(info, callback);
            request.assetName = resName;
            request.type = type;
            request.SetOnFinished(onFinish);
            Request(request);
        }  

        public void Request(AssetRequest request)
        {
            // Requests with no bundle name are dropped silently and their callbacks never run.
            if (request == null || request.info==null || string.IsNullOrEmpty(request.info.AssetBundleName))
            {
                return;
            }
            string AssetBundleName = request.info.AssetBundleName;

            // Cache hit: the loaded event fires immediately with success, and the request callback
            // runs after ReadyCallBack loads the named asset. An entry whose Bundle is null is
            // treated as stale, removed, and reloaded below.
            AssetInfo info = GetAssetFromCache(AssetBundleName);
            if (info != null)
            {
                if (info.Bundle!=null)
                {
                    string log=string.Format("缓存中已经包含资源:{0},直接获取", AssetBundleName);

                    HNLogger.Log(log, "AssetManager", "Request");

                    request.info = info;

                    HNHallLocalAssetLoadedEvent hallLocalEvent = new HNHallLocalAssetLoadedEvent();
                    hallLocalEvent.isSuccess = true;
                    hallLocalEvent.ErrorCode = AssetLoadingError.NONE;
                    hallLocalEvent.LoadedBundel = AssetBundleName;
                    HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(hallLocalEvent);

                    StartCoroutine(ReadyCallBack(request));
                    return;
                }
                else
                {
                    RemoveLoadedAsset(info);
                }
            }
           
            //检测同步的加载
            RequestLoading(request, false);
            
        }

        /// <summary>
        /// If a loader for the same bundle name already exists, the new loader's GameObject is
        /// destroyed and nothing here invokes the second request's callback. Only the first request
        /// for a name is answered.
        /// </summary>
        private void RequestLoading(AssetRequest request,bool isLoadingAssetBundleManifest=false)
        {
            AssetLoading loading = AssetLoading.CreatRequest(request, OnRequestCallBack);
            loading.isLoadingAssetBundleManifest = isLoadingAssetBundleManifest;


            string AssetBundleName = request.info.AssetBundleName;

            if (!AddLoadingAsset(loading))
            {
                string log = "该请求已经发起:" + AssetBundleName;

                HNLogger.WarningInfo(log, "AssetManager", "Request");

                Destroy(loading.gameObject);
                return;
            }

            if (string.IsNullOrEmpty(AssetBundleName))
            {
                Debug.LogError("[RequestLoading]AssetBundleName is null");
                return;
            }

            // The path is always built with isLocal true, so loading reads from the read root
            // under persistentDataPath and never from the server URL.
            string LoadPath = GetAssetPath(AssetBundleName, true);
            loading.LoadPath = LoadPath;
            loading.StartLoad();
        }

        #endregion

        #region Version

        /// <summary>
        /// A missing file wipes the local bundle folder, since no version data is left to match
        /// those files against. A read or parse exception deletes both the version file and the
        /// bundles, so the next step starts from an empty local state.
        /// </summary>
        public void LoadLocalVersion()
        {
            string localPath = GetConfigPath(AppVersion, true);
            try
            {
                if (File.Exists(localPath))
                {
                    LocalVersion = HNXmlHelper.ReadXML<VersionManager>(localPath);
                    LocalVersion.Init();
                }
                else
                {
                    string log = string.Format("不存在文件:{0}", localPath);
                    HNLogger.Log(log, "AssetManager", "LoadLocalVersion");
                    DeletLocalAsset();
                }
            }
            catch (Exception e)
            {
                HNLogger.LogException(e);
                DeletLocalVersion();
                DeletLocalAsset();
            }
        }

        private void DeletLocalVersion()
        {
            string localPath = GetConfigPath(AppVersion, true);
            if (File.Exists(localPath))
            {
                File.Delete(localPath);
            }
        }

        /// <summary>
        /// Deletes WriteRoot + kAssetBundlesPath + platform folder, recursively. AppVersion.xml
        /// sits one level higher (see GetConfigPath), so this step leaves it in place.
        /// </summary>
        private void DeletLocalAsset()
        {
            StringBuilder localPath = new StringBuilder();
            localPath.Append(GetWriteRelativeRoot());
            localPath.Append(AssetManager.kAssetBundlesPath);
            localPath.Append(AssetManager.Instance.platformFolderForAssetBundles);

            HNLogger.Log("删除所有资源文件", "AssetManager", "DeletLocalAsset");

            if (Directory.Exists(localPath.ToString()))
            {
                Directory.Delete(localPath.ToString(), true);
            }
        }

        /// <summary>
        /// Starts an asynchronous HTTP GET; the result arrives in DownSeverVersionCallback. Message
        /// boxes raised from that path go through Loom.DispatchToMainThread.
        /// </summary>
        public void loadSeverVersionsync()
        {
            string severPath = GetConfigPath(AppVersion, false);
            HNLogger.Log(severPath, "AssetManager", "loadSeverVersionsync");
            HNHttpDwon.DoGet(severPath, DownSeverVersionCallback, "application/octet-stream").StartDown();
        }

        /// <summary>
        /// On a network error the game shows a confirm-only box that quits, and no init-finished
        /// event is raised.
        /// </summary>
        private void DownSeverVersionCallback(HNHttpDwon down)
        {
            if (down.HaveError)
            {
                Loom.DispatchToMainThread(() =>
                {
                    ShowMesageBox("网络异常，请重新进入游戏！", QuitGame, null, true);
                }, false, true);
                return;
            }

            string xmlStr = down.GetResponseText();
            PaerseSeverVersion(xmlStr);
        }

        /// <summary>
        /// The checks run in a fixed order. A parse failure shows the update prompt with tip code
        /// 1. A null LocalVersion adopts the server copy and writes it to disk. A forced app update
        /// shows the prompt with tip code 0. A newer bundle version wipes local bundles and adopts
        /// the server copy. Either prompt returns early, so HNAssetManagerInitFinishedEvent is
        /// raised only when no prompt was shown.
        /// </summary>
        private void PaerseSeverVersion(string xmlStr)
        {
            HNLogger.Log(xmlStr, "AssetManager", "LoadSeverVersion");
            try
            {
                SeverVersion = new VersionManager();
                SeverVersion.ParseXml(xmlStr);
                SeverVersion.Init();
            }
            catch (Exception e)
            {
                HNLogger.Log(e.Message + "/n/n" + e.StackTrace, null, null);
                int tipCode = 1;
                string msg = string.Format("提示:{0}@发现新版本,立即更新", tipCode);
                Loom.DispatchToMainThread(() =>
                {
                    ShowMesageBox(msg, AppUpdate, QuitGame, false);
                }, false, true);
                return;
            }

            // After this assignment LocalVersion is non-null, so BundleUpdateAvailable below can
            // read its BundleVersion.
            if (LocalVersion == null)
            {
                LocalVersion = SeverVersion;
                SeverVersion.WriteVersionToLocal(false);
            }

            if (AppUpdateAvailable())
            {
                HNLogger.Log("检测到有强制更新", null, null);
                int tipCode = 0;
                string msg = string.Format("提示:{0}@发现新版本,立即更新", tipCode);
                Loom.DispatchToMainThread(() =>
                {
                    ShowMesageBox(msg, AppUpdate, QuitGame, false);
                }, false, true);
                return;
            }

            if (BundleUpdateAvailable())
            {
                DeletLocalAsset();
                // The adopted version is not written to disk here; UpdateLocalVersion writes it
                // later, one bundle at a time.
                LocalVersion = SeverVersion;
            }

            AssetDown.Instance.InitCheckDownAssetList();

            HNAssetManagerInitFinishedEvent initFinishedEvent = new HNAssetManagerInitFinishedEvent();
            initFinishedEvent.Result = true;
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(initFinishedEvent);
        }

        private void ShowMesageBox(string msg, CallBack confirmEvent = null, CallBack CancelEvent = null, bool isOnlyConfirm = false)
        {
            if (HallUI.TransitionalSence.Instance != null)
            {
                HallUI.TransitionalSence.Instance.tipBox.ShowBoxMsg(msg, confirmEvent, CancelEvent, isOnlyConfirm);
            }
            else
            {
                UIShowBox.Instance.ShowBoxMsg(msg, confirmEvent, CancelEvent, isOnlyConfirm);
            }
        }

        /// <summary>
        /// Returns false when running without the hall, when server data is absent, or when the
        /// server bundle version is 0. Otherwise it returns true only if the server version is
        /// strictly greater: server 5 with local 4 gives true, and server 5 with local 5 gives
        /// false.
        /// </summary>
        public bool BundleUpdateAvailable()
        {
            if (!GameListAdapter.isWithHall)
            {
                return false;
            }

            if (SeverVersion == null)
            {
                string log = "服务器资源版本控制为空，不更新程序";
                HNLogger.Log(log, "AssetManager", "CheckAppUpdate");
                return false;
            }

            if (SeverVersion.BundleVersion.CurrentVersion == 0d)
            {
                return false;
            }

            if (SeverVersion.BundleVersion.CurrentVersion > LocalVersion.BundleVersion.CurrentVersion)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region AppVersion

        /// <summary>
        /// Compares the server app version with the fixed value 3.19, not with LocalVersion. A
        /// server value of 3.2 returns true; 3.19 or lower returns false.
        /// </summary>
        public bool AppUpdateAvailable()
        {
            if (!GameListAdapter.isWithHall)
            {
                return false;
            }

            if (SeverVersion == null)
            {
                string log = "服务器资源版本控制为空，不更新程序";
                HNLogger.Log(log, "AssetManager", "CheckAppUpdate");
                return false;
            }

            if (SeverVersion.AppVersion.CurrentVersion > 3.19)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Destroys every in-flight loader before quitting, then clears the table so no stale
        /// references remain.
        /// </summary>
        private void QuitGame()
        {
            HNLogger.Log("取消强制更新，程序退出", null, null);

            foreach (AssetLoading loading in LoadingAssets.Values)
            {
                loading.DestroySelf();
            }
            LoadingAssets.Clear();

            Application.Quit();
        }

        /// <summary>
        /// On iPhone the update URL opens externally; on other platforms PackageManager downloads
        /// it. An empty URL does nothing, and the prompt that called this has already closed.
        /// </summary>
        private void AppUpdate()
        {
            string url = SeverVersion.UpdateUrl.CurrentUrl;
            if (!string.IsNullOrEmpty(url))
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    Application.OpenURL(url);
                }
                else
                {
                    PackageManager.Instance.StartDownload(url);
                }
            }
        }

        #endregion

        #region API

        /// <summary>
        /// Returns true when the bundle's local version differs from the server's in either
        /// direction, or when there is no local version data. It returns false when server data is
        /// absent. isFinished is only logged: with local 2 and server 3 the result is true, and
        /// with 3 and 3 it is false whatever the write state.
        /// </summary>
        public bool CheckLatestAssetAvailbale(string AssetBundleName)
        {
            string log = null;
            if (SeverVersion == null)
            {
                log = "服务器版本控制为空";
                HNLogger.Log(log, "AssetManager", "CheckLatestAssetAvailbale");
                return false;
            }
            if (LocalVersion == null)
            {
                log = "本地版本控制为空";
                HNLogger.Log(log, "AssetManager", "CheckLatestAssetAvailbale");
                return true;
            }

            double SeverVersionCode = SeverVersion.GetBundleVersion(AssetBundleName);
            double LocalVersionCode = LocalVersion.GetBundleVersion(AssetBundleName);
            bool isFinished = LocalVersion.isWritingFinished(AssetBundleName);

            if (SeverVersionCode != LocalVersionCode)
            {
                log = string.Format("检测资源本地版本号,资源名称:{0},本地版本号:{1},服务器版本号:{2},是否已经完成写入:{3}", AssetBundleName, LocalVersionCode, SeverVersionCode, isFinished);
                HNLogger.Log(log, "AssetManager", "CheckLatestAssetAvailbale");
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Both write-state helpers dereference LocalVersion, so they need the version load to have
        /// produced one.
        /// </summary>
        public bool isWritingFinished(string AssetBundleName)
        {
            return LocalVersion.isWritingFinished(AssetBundleName);
        }

        public void SetWritingFinished(string AssetBundleName,bool isFinished)
        {
            LocalVersion.SetWritingFinished(AssetBundleName,isFinished);
        }

        #endregion

        #region Process


        private void OnRequestCallBack(AssetLoading loading)
        {
            StartCoroutine(ReadyDestroyloading(loading));
        }

        /// <summary>
        /// The loading entry is removed first, so a new request for the same bundle can start while
        /// this coroutine is still running. On success the named asset is loaded and the request
        /// callback runs before the event fires. On CreatError or IOError the local file is deleted
        /// so the same file is not loaded again.
        /// </summary>
        IEnumerator ReadyDestroyloading(AssetLoading loading)
        {
            AssetRequest request = loading.request;
            string assetName = request.info.AssetBundleName;
            //移除
            RemoveLoadingAsset(loading);

            if (!loading.HaveError)
            {
                yield return StartCoroutine(ReadyCallBack(request));
            }
            else
            {
                if (loading.Error == AssetLoadingError.CreatError || loading.Error == AssetLoadingError.IOError)
                {
                    HNLogger.Log("资源加载出现异常.删除本地文件:" + assetName, "AssetManager", "ReadyDestroyloading");

                    DeleteLocalBundle(assetName);
                }
            }

            // Fires for both success and failure. ErrorCode carries the loader's error so
            // listeners can tell the cases apart.
            HNHallLocalAssetLoadedEvent hallLocalEvent = new HNHallLocalAssetLoadedEvent();
            hallLocalEvent.isSuccess = !loading.HaveError;
            hallLocalEvent.ErrorCode = loading.Error;
            hallLocalEvent.LoadedBundel = assetName;
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(hallLocalEvent);

            request.DestroySelf();
            DestroyObject(loading.gameObject);

            GC.Collect();
        }

        /// <summary>
        /// The request callback runs even when LoadAssetRes exits early, in which case
        /// request.target is left unset.
        /// </summary>
        IEnumerator ReadyCallBack(AssetRequest request)
        {
            yield return StartCoroutine(LoadAssetRes(request));
            request.ReadCallBack();
            request.DestroySelf();
        }

        /// <summary>
        /// Uses GetWritePath, the same file location that CheckLocalAssetExits tests.
        /// </summary>
        public void DeleteLocalBundle(string AssetBundleName)
        {
            string filePath = GetWritePath(AssetBundleName);
           
            if (File.Exists(filePath))
            {
                string log = string.Format("删除已经存在文件：{0}", filePath);
                
                HNLogger.Log(log, "AssetManager", "DeleteLocalBundle");
                
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Deletes the whole resource directory under the read root, including AppVersion.xml.
        /// DirectoryInfo.Delete throws if the directory does not exist.
        /// </summary>
        public void DeleteAllLocalBundle()
        {
            string localURL = m_BaseLocalDownloadingURL + AssetManager.kAssetBundlesPath;
            DirectoryInfo direction = new DirectoryInfo(localURL);
            direction.Delete(true);
        }

        /// <summary>
        /// Copies one bundle's server version into LocalVersion and writes the whole XML. Both
        /// SeverVersion and LocalVersion must be non-null.
        /// </summary>
        public void UpdateLocalVersion(string AssetBundleName,bool isWritingFinished = false)
        {
            double versionCode = SeverVersion.GetBundleVersion(AssetBundleName);
            LocalVersion.SetBundleVersion(AssetBundleName, versionCode, isWritingFinished);
            LocalVersion.WriteVersionToLocal(false);
        }



        #endregion

        #endregion

        #region Load .unity3d

        /// <summary>
        /// Any missing input (resource name, bundle, or type) ends the coroutine without touching
        /// request.target. A completed load assigns br.asset even when it is null, after logging
        /// the error.
        /// </summary>
        IEnumerator LoadAssetRes(AssetRequest request)
        {
            bool isSuccess = true;

            if (string.IsNullOrEmpty(request.assetName))
            {
                isSuccess = false;
                yield break;
            }

            if (request.info == null || request.info.Bundle==null)
            {
                isSuccess = false;
                yield break ;
            }

            if (request.type ==null)
            {
                isSuccess = false;
                yield break;
            }

            if (isSuccess)
            {
                AssetBundle bundle = request.info.Bundle;
                string AssetName =request.assetName;
                System.Type type =request.type;
                //加载待使用的AssetBundle
                AssetBundleRequest br = bundle.LoadAssetAsync(AssetName, type);
                yield return br;
                if (br.isDone)
                {
                    if (br.asset==null)
                    {
                        string msg = string.Format("[AssetManager][LoadAssetRes]加载资源失败，资源名称：{0},类型:{1}", AssetName, type.ToString());
                        Debug.LogError(msg);
                    }
                    request.target =br.asset;
                }
            }
        }

        #endregion


        #region Cache Asset

        /// <summary>
        /// 查看程序自身正在加载的资源缓存
        /// </summary>
        /// <param name="AssetBundleName"></param>
        /// <returns></returns>
        public bool AssetIsLoading(string AssetBundleName)
        {
            return LoadingAssets.ContainsKey(AssetBundleName);
        }

        public AssetLoading GetLoadingAsset(string AssetBundleName)
        {
            if (AssetIsLoading(AssetBundleName))
            {
                return LoadingAssets[AssetBundleName];
            }
            return null;
        }

        /// <summary>
        /// Rejects an empty name or a duplicate. With a duplicate, the loader already in the table
        /// is kept.
        /// </summary>
        private bool AddLoadingAsset(AssetLoading loading)
        {
            AssetRequest request = loading.request;
            if (request == null || request.info == null || string.IsNullOrEmpty(request.info.AssetBundleName))
            {
                return false;
            }
            if (AssetIsLoading(request.info.AssetBundleName))
            {
                return false;
            }


            LoadingAssets.Add(request.info.AssetBundleName, loading);
            return true;
        }

        /// <summary>
        /// Returns false when the loader has no name or is not tracked, so a second removal does
        /// nothing.
        /// </summary>
        private bool RemoveLoadingAsset(AssetLoading loading)
        {
            AssetRequest request = loading.request;

            if (request == null || request.info == null || string.IsNullOrEmpty(request.info.AssetBundleName))
            {
                return false;
            }
            if (!AssetIsLoading(request.info.AssetBundleName))
            {
                return false;
            }

            LoadingAssets.Remove(request.info.AssetBundleName);
            return true;
        }

        /// <summary>
        /// 查看AssetManager 已经缓存的资源
        /// </summary>
        /// <param name="AssetBundleName"></param>
        /// <returns></returns>
        public AssetInfo GetAssetFromCache(string AssetBundleName)
        {
            if (AssetIsCached(AssetBundleName))
            {
                return LoadedAssets[AssetBundleName];
            }
            return null;
        }

        public bool AssetIsCached(string AssetBundleName)
        {
            return LoadedAssets.ContainsKey(AssetBundleName);
        }

        /// <summary>
        /// The first entry for a name wins; a later AssetInfo with the same name is refused and the
        /// caller keeps ownership of it.
        /// </summary>
        public bool AddLoadedAsset(AssetInfo info)
        {
            if (info == null || string.IsNullOrEmpty(info.AssetBundleName))
            {
                return false;
            }
            string AssetBundleName = info.AssetBundleName;

            if (AssetIsCached(AssetBundleName))
            {
                return false;
            }

            LoadedAssets.Add(AssetBundleName, info);
            return true;
        }

        public bool RemoveLoadedAsset(AssetInfo info)
        {
            if (info == null || string.IsNullOrEmpty(info.AssetBundleName))
            {
                return false;
            }
            string AssetBundleName = info.AssetBundleName;
            if (!AssetIsCached(AssetBundleName))
            {
                return false;
            }
            LoadedAssets.Remove(AssetBundleName);
            return true;
        }

        #endregion

        #region Unload


        /// <summary>
        /// 卸载所有AssetBundle
        /// </summary>
        /// <param name="reserved"></param>
        public void UnLoadAllAssetBundle(List<string> reserved = null)
        {
            // Adds the Config bundle to the caller's list, so a list passed in is modified. Names
            // are collected first because UnloadAssetBundle removes entries from LoadedAssets, and
            // changing a Dictionary while enumerating its Keys throws.
            List<string> baseDownload = new List<string>();

            if (reserved == null)
            {
                reserved = new List<string>();
            }
            reserved.Add(AssetBundleStr.Config);

            //筛选需要卸载的AssetBundle
            foreach (string AssetBundleName in LoadedAssets.Keys)
            {
                if (reserved.Contains(AssetBundleName))
                {
                    continue;
                }
                else
                {
                    baseDownload.Add(AssetBundleName);
                }
            }

            for (int iter = 0; iter < baseDownload.Count; iter++)
            {
                string AssetBundleName = baseDownload[iter];

                // The reserved list filters only these top-level names. Dependencies go through
                // UnloadAssetBundleInternal, which checks IsReserved but not this list.
                UnloadAssetBundle(AssetBundleName);
            }

        }

        public void UnloadAssetBundle(string assetBundleName)
        {
            string log = string.Format("卸载 资源:{0}", assetBundleName);
            HNLogger.Log(log, "AssetManager", "UnloadAssetBundle");

            UnloadAssetBundleInternal(assetBundleName);

            UnloadDependencies(assetBundleName);
            System.GC.Collect();
        }

        protected void UnloadDependencies(string assetBundleName)
        {
            // Uses the manifest loaded by LoadConfig. GetAllDependencies returns the full
            // transitive list, so each dependency is unloaded directly rather than recursively.
            string[] dependencies = AssetBundleManifestObject.GetAllDependencies(assetBundleName);
            if (dependencies.Length == 0)
            {
                return;
            }

            foreach(string dependencyName in dependencies)
            {
                UnloadAssetBundleInternal(dependencyName);
            }
        }

        /// <summary>
        /// Bundles whose type IsReserved accepts are never unloaded, even as dependencies. The
        /// ContainsKey branch below is reached only when the name maps to a null AssetInfo. The
        /// entry leaves the cache before UnLoad, so a later Request reloads the bundle instead of
        /// reusing it.
        /// </summary>
        protected void UnloadAssetBundleInternal(string assetBundleName)
        {
            /// 检查AssetBundleName 是否需要保留
            if (IsReserved(assetBundleName))
            {
                return;
            }

            AssetInfo assetInfo = GetAssetFromCache(assetBundleName);

            if (assetInfo == null)
            {
                HNLogger.ErrorInfo(string.Format("资源:{0}不存在", assetBundleName), "AssetManager", "UnloadAssetBundleInternal");

                if (LoadedAssets.ContainsKey(assetBundleName))
                {
                    LoadedAssets.Remove(assetBundleName);
                }

                return;
            }

            RemoveLoadedAsset(assetInfo);
            assetInfo.UnLoad();
        }


        /// <summary>
        /// 是否保持AssetBundle在内存中不被销毁
        /// </summary>
        /// <param name="BundleName"></param>
        /// <returns></returns>
        protected bool IsReserved(string BundleName)
        {
            //机型适配的序列帧在gameicon加载时处理
            AssetType type = AssetBundleStr.GetAssetType(BundleName);
            
            // Only two types are kept in memory (GameIconItem and Others); every other type from
            // AssetBundleStr.GetAssetType can be unloaded.
            if (type == AssetType.GameIconItem)
            {
                return true;
            }
            if (type == AssetType.Others)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region private

        #region Private API

        #region 获取下载Url函数
        /// <summary>
        /// This yields Root + "/NorlaRioArcadeRes3/" + platform folder + "/". For example, root
        /// "/data" and folder "Android" give "/data/NorlaRioArcadeRes3/Android/".
        /// </summary>
        string getAbsoluteURL(string Root)
        {
            //区分平台
            string url = string.Format(@"{0}{1}{2}/", Root, AssetManager.kAssetBundlesPath, platformFolderForAssetBundles);

            return url;
        }

        /// <summary>
        /// Local paths use the read root. Remote paths use WebConfig's DownLoadUpdateAddress when
        /// the platform flag is set and the address is non-empty; otherwise they use
        /// BaseWebDownloadingURL. For example, local root "/p", folder "Android" and name
        /// "a.unity3d" give "/p" + kAssetBundlesPath + "Android/a.unity3d".
        /// </summary>
        public string GetAssetPath(string name, bool isLocal)
        {
            string url = null;

            if (isLocal)
            {
                url = getAbsoluteURL(m_BaseLocalDownloadingURL) + name;
            }
            else
            {
                if (HNSingleton<PlatFormConfig>.Instance.IsUserServerUpdateAddress && !string.IsNullOrEmpty(HNSingleton<WebConfig>.Instance.DownLoadUpdateAddress))
                {
                    url = getAbsoluteURL(HNSingleton<WebConfig>.Instance.DownLoadUpdateAddress) + name;
                }
                else
                {
                    url = getAbsoluteURL(HNSingleton<PlatFormConfig>.Instance.BaseWebDownloadingURL) + name;
                }
            }

            return url;
        }

        /// <summary>
        /// 判定本地资源是否存在
        /// </summary>
        /// <param name="AssetBundleName"></param>
        /// <returns></returns>
        public bool CheckLocalAssetExits(string AssetBundleName)
        {
            // Checks the write path. Because both roots are persistentDataPath, this is the same
            // file that Request loads.
            string url = GetWritePath(AssetBundleName);
            bool re = File.Exists(url);
            return re;
        }

        /// <summary>
        /// The platform folder has no trailing slash here, unlike getAbsoluteURL, so one is
        /// appended before the bundle name.
        /// </summary>
        public string GetWritePath(string AssetBundleName)
        {
            StringBuilder localPath = new StringBuilder();
            localPath.Append(GetWriteRelativeRoot());
            localPath.Append(AssetManager.kAssetBundlesPath);
            localPath.Append(AssetManager.Instance.platformFolderForAssetBundles);
            localPath.Append("/").Append(AssetBundleName);

            return localPath.ToString();
        }

        /// <summary>
        /// The root is chosen the same way as in GetAssetPath, so local and server version files
        /// share the same relative path.
        /// </summary>
        public string GetConfigPath(string ConfigName,bool isLocal=true)
        {
            StringBuilder localPath = new StringBuilder();
            //转换为绝对Url
            string r = null;
            if (isLocal)//本地获取
            {
                r = GetWriteRelativeRoot();
            }
            else
            {
                if (HNSingleton<PlatFormConfig>.Instance.IsUserServerUpdateAddress && !string.IsNullOrEmpty(HNSingleton<WebConfig>.Instance.DownLoadUpdateAddress))
                {
                    r = HNSingleton<WebConfig>.Instance.DownLoadUpdateAddress;
                }
                else
                {
                    r = HNSingleton<PlatFormConfig>.Instance.BaseWebDownloadingURL;
                }
            }
            localPath.Append(r);
            localPath.Append(AssetManager.kAssetBundlesPath);
            // Version files sit directly under the resource root, not inside the platform folder.
            // For example: root + "/NorlaRioArcadeRes3/AppVersion.xml".
            localPath.Append(ConfigName);
            return localPath.ToString();
        }
         

        #endregion
 
        #endregion
        #endregion

        #region 初始化

        /// <summary>
        /// 设置资源下载路径本地资源读取
        /// </summary>
        void InitPath()
        {
            // The platform folder must be set before any path is built, because every path helper
            // appends it.
            platformFolderForAssetBundles = BaseLoader.GetPlatformFolderForAssetBundles(Application.platform);
            m_BaseLocalDownloadingURL = GetReadRelativeRoot();

            InitWriteRoot();
        }

        private void InitWriteRoot()
        {

            string WriteRoot=null;
            // Both branches choose persistentDataPath, so the write root equals the read root on
            // every platform.
            if (Application.platform == RuntimePlatform.Android)
            {
                WriteRoot = Application.persistentDataPath;
            }
            else
            {
                WriteRoot = Application.persistentDataPath;
            }

            this.WriteRoot = WriteRoot;
        }

        public string GetWriteRelativeRoot()
        {
            return WriteRoot;
        }

        public string GetReadRelativeRoot()
        {
            return Application.persistentDataPath;
        }

        #endregion

        #region Life

        /// <summary>
        /// Destroys the static AssetDown.Instance, not the AssetDown field created in Awake.
        /// </summary>
        void OnDestroy()
        {
            if (AssetDown.Instance!=null)
            {
                AssetDown.Instance.DestroySelf();
            }
        }

        #endregion
            
    }
}
