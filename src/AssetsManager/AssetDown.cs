/*
 * Downloads asset bundles through DownloadThread workers, tracked in a static map from bundle name
 * to thread that every instance and subclass shares. DownAsset skips bundles already in the map
 * and answers bundles that are current locally with an immediate success event. Otherwise it calls
 * StartLoading, which registers the thread and notifies the background downloader. On completion
 * the thread raises HNDownAssetComplete, updates or deletes the local file, and frees its slot.
 * AssetDown walks its check list by index, starting one bundle per BeginCheckDown or CheckNextDown
 * call. AssetMultiDown reuses that list for a caller's batch: it advances when a completion event
 * for its current bundle reports success, and calls its finish callback once the index passes the
 * end.
 */
using UnityEngine;
using Tools;
using System.Collections.Generic;
using EventHandleModel;

namespace AssetsManager
{
    /// <summary>
    /// 提供资源下载的方法
    /// </summary>
    public class AssetDown
    {
        private static AssetDown instance = null;
        /// <summary>
        /// Built lazily, and null once the game is quitting. This field is separate from
        /// AssetAutoDown.Instance, since each class declares its own static.
        /// </summary>
        public static AssetDown Instance
        {
            get
            {
                if (instance == null)
                {
                    if (UIQuitGameControl.IsQuitGame)
                    {
                        HNLogger.Log("程序已经退出，不再创建对象,返回 NULL!", "AssetDown", "Instance");
                        return null;
                    }
                    instance = new AssetDown();
                }
                return instance;
            }
        }
        protected bool IsDwoning = false;

        /// <summary>
        /// Index in CheckDownList of the bundle being fetched. A value equal to Count means the
        /// list is done.
        /// </summary>
        protected int CheckDownIndex = 0;
        protected List<string> CheckDownList = new List<string>();

        /// <summary>
        /// Static, so this class, the AssetAutoDown singleton and every AssetMultiDown share one
        /// registry. Because Dictionary.Add throws on a duplicate key, a bundle can be in flight
        /// only once. StartLoading adds entries and OnDownComplete removes them, both under a lock
        /// on this dictionary, while ContainsKey and Count reads take no lock.
        /// </summary>
        protected static Dictionary<string, DownloadThread> AssetDowning = new Dictionary<string, DownloadThread>();
        /// <summary>
        /// Starts true and is refreshed only by isWifi.
        /// </summary>
        public static bool isOnWifi = true;

        /// <summary>
        /// Rebuilds the check list from scratch and resets the index. The config bundle is always
        /// listed; hall bundles and the icons of selected games are listed only when the hall is
        /// present. Each add skips bundles that are already current, so the logged count is the
        /// number that actually need fetching.
        /// </summary>
        public virtual void InitCheckDownAssetList()
        {
            CheckDownList.Clear();
            AddToDownList(AssetBundleStr.Config);

            if (ClientPlat.GameListAdapter.isWithHall)
            {
                AddToDownList("hall/audioclip");
                AddToDownList("hall/roombase");
                AddGameIconAsset();
                AddToDownList("hall/others");
            }

            this.CheckDownIndex = 0;
            HNLogger.Log("需要下载资源的个数:" + CheckDownList.Count, "AssetDown", "AddCheckDownAssetList");
        }

        /// <summary>
        /// Adds a bundle only when it is missing, not fully written, or flagged by the
        /// latest-version check, and never adds the same name twice. The check can delete the local
        /// file as a side effect.
        /// </summary>
        public virtual void AddToDownList(string BundleName)
        {
            if (!LocalBundleAvaible(BundleName) && !CheckDownList.Contains(BundleName))
            {
                CheckDownList.Add(BundleName);
            }
        }
        public virtual void AddToDownList(string[] BundleName)
        {
            if (BundleName != null && BundleName.Length > 0)
            {
                for (int i = 0; i < BundleName.Length; i++)
                {
                    string name = BundleName[i];
                    AddToDownList(name);
                }
            }
        }
        /// <summary>
        /// Converting to an array routes the call through the virtual array overload, so
        /// AssetMultiDown's batch handling applies here too.
        /// </summary>
        public virtual void AddToDownList(List<string> BundleName)
        {
            if (BundleName != null && BundleName.Count > 0)
            {
                AddToDownList(BundleName.ToArray());
            }
        }
        /// <summary>
        /// Resets to the first item and starts only that one. The rest are started one at a time by
        /// CheckNextDown.
        /// </summary>
        public virtual void BeginCheckDown()
        {
            this.CheckDownIndex = 0;
            if (this.CheckDownList.Count > 0)
            {
                string AssetBundleName = this.CheckDownList[CheckDownIndex];
                DownAsset(AssetBundleName);
            }
        }
        /// <summary>
        /// Empty when the list is empty or the index has run past the end. Example: after the last
        /// of three items, the index is 3 and this returns an empty string.
        /// </summary>
        public string CurrentDownAssetName
        {
            get
            {
                if (this.CheckDownList.Count == 0)
                {
                    return string.Empty;
                }
                if (CheckDownIndex < CheckDownList.Count && CheckDownIndex >= 0)
                {
                    string bundleName = this.CheckDownList[CheckDownIndex];
                    return bundleName;
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Advances first, then starts the bundle at the new index. Example: with three items and
        /// the index at 2, the call sets the index to 3, starts nothing, and CheckDownIsOver
        /// becomes true.
        /// </summary>
        public void CheckNextDown()
        {
            CheckDownIndex++;
            if (!CheckDownIsOver())
            {
                string AssetBundleName = this.CheckDownList[CheckDownIndex];
                string msg = string.Format("当前指针:{0},下载资源:{1}", CheckDownIndex, AssetBundleName);
                HNLogger.Log(AssetBundleName, "AssetDown", "CheckNextDown");
                DownAsset(AssetBundleName);
            }
        }
        public int GetCheckDownTotalCount()
        {
            return this.CheckDownList.Count;
        }
        /// <summary>
        /// An empty list counts as finished.
        /// </summary>
        public bool CheckDownIsOver()
        {
            if (this.CheckDownList.Count == 0)
            {
                return true;
            }
            if (CheckDownIndex < this.CheckDownList.Count)
            {
                return false;
            }
            return true;
        }
        private void AddBaseMovies()
        {
            AddToDownList("hall/hnhall");
            AddToDownList("hall/hnroom");
        }
        /// <summary>
        /// Lists the shared icon bundle first, then one icon bundle for each selected game.
        /// </summary>
        private void AddGameIconAsset()
        {
            AddToDownList("hall/gameiconbase");
            List<int> SelectedGames = Tools.HNSingleton<GameManager>.Instance.SelectedGames;
            for (int i = 0; i < SelectedGames.Count; i++)
            {
                int GameNameId = SelectedGames[i];
                string GameIcon = AssetBundleStr.GetGameIconBundle(GameNameId);
                AddToDownList(GameIcon);
            }
        }
        private void AddRoomAsset()
        {
            CheckDownList.Add("hall/roombase");
            List<int> SelectedGames = Tools.HNSingleton<GameManager>.Instance.SelectedGames;
            for (int i = 0; i < SelectedGames.Count; i++)
            {
                int GameNameId = SelectedGames[i];
                string Room = AssetBundleStr.GetRoomBundle(GameNameId);
                AddToDownList(Room);
            }
        }
        private void AddDeskAsset()
        {
            List<int> SelectedGames = Tools.HNSingleton<GameManager>.Instance.SelectedGames;
            for (int i = 0; i < SelectedGames.Count; i++)
            {
                int GameNameId = SelectedGames[i];
                string Desk = AssetBundleStr.GetDeskBundle(GameNameId);
                AddToDownList(Desk);
            }
        }

        /// <summary>
        /// Destroys every registered thread, not only those this instance started, because the map
        /// is static.
        /// </summary>
        public virtual void DestroySelf() 
        {
            foreach (DownloadThread down in AssetDowning.Values)
            {
                down.DestroySelf();
            }
            // A destroyed thread no longer calls back, so nothing else would free its slot.
            AssetDowning.Clear();
        }
        /// <summary>
        /// Returns the thread's progress value, or 0 for any bundle not in flight, including one
        /// that has finished and left the map.
        /// </summary>
        public float GetDownProcess(string AssetBundleName)
        {
            if(AssetDowning.ContainsKey(AssetBundleName))
            {
                return AssetDowning[AssetBundleName].progress;
            }
            return 0;
        }
        /// <summary>
        /// Three outcomes. A bundle already in flight is logged and gets no second thread. A bundle
        /// that is current locally gets a success event raised synchronously on the calling thread.
        /// Any other bundle gets a new thread whose completion goes to the virtual OnDownComplete,
        /// so a subclass override receives it.
        /// </summary>
        public void DownAsset(string AssetBundleName)
        {
            if (AssetIsDowning(AssetBundleName))
            {
                HNLogger.Log("正在下载中 :" + AssetBundleName, "AssetDown", "AssetBundleName");
                return;
            }
            HNLogger.Log("Start Down Asset :" + AssetBundleName, "AssetDown", "AssetBundleName");

            if (LocalBundleAvaible(AssetBundleName))
            {
                AssetBundleIsUsable(AssetBundleName);
            }
            else
            {
                StartLoading(AssetBundleName, OnDownComplete);
            }
        }
        /// <summary>
        /// Runs three checks in order: the file exists, CheckLatestAssetAvailbale returns false,
        /// and writing has finished. When the second check returns true, the local file is deleted
        /// before false is returned, so this query has side effects.
        /// </summary>
        public bool LocalBundleAvaible(string AssetBundleName)
        {
            bool haveFile = AssetManager.Instance.CheckLocalAssetExits(AssetBundleName);
            if (!haveFile)
            {
                HNLogger.Log(AssetBundleName + "本地不存在，需要重新下载", "AssetDown", "LocalBundleAvaible");
                return false;
            }
            bool isNewest = AssetManager.Instance.CheckLatestAssetAvailbale(AssetBundleName);
            if (isNewest)
            {
                AssetManager.Instance.DeleteLocalBundle(AssetBundleName);
                return false;
            }
            bool isWriteFinished = AssetManager.Instance.isWritingFinished(AssetBundleName);
            if (!isWriteFinished)
            {
                HNLogger.Log(AssetBundleName + "下载未完成，需要重新下载", "AssetDown", "LocalBundleAvaible");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks only that the file exists and was fully written. It makes no version check and
        /// deletes nothing.
        /// </summary>
        public bool LocalBundleIsExit(string AssetBundleName)
        {
            bool haveFile = AssetManager.Instance.CheckLocalAssetExits(AssetBundleName);
            bool isWriteFinished = AssetManager.Instance.isWritingFinished(AssetBundleName);
            return (haveFile && isWriteFinished);
        }
        public bool AssetIsDowning(string AssetBundleName)
        {
            return AssetDowning.ContainsKey(AssetBundleName);
        }
        public void StartLoading(string AssetBundleName, CallBackArg<DownloadThread> callback)
        {
            HNLogger.Log("开始下载资源：" + AssetBundleName, "AssetDown", "StartLoading");
            string writePath = AssetManager.Instance.GetWritePath(AssetBundleName);
            string serverPath = AssetManager.Instance.GetAssetPath(AssetBundleName, false);

            // Registered before the notice, so AssetAutoDown already sees this bundle as in
            // flight; a second Add for the same name throws. The thread starts in the constructor:
            // the lock keeps its completion's Remove (on that thread) after this Add.
            lock (AssetDowning)
            {
                DownloadThread down = new DownloadThread(writePath, serverPath,true,callback, AssetBundleName);
                AssetDowning.Add(AssetBundleName, down);
            }

            // Runs after the lock is released. It goes through AssetAutoDown.Instance, which
            // builds and fills that singleton if it does not exist yet.
            StartDownNotice(AssetBundleName);
        }

        private void StartDownNotice(string AssetBundleName)
        {
            AssetAutoDown.Instance.OtherDownNotice(AssetBundleName);
        }
        /// <summary>
        /// Runs on the download thread, so the event listeners run on that thread too. The event
        /// carries the thread's error tip, code and file path.
        /// </summary>
        protected virtual void OnDownComplete(DownloadThread down)
        {
            HNLogger.Log("下载资源回调:" + down.AssetBundleName);
            HallEvent.HNDownAssetComplete evt = new HallEvent.HNDownAssetComplete();
            evt.AssetBundleName = down.AssetBundleName;
            evt.isHaveError = down.hasError;
            evt.isSuccess = !down.hasError;
            evt.ErrorTip = down.GetErrorTip();
            evt.FilePath = down.filePath;
            evt.ErrorCode = down.errorCode;
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.TriggerEvent(evt);

            if (!down.hasError)
            {
                AssetManager.Instance.UpdateLocalVersion(down.AssetBundleName, true);
            }
            else
            {
                HNLogger.Log("资源下载出现异常","AssetDown","OnDownComplete");
                AssetManager.Instance.DeleteLocalBundle(down.AssetBundleName);
            }
            // Removed last, so until this point Waiting and AssetIsDowning still count the bundle
            // as active. A thread destroyed meanwhile (the program going) has lost its name, and
            // DestroySelf has cleared the slots.
            string name = down.AssetBundleName;
            if (name != null) lock (AssetDowning) AssetDowning.Remove(name);
        }

        /// <summary>
        /// A success event without FilePath or ErrorCode set, so both keep their default values.
        /// </summary>
        private void AssetBundleIsUsable(string AssetBundleName)
        {
            HallEvent.HNDownAssetComplete evt = new HallEvent.HNDownAssetComplete();
            evt.AssetBundleName = AssetBundleName;
            evt.isHaveError = false;
            evt.isSuccess = true;
            evt.ErrorTip = string.Empty;
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.TriggerEvent(evt);
        }

        public static bool isWifi()
        {
            // Only LAN reachability counts, so a carrier data connection gives false. The result
            // is also cached in isOnWifi.
            bool isWifi = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
            isOnWifi = isWifi;
            return isWifi;
        }
    }

    /// <summary>
    /// 向下载线程请求指定资源的下载工具
    /// 请求对象销毁时，请不要忘记 sender.DestroySelf() 否则会留下垃圾对象
    /// </summary>
    public class AssetMultiDown : AssetDown
    {
        /// <summary>
        /// Called once the check list is exhausted, after which Init clears it.
        /// </summary>
        CallBack OnFinished;
        public CallBackArg<string> OnError;
        /// <summary>
        /// Suppresses the start after each item while the array overload loops, so the head item is
        /// started once, after the whole batch is queued.
        /// </summary>
        private bool isBatchAdding = false;
        public AssetMultiDown()
        {
            AddListen();
        }

        /// <summary>
        /// The order of adds sets the fetch order: loading icon, game icon, room, desk, then
        /// resources.
        /// </summary>
        public void BeginDownGame(int NameId, CallBack onfinished = null)
        {
            List<string> CheckList = new List<string>();
            string GameLoadingIcon = AssetBundleStr.GetGameLoadingIconBundle(NameId);
            string GameIcon = AssetBundleStr.GetGameIconBundle(NameId);
            string Room = AssetBundleStr.GetRoomBundle(NameId);
            string Desk = AssetBundleStr.GetDeskBundle(NameId);
            List<string> Resources = AssetBundleStr.GetGameResourceBundles(NameId);

            CheckList.Add(GameLoadingIcon);
            CheckList.Add(GameIcon);
            CheckList.Add(Room);
            CheckList.Add(Desk);
            CheckList.AddRange(Resources);
            BeginMultiDown(CheckList, onfinished);
        }

        public void BeginMultiDown(CallBack onfinished = null)
        {
            Init();
            this.OnFinished = onfinished;
            BeginCheckDown();
        }

        public void BeginMultiDown(string BundleName, CallBack onfinished = null)
        {
            // Init discards any earlier batch and its callback before the new callback is stored.
            // A thread from that earlier batch keeps running.
            Init();
            this.OnFinished = onfinished;
            AddToDownList(BundleName);
        }
        public void BeginMultiDown(string[] BundleName, CallBack onfinished = null)
        {
            Init();
            this.OnFinished = onfinished;
            AddToDownList(BundleName);
        }
        public void BeginMultiDown(List<string> BundleName, CallBack onfinished = null)
        {
            Init();
            this.OnFinished = onfinished;
            AddToDownList(BundleName);
        }
        /// <summary>
        /// Unlike the base method, it queues even current bundles, since DownAsset answers them
        /// with an immediate success event. Each add also tries to start the head item; a list
        /// starts it once, after all its items are queued.
        /// </summary>
        public override void AddToDownList(string BundleName)
        {
            if (!CheckDownList.Contains(BundleName))
            {
                CheckDownList.Add(BundleName);
            }
            if (!isBatchAdding)
            {
                BeginCheckDown();
            }
        }
        public override void AddToDownList(string[] BundleName)
        {
            isBatchAdding = true;
            base.AddToDownList(BundleName);
            isBatchAdding = false;
            BeginCheckDown();
        }
        private void Init()
        {
            this.CheckDownList.Clear();
            this.CheckDownIndex = 0;
            this.OnFinished = null;
            this.IsDwoning = false;
            // A scene change clears the event centre's listeners; a downloader kept across it listens again.
            AddListen();
        }
        /// <summary>
        /// Starts the item at the current index rather than going back to zero, and skips it if it
        /// is already in flight, so repeated single adds leave the running download alone.
        /// </summary>
        public override void BeginCheckDown()
        {
            if (CheckDownList.Count > 0 && CheckDownIndex < CheckDownList.Count)
            {
                string AssetBundleName = this.CheckDownList[CheckDownIndex];
                if (!AssetIsDowning(AssetBundleName))
                {
                    DownAsset(AssetBundleName);
                }
            }
        }
        /// <summary>
        /// Example: with [a, b] and the index at 0, success for a makes CheckNextDown move to 1 and
        /// start b. Success for b moves the index to 2, the list is over, and OnDownFinished runs.
        /// If the next bundle is already current, DownAsset raises its success event inside
        /// CheckNextDown, so this method re-enters and can pass several items in one call.
        /// </summary>
        protected void OnDownCompleteNotice()
        {
            if (!CheckDownIsOver())
            {
                CheckNextDown();
                if (CheckDownIsOver())
                {
                    OnDownFinished();
                }
            }
            else
            {
                OnDownFinished();
            }
        }
        /// <summary>
        /// The callback runs before Init clears the list and the index.
        /// </summary>
        private void OnDownFinished()
        {
            if (this.OnFinished != null)
            {
                this.OnFinished();
            }
            Init();
        }
        /// <summary>
        /// Adds the number of finished items to the current bundle's progress and divides by the
        /// total. Example: 4 bundles, index 1 and current progress 0.5 give (1 + 0.5) / 4 = 0.375.
        /// With an empty list the float division is 0/0, which gives NaN.
        /// </summary>
        public float GetDownProcess()
        {
            int Total = this.GetCheckDownTotalCount();
            string crtAssetName = this.CurrentDownAssetName;
            float crtProcess = this.GetDownProcess(crtAssetName);
            crtProcess += this.CheckDownIndex;
            float process = crtProcess / Total;
            return process;
        }
        public bool InTask(string AssetBundleName)
        {
            return CheckDownList.Contains(AssetBundleName);
        }
        /// <summary>
        /// True only between batches, when Init has left the list empty and the index at zero.
        /// </summary>
        public bool IsEmpty()
        {
            return !IsDwoning && CheckDownList.Count == 0 && CheckDownIndex == 0;
        }
        /// <summary>
        /// Stops only this batch's current thread, not the whole shared map, and does not call the
        /// base method. An unfinished batch still gets its OnFinished callback. CheckDownList ends
        /// as null, so any later call that touches the list throws a NullReferenceException.
        /// </summary>
        public override void DestroySelf()
        {
            if (!CheckDownIsOver())
            {
                string AssetBundleName = this.CurrentDownAssetName;
                if (AssetIsDowning(AssetBundleName))
                {
                    HNLogger.Log("请求结束资源下载线程:" + AssetBundleName, "AssetMultiDown" , "DestroySelf");
                    DownloadThread downThread = AssetDowning[AssetBundleName];
                    downThread.StopTask();
                }
                OnDownFinished();
            }
            RemoveListen();
            OnFinished = null;
            OnError = null;
            CheckDownIndex = 0;
            CheckDownList.Clear();
            CheckDownList = null;
        }

        private void AddListen()
        {
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.AddEventListener(HallEvent.HNHallEventID.Hall_SeverAssetDownComplete_Event, HandlerDownAssetCompleteEvent);
        }
        private void RemoveListen()
        {
            // Returns early when the event centre instance is already gone.
            if (Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance == null) return;
            Tools.HNBehaviourSingleton<EventHandleModel.EventCenter>.Instance.RemoveEventListener(HallEvent.HNHallEventID.Hall_SeverAssetDownComplete_Event, HandlerDownAssetCompleteEvent);
        }

        /// <summary>
        /// Events for other bundles are ignored. On failure the index stays where it is and OnError
        /// receives the error tip, so a later BeginCheckDown retries that same bundle.
        /// </summary>
        private void HandlerDownAssetCompleteEvent(EventHandleModel.IEvent evt)
        {
            HallEvent.HNDownAssetComplete EvtArg = evt as HallEvent.HNDownAssetComplete;
            string BundleName = EvtArg.AssetBundleName;
            if (EvtArg.AssetBundleName == this.CurrentDownAssetName)
            {
                if (EvtArg.isSuccess)
                {
                    OnDownCompleteNotice();
                }
                else
                {
                    if (OnError != null)
                    {
                        OnError(EvtArg.ErrorTip);
                    }
                }
            }
        }
    }
}
