/*
 * Loads a list of asset bundles strictly one after another and moves on only when the hall's
 * local-asset-loaded event names the bundle currently expected. LoadAsset with a list stores the
 * names and requests the first one through AssetManager. HallAssetLoadedEvent compares each event
 * with CurrentBundleName: on success it advances through LoadNextAsset, and on failure it stops
 * and passes the failed name to OnError. After the last name, Init resets the state before the
 * finish callback runs. Init registers the event listener and DestroySelf removes it.
 */
using UnityEngine;
using HallUI;
using Tools;
using System;
using System.Collections.Generic;
using EventHandleModel;

namespace AssetsManager
{
    /// <summary>
    /// 资源加载器(支持多个) 依次必须依次下载完成
    /// </summary>
    public class AssetMultiLoading
    {
        /// <summary>
        /// 当前加载资源的序号
        /// </summary>
        int LoadedAssetIndex = 0;
        /// <summary>
        /// 本次加载完成后的回掉
        /// </summary>
        CallBack OnFinish = null;

        /// <summary>
        /// 加载每个时刻的回掉
        /// </summary>
        CallBackArg<string> onEveryStart = null;

        /// <summary>
        /// 当前需要加载的所有资源AB包名
        /// </summary>
        List<string> BundleNames = new List<string>();

        /// <summary>
        /// 错误回掉
        /// </summary>
        CallBackArg<string> OnError = null;
        /// <summary>
        /// Blocks a second list from starting while one runs and gates CurrentBundleName, so events
        /// that arrive while it is false are ignored.
        /// </summary>
        private bool IsLoading;

        public AssetMultiLoading()
        {
            Init();
        }

        public void Init()
        {
            // Runs at construction and again after a list completes, returning every field to
            // idle.
            IsLoading = false;
            LoadedAssetIndex = 0;
            OnFinish = null;
            onEveryStart = null;
            OnError = null;
            BundleNames.Clear();
            AddListener();
        }
        /// <summary>
        /// 释放
        /// </summary>
        public void DestroySelf()
        {
            RemoveListener();
            OnFinish = null;
            onEveryStart = null;
            BundleNames.Clear();
        }
        private void AddListener()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(HallEvent.HNHallEventID.Hall_LocalAssetLoaded_Event, HallAssetLoadedEvent);
        }

        private void RemoveListener()
        {
            if (HNBehaviourSingleton<EventCenter>.Instance != null)
            {
                HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(HallEvent.HNHallEventID.Hall_LocalAssetLoaded_Event, HallAssetLoadedEvent);
            }
        }

        /// <summary>
        /// The single-bundle form logs the start, reports it to onEveryStart and asks AssetManager
        /// for the bundle with onFinish. It changes neither IsLoading nor the index. The list form
        /// calls it for each name with onFinish left null.
        /// </summary>
        public void LoadAsset(string BundleName, CallBack onFinish = null)
        {
            OnStartLoad(BundleName);
            AssetManager.Instance.Request(BundleName, null, string.Empty, null, onFinish);
        }

        public void LoadAsset(List<string> BundleNames, CallBack onFinish = null, CallBackArg<string> onEveryStart = null, CallBackArg<string> error = null)
        {
            // A second list is rejected and logged while one is running; the running list carries
            // on unchanged.
            if(IsLoading)
            {
                Debug.LogError("is loading Asset:" + HNNetToolKit.Instance.Print(this.BundleNames));
                return;
            }
            IsLoading = true;
            this.BundleNames.Clear();
            // The names are copied, so the caller can change its own list afterwards. The list
            // must hold at least one name, because index 0 is read straight away.
            this.BundleNames.AddRange(BundleNames);
            LoadedAssetIndex = 0;
            OnFinish = onFinish;
            this.onEveryStart = onEveryStart;
            OnError = error;
            string Current = BundleNames[LoadedAssetIndex];
            LoadAsset(Current);
        }

        public void LoadNextAsset()
        {
            // With three names, successes move the index 0 → 1 → 2; the third success makes it 3,
            // which equals Count, and the batch finishes.
            LoadedAssetIndex++;
            if (LoadedAssetIndex >= BundleNames.Count)
            {
                // OnFinish is saved before Init clears it, so the finish callback runs with the
                // loader already idle and can start a new list.
                CallBack finish = OnFinish;
                Init();//上一个动作执行完后主动调Init
                if (finish != null)
                {
                    finish();
                }
            }
            else
            {
                // A skip after a failed bundle (the error boxes' other choice) goes on loading.
                IsLoading = true;
                string Current = BundleNames[LoadedAssetIndex];
                LoadAsset(Current);
            }
        }

        void OnStartLoad(string Current)
        {
            HNLogger.Log("开始加载:" + Current, "AssetMultiLoading", "OnStartLoad");
            if (onEveryStart != null)
            {
                onEveryStart(Current);
            }
        }

        public string CurrentBundleName
        {
            get
            {
                // Returns the expected name only while a list is loading and the index is in
                // range; otherwise it returns an empty string.
                if (IsLoading && BundleNames.Count > 0 && LoadedAssetIndex>=0 && LoadedAssetIndex <BundleNames.Count)
                {
                    return BundleNames[LoadedAssetIndex];
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        void HallAssetLoadedEvent(IEvent evt)
        {
            HallEvent.HNHallLocalAssetLoadedEvent e = evt as HallEvent.HNHallLocalAssetLoadedEvent;
            // An event for any other bundle, or any event while idle, leaves the list where it is.
            if (CurrentBundleName != e.LoadedBundel)
            {
                return;
            }
            if (e.isSuccess)
            {
                LoadNextAsset();
            }
            else
            {
                // A failure stops the list at the current index. With IsLoading false, later
                // events are ignored; the caller can call LoadNextAsset to skip the bundle or
                // start a new list.
                IsLoading = false;
                if (OnError != null)
                {
                    OnError(e.LoadedBundel);
                }
            }
        }
    }
}
