/*
 * Fetches missing asset bundles one at a time in a background thread, in priority order, and only
 * while no other download is registered and the last Wi-Fi check passed. Bundles enter a shared
 * list under a lock through AddAssetToDownList, which re-sorts it after each add so the item to
 * fetch next is the last one. The AutoDown loop polls the flags and calls SelectNextAndDown, which
 * pops that item and hands it to the inherited DownAsset. The OnDownComplete override clears
 * isAutoDonwing so the loop can pick again. Any download registered by the base class calls
 * OtherDownNotice, which stops a background task for a different bundle and queues that bundle
 * again at HeadSelect.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Tools;
using EventHandleModel;

namespace AssetsManager
{
    public class AssetAutoDown : AssetDown 
    {
        private static AssetAutoDown instance = null;
        /// <summary>
        /// Built lazily on first access and filled at once by InitAutoDownList. Once
        /// UIQuitGameControl.IsQuitGame is set, a first access returns null instead of building the
        /// object.
        /// </summary>
        public static AssetAutoDown Instance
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
                    instance = new AssetAutoDown();
                    instance.InitAutoDownList();
                }
                return instance;
            }
        }
        /// <summary>
        /// Set true by StartAutoDown before the thread starts and false by StopAutoDown. AutoDown
        /// and SelectNextAndDown both check it, so clearing it lets the loop leave after its
        /// current pause.
        /// </summary>
        private bool AutoDownFlag;//记录是否开启线程
        private Thread AutoDownThread = null;//自动下载线程
        /// <summary>
        /// Kept sorted by ascending priority, so the next bundle to fetch is always the last
        /// element. Adds, re-sorts and removals are made while holding a lock on this list.
        /// </summary>
        private List<AutoDownItem> AutoDownList = new List<AutoDownItem>();//自动下载的资源列表

        /// <summary>
        /// Set by SelectNextAndDown after a bundle is handed to DownAsset, and cleared by
        /// OnDownComplete or StopCurrentAutoDownTask. While it is true the loop only pauses.
        /// </summary>
        private bool isAutoDonwing = false;//自动下载任务正在进行中
        private string CurrentAutoDowningBundle = null;//当前自动下载的资源名称
        /// <summary>
        /// Read by the loop without the lock, so a pending add makes the loop pause for one round
        /// instead of selecting.
        /// </summary>
        private bool isAdding = false;//正在添加资源，自动下载需等待

        /// <summary>
        /// Queues a bundle only when LocalBundleAvaible reports false, and that check can itself
        /// delete the local file. A bundle that is already queued is not added a second time: its
        /// entry takes the new priority, which may be lower as well as higher, and the list is
        /// re-sorted. Example: a bundle queued at UnSelectGameIcon and added again at
        /// SelectedGameIcon keeps one entry, which moves to where SelectedGameIcon sorts.
        /// </summary>
        public void AddAssetToDownList(string BundleName,AutoDownPriority priority = AutoDownPriority.Lowest)
        {
            if (!LocalBundleAvaible(BundleName))
            {
                bool findItem = false;
                lock (AutoDownList)
                {
                    isAdding = true;
                    for (int i = 0; i < AutoDownList.Count; i++)
                    {
                        AutoDownItem item = AutoDownList[i];
                        if (item.BundleName == BundleName)
                        {
                            item.priority = priority;
                            findItem = true;
                        }
                    }
                    if (!findItem)
                    {
                        AutoDownItem item = new AutoDownItem();
                        item.BundleName = BundleName;
                        item.priority = priority;
                        AutoDownList.Add(item);
                    }
                    SortAutoDownList();
                    isAdding = false;
                }
            }
        }

        /// <summary>
        /// Sets the Selected* priorities on the bundles of every game in SelectedGames, and queues
        /// any of them that are not yet listed. The LocalBundleAvaible checks here are repeated
        /// inside AddAssetToDownList, so each bundle is checked twice.
        /// </summary>
        public void UpdateDownPriority()
        {
            for (int i = 0; i < Tools.HNSingleton<GameManager>.Instance.SelectedGames.Count; i++)
            {
                int GameNameId = Tools.HNSingleton<GameManager>.Instance.SelectedGames[i];
                string GameIcon = AssetBundleStr.GetGameIconBundle(GameNameId);
                string Room = AssetBundleStr.GetRoomBundle(GameNameId);
                string Desk = AssetBundleStr.GetDeskBundle(GameNameId);
                string GameLoadingIcon = AssetBundleStr.GetGameLoadingIconBundle(GameNameId);
                List<string> Resources = AssetBundleStr.GetGameResourceBundles(GameNameId);

                if (!LocalBundleAvaible(GameIcon))
                {
                    AddAssetToDownList(GameIcon, AutoDownPriority.SelectedGameIcon);
                }
                if (!LocalBundleAvaible(Room))
                {
                    AddAssetToDownList(Room, AutoDownPriority.SelectedRoomIcon);
                }
                if (!LocalBundleAvaible(Desk))
                {
                    AddAssetToDownList(Desk, AutoDownPriority.SelectedDeskIcon);
                }
                if (!LocalBundleAvaible(GameLoadingIcon))
                {
                    AddAssetToDownList(GameLoadingIcon, AutoDownPriority.SelectedLoadingIcon);
                }
                for (int j = 0; j < Resources.Count; j++)
                {
                    string res = Resources[j];
                    if (!LocalBundleAvaible(res))
                    {
                        AddAssetToDownList(res, AutoDownPriority.SelectGameResource);
                    }
                }
            }

        }

        protected override void OnDownComplete(DownloadThread down)
        {
            HNLogger.Log("自动下载完成回调", "AssetAutoDown", "OnDownComplete");
            base.OnDownComplete(down);
            // The worker's own bundle done frees it for the next; the base class has already
            // raised the completion event and updated or deleted the local file.
            if (down.AssetBundleName == this.CurrentAutoDowningBundle) isAutoDonwing = false;
            // Only a failure of the worker's own bundle is logged here. A failed download of any
            // other bundle gets only the base handling.
            if (down.AssetBundleName == this.CurrentAutoDowningBundle && down.hasError)
            {
                string str = string.Format("自动下载资源出现异常:" + down.threadException.ToString());
                HNLogger.Log(str, "AssetAutoDown", "AutoDown");
            }
        }

        public void StartAutoDown()
        {
            HNLogger.Log("请求开启自动下载线程", "AssetAutoDown", "AutoDown");
            // The isWifi call also refreshes the static isOnWifi that Waiting reads. Off Wi-Fi
            // nothing starts.
            if (!isWifi()) return;

            // When the thread is already running it goes on with its queue, so no second worker
            // is ever created.
            if (!AutoDownFlag)
            {
                // The thread is a background thread at the lowest priority, so it does not keep
                // the process alive at exit.
                AutoDownThread = new Thread(AutoDown);
                AutoDownThread.Priority = System.Threading.ThreadPriority.Lowest;
                AutoDownThread.IsBackground = true;
                AutoDownFlag = true;
                AutoDownThread.Start();
            }
        }

        public void StopAutoDown()
        {
            HNLogger.Log("请求结束自动下载线程", "AssetAutoDown", "AutoDown");
            AutoDownFlag = false;//停止线程自然结束
            // The running task is stopped and queued again at once, so it is not lost and the next
            // StartAutoDown fetches it.
            StopCurrentAutoDownTask();
        }

        /// <summary>
        /// Acts only while a background task is marked active. It stops that bundle's
        /// DownloadThread if the bundle is still in AssetDowning, then queues it again at
        /// HeadSelect through AddAssetToDownList, which skips it if it is now current locally.
        /// isAutoDonwing is cleared in every case, which lets the loop select again.
        /// </summary>
        public void StopCurrentAutoDownTask()
        {
            if (isAutoDonwing)
            {
                if (!string.IsNullOrEmpty(CurrentAutoDowningBundle))
                {
                    if (AssetDowning.ContainsKey(CurrentAutoDowningBundle))
                    {
                        HNLogger.Log("请求结束资源下载线程:" + CurrentAutoDowningBundle, "AssetAutoDown", "AutoDown");
                        DownloadThread downThread = AssetDowning[CurrentAutoDowningBundle];
                        downThread.StopTask();
                        AddAssetToDownList(CurrentAutoDowningBundle, AutoDownPriority.HeadSelect); // 停止的任务重新加入列表等待下载
                    }
                }
                CurrentAutoDowningBundle = null;
            }
            isAutoDonwing = false;
        }

        /// <summary>
        /// Returns true once a bundle has been handed to DownAsset, and false when stopped or when
        /// the list runs out. Items at the end that are already finished locally or already in
        /// flight are dropped first. Example: with [a, b, c], where c is on disk and b is
        /// downloading, c and b are removed, then a is started and removed, leaving the list empty.
        /// </summary>
        public bool SelectNextAndDown()
        {
            if (!AutoDownFlag)
            {
                return false;//如果线程停止，则不再进行任何操作
            }
            // The main thread adds and re-sorts under the same lock, so the index picked here still
            // names the same item when it is removed.
            lock (AutoDownList)
            {
                int Count = AutoDownList.Count;
                if (Count == 0)
                {
                    return false;
                }
                int index = Count - 1;
                AutoDownItem CurrentItem = AutoDownList[index];

                while (AssetIsTimeout(CurrentItem.BundleName))
                {
                    AutoDownList.RemoveAt(index);
                    Count = AutoDownList.Count;
                    index = Count - 1;
                    if (index < 0)
                    {
                        CurrentItem = null;
                        return false;
                    }
                    CurrentItem = AutoDownList[index];
                }

                if (!AutoDownFlag)
                {
                    return false;
                }

                if (CurrentItem != null)
                {
                    HNLogger.Log("自动下载资源:" + CurrentItem.ToString(), "AssetAutoDown", "AutoDown");
                    // Recorded before DownAsset because DownAsset ends in StartDownNotice, which
                    // calls OtherDownNotice. With the name already recorded, that notice matches
                    // this bundle and does not stop the task it just started.
                    this.CurrentAutoDowningBundle = CurrentItem.BundleName;
                    DownAsset(CurrentAutoDowningBundle);
                    AutoDownList.RemoveAt(index);
                }
            }

            isAutoDonwing = true;
            return true;
        }

        /// <summary>
        /// True when this worker need not fetch the bundle: the local file exists and was fully
        /// written, or the bundle is already in AssetDowning. Unlike LocalBundleAvaible it makes no
        /// latest-version check, so it never deletes anything.
        /// </summary>
        private bool AssetIsTimeout(string BundleName)
        {
            if (LocalBundleIsExit(BundleName))
            {
                return true;
            }
            if (AssetIsDowning(BundleName))
            {
                return true;
            }
            return false;
        }

        private void SortAutoDownList()
        {
            // Orders by ascending priority value, so the item with the highest enum value ends up
            // last and is taken first.
            AutoDownList.Sort((AutoDownItem item1, AutoDownItem item2) =>
            {
                // List.Sort is not stable, so items of equal priority can change order on any
                // re-sort.
                if ((int)item1.priority < (int)item2.priority)
                {
                    return -1;
                }
                else if (item1.priority == item2.priority)
                {
                    return 0;
                }
                return 1;
            });
        }

        /// <summary>
        /// Selected games are added before unselected ones. A bundle that appears under both keeps
        /// the later, unselected priority, because a repeated add overwrites the priority.
        /// </summary>
        public void InitAutoDownList()
        {
            AddSelectedAsset();
            AddUnSelectedAsset();
        }

        private void AddSelectedAsset()
        {
            List<int> SelectedGames = Tools.HNSingleton<GameManager>.Instance.SelectedGames;
            for (int i = 0; i < SelectedGames.Count; i++)
            {
                int GameNameId = SelectedGames[i];
                string GameIcon = AssetBundleStr.GetGameIconBundle(GameNameId);
                string Room = AssetBundleStr.GetRoomBundle(GameNameId);
                string Desk = AssetBundleStr.GetDeskBundle(GameNameId);
                string GameLoadingIcon = AssetBundleStr.GetGameLoadingIconBundle(GameNameId);
                List<string> Resources = AssetBundleStr.GetGameResourceBundles(GameNameId);

                AddAssetToDownList(GameIcon, AutoDownPriority.SelectedGameIcon);
                AddAssetToDownList(Room, AutoDownPriority.SelectedRoomIcon);
                AddAssetToDownList(Desk, AutoDownPriority.SelectedDeskIcon);
                AddAssetToDownList(GameLoadingIcon, AutoDownPriority.SelectedLoadingIcon);
                for (int j = 0; j < Resources.Count; j++)
                {
                    string res = Resources[j];
                    AddAssetToDownList(res, AutoDownPriority.SelectGameResource);
                }
            }
        }

        private void AddUnSelectedAsset()
        {
            // Unselected games are all games for which GameManager.Avaiable returns false.
            List<int> UnSelectedGames = Tools.HNSingleton<GameManager>.Instance.GetAllGames().FindAll(id => !Tools.HNSingleton<GameManager>.Instance.Avaiable(id));
            for (int i = 0; i < UnSelectedGames.Count; i++)
            {
                int GameNameId = UnSelectedGames[i];
                string GameIcon = AssetBundleStr.GetGameIconBundle(GameNameId);
                string Room = AssetBundleStr.GetRoomBundle(GameNameId);
                string Desk = AssetBundleStr.GetDeskBundle(GameNameId);
                string GameLoadingIcon = AssetBundleStr.GetGameLoadingIconBundle(GameNameId);
                List<string> Resources = AssetBundleStr.GetGameResourceBundles(GameNameId);

                AddAssetToDownList(GameIcon, AutoDownPriority.UnSelectGameIcon);
                AddAssetToDownList(Room, AutoDownPriority.UnSelectRoomIcon);
                AddAssetToDownList(Desk, AutoDownPriority.UnSelectDeskIcon);
                AddAssetToDownList(GameLoadingIcon, AutoDownPriority.UnSelectedLoadingIcon);
                for (int j = 0; j < Resources.Count; j++)
                {
                    string res = Resources[j];
                    AddAssetToDownList(res, AutoDownPriority.UnSelectGameResource);
                }
            }
        }

        /// <summary>
        /// True while any download is registered in the shared static map, including the worker's
        /// own, or when the cached isOnWifi is false. isOnWifi changes only when isWifi runs.
        /// </summary>
        private bool Waiting
        {
            get
            {
                if (AssetDowning.Count > 0)
                    return true;
                if (!isOnWifi)//网络处于非wifi环境
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Called by the base class right after any download is registered, including the worker's
        /// own. When the name differs, the background task yields to the other download.
        /// </summary>
        public void OtherDownNotice(string AssetBundleName)
        {
            Debug.Log("StartDownNotice:" + AssetBundleName);
            if (this.CurrentAutoDowningBundle != AssetBundleName)
            {
                StopCurrentAutoDownTask();
            }
        }

        /// <summary>
        /// Polling loop: it passes 1 to Loom.WaitForSeconds while a task runs, 10 while Waiting,
        /// and otherwise tries to start the next item, passing 3 when nothing could be started.
        /// </summary>
        private void AutoDown()
        {
            Loom.WaitForSeconds(1);
            HNLogger.Log("自动下载资源线程开启", "AssetAutoDown", "AutoDown");
            while (AutoDownFlag)
            {
                if (isAutoDonwing)//当前自动下载任务正在进行
                {
                    Loom.WaitForSeconds(1);
                }
                else if (Waiting)
                {
                    Loom.WaitForSeconds(10);
                }
                else
                {
                    // An empty list does not skip the rest of this round. After the pause
                    // SelectNextAndDown still runs, returns false, and the 3-second branch
                    // follows.
                    if (AutoDownList.Count < 1)
                    {
                        Loom.WaitForSeconds(1);
                    }
                    if (isAdding)
                    {
                        Loom.WaitForSeconds(1);
                    }
                    else if (!SelectNextAndDown())
                    {
                        Loom.WaitForSeconds(3);
                    }
                }
            }
            HNLogger.Log("自动下载资源线程自然结束", "AssetAutoDown", "AutoDown");
        }
    }

    /// <summary>
    /// A mutable entry. AddAssetToDownList changes priority in place, so the list order only holds
    /// again after the re-sort that follows.
    /// </summary>
    public class AutoDownItem
    {
        public AutoDownItem()
        {
        }
        public AutoDownItem(string bundleName,AutoDownPriority priority = AutoDownPriority.Lowest)
        {
            this.BundleName = bundleName;
            this.priority = priority;
        }
        public string BundleName;
        public AutoDownPriority priority;

        public override string ToString()
        {
            string result = string.Format("[BundleName:{0},priority:{1}]", BundleName, priority);
            return result;
        }
    }
}
