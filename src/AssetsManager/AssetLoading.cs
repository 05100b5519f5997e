/*
 * Loads one encrypted asset bundle for an AssetRequest in two phases: StartLoad begins a file
 * read, and once the bytes are XOR-decoded in place, a coroutine on the main thread builds the
 * bundle from memory and requests its dependencies. GetProcess combines the progress of both
 * phases into one value from 0 to 1. The caller sets LoadPath, and isLoadingAssetBundleManifest
 * when loading the manifest bundle, before calling StartLoad. Success and failure both end in
 * ReadyFinished, which hands this loader to OnCallBack. Destroying the GameObject releases the
 * request and the callback.
 */
using UnityEngine;
using System.Collections;
using Tools;
using System.Collections.Generic;
using HNPlat;

namespace AssetsManager
{
    public class AssetLoading : MonoBehaviour
    {
        public AssetRequest request;
        public string LoadPath;
        public bool isLoadingAssetBundleManifest = false;
        public CallBackArg<AssetLoading> OnCallBack;
        public AssetLoadingError Error = AssetLoadingError.None;
        /// <summary>
        /// Set when the bundle is taken from the cache, when loading ends, or when the wait for the
        /// manifest times out.
        /// </summary>
        bool isFinished = false;
        float nowTime;

        /// <summary>
        /// True after a read failure, a manifest timeout or a failed bundle creation; Error names
        /// the cause, except after the manifest timeout, where it stays None.
        /// </summary>
        public bool HaveError = false;

        /// <summary>
        /// 读文件完成
        /// </summary>
        private bool ReadByteFinished = false;

        /// <summary>
        /// 读到的数据
        /// </summary>
        private byte[] data = null;

        /// <summary>
        /// 加载中的机器进度，输出给调用者
        /// </summary>
        float CreatProcess=0;

        /// <summary>
        /// Creates a GameObject named after the bundle, attaches the loader and stores the request
        /// and callback. Loading does not start here: the caller still sets LoadPath and calls
        /// StartLoad. DontDestroyOnLoad keeps the object alive across scene loads until it is
        /// destroyed explicitly.
        /// </summary>
        public static AssetLoading CreatRequest(AssetRequest request, CallBackArg<AssetLoading> callback)
        {
            GameObject loading = new GameObject("AssetLoading:" + request.info.AssetBundleName);
            AssetLoading script = loading.AddComponent<AssetLoading>();
            script.request = request;
            script.OnCallBack = callback;
            DontDestroyOnLoad(loading);
            return script;
        }

        public void StartLoad()
        {
            nowTime = Time.realtimeSinceStartup;
            // Nothing more happens until HNReadFile calls LoadFinished.
            HNReadFile.StartRead(LoadPath, LoadFinished);
        }

        /// <summary>
        /// The read fills the first half of the range and bundle creation the second. A read at 60%
        /// gives 0.3; a finished read with creation at 0.4 gives 0.5 + 0.2 = 0.7. When the path is
        /// neither being read nor finished, for example after a read error, the result is 0.5.
        /// </summary>
        public float GetProcess()
        {
            if (ReadByteFinished)
            {
                return 0.5f + CreatProcess * 0.5f;
            }
            if (HNReadFile.IsReading(LoadPath))
            {
                return HNReadFile.GetReadProcess(LoadPath) * 0.5f; ;
            }

            return 0.5f;
        }

        void LoadFinished(HNReadFile read)
        {
            // A failed read skips decoding and creation; ReadyFinished is still sent through Loom,
            // so the callback is reached by the same route as after a successful load.
            if (read.haveError)
            {
                HaveError = true;
                Error = AssetLoadingError.IOError;
                request.ErrorTip = "读文件异常";
                Loom.DispatchToMainThread(ReadyFinished);
                return;
            }
            data = read.data;
            ReadByteFinished = true;
            // Decodes the whole buffer in place with the shared key; the XOR is its own inverse,
            // so the file on disk holds the encoded bytes.
            EncryptBundleEditor.packXor(data, data.Length, EncryptBundleEditor.secret);
            // StartCoroutine is a Unity call, so the next step is passed to the main thread
            // through Loom.
            Loom.DispatchToMainThread(StartLoading);

        }

        void StartLoading()
        {
            StartCoroutine(LoadAssetBundle());
        }

        IEnumerator LoadAssetBundle()
        {
            // Only a normal bundle waits for AssetManager's manifest object, because its
            // dependencies are looked up there; the manifest bundle is loaded without it.
            if (!isLoadingAssetBundleManifest)
            {
                if (AssetManager.Instance.AssetBundleManifestObject == null )
                {
                    if (!isLoadingAssetBundleManifest)
                    {
                        // waiting adds Time.deltaTime once per frame, so the limit is about 3
                        // seconds of frame time. When it runs out, HaveError is set, Error stays
                        // None and ReadyFinished reports the failure.
                        float waiting = 0;
                        while (AssetManager.Instance.AssetBundleManifestObject == null)
                        {
                            waiting += Time.deltaTime;
                            yield return new WaitForEndOfFrame();
                            if (waiting > 3)
                            {
                                HNLogger.ErrorInfo("load AssetBundleManifestObject fail:", "AssetLoading", "LoadAssetBundle");
                                isFinished = true;
                                HaveError = true;
                                ReadyFinished();
                                yield break;
                            }
                        }
                    }
                }
            }

            string assetBundleName = request.info.AssetBundleName;
            // The bundle itself is created and awaited first; its dependencies are requested only
            // afterwards, and never for the manifest bundle.
            yield return StartCoroutine(LoadAssetBundleInternal(assetBundleName)); //首先加载自己
            if (!isLoadingAssetBundleManifest)
                yield return StartCoroutine(LoadDependencies(assetBundleName)); //依赖于其他ab
            // This line is also reached when creation failed inside LoadAssetBundleInternal, so
            // the callback has to check HaveError.
            isFinished = true;
            ReadyFinished();
        }

        IEnumerator LoadAssetBundleInternal(string assetBundleName)
        {
            // A cached bundle is reused instead of being created again. When the names match, its
            // reference count goes up and request.info is replaced by the cached AssetInfo, so the
            // caller receives the shared instance. CreatProcess = 1 makes GetProcess report 1 at
            // once.
            AssetInfo cache = AssetManager.Instance.GetAssetFromCache(assetBundleName);
            if (cache != null)
            {
                if (cache.AssetBundleName == request.info.AssetBundleName)
                {
                    cache.AddRef();
                    request.info = cache;
                    isFinished = true;
                }
                CreatProcess = 1;
                yield break;
            }

            float nowtimetemp = Time.realtimeSinceStartup;
            AssetBundleCreateRequest CreatRequest = AssetBundle.LoadFromMemoryAsync(data);
            // Drops this loader's reference to the decoded bytes once Unity has them.
            data = null;//数据已经拷贝到C++
            // Polls the async request each frame and copies its progress into CreatProcess. The
            // loop ends through a break once isDone is true, either with a registered bundle or
            // with CreatError.
            while (CreatRequest.progress <= 1.0f )
            {
                CreatProcess = CreatRequest.progress;
                
                if (CreatRequest.progress < 1)
                {
                    yield return new WaitForEndOfFrame();
                }
                if (!CreatRequest.isDone)
                {
                    yield return new WaitForEndOfFrame();
                }
                else if (CreatRequest.isDone)
                {
                    AssetBundle bundle = CreatRequest.assetBundle;
                    if (bundle != null)
                    {
                        // One more frame passes before the AssetInfo takes the bundle and gains a
                        // reference. It is then added to AssetManager's loaded assets, so later
                        // requests find it in the cache.
                        yield return new WaitForEndOfFrame();
                        request.info.Bundle = bundle;
                        request.info.AddRef();
                        AssetManager.Instance.AddLoadedAsset(request.info);
                        float loadingtime = Time.realtimeSinceStartup - nowtimetemp;
                        break;
                    }
                    // A finished request without a bundle is reported as CreatError, with a tip
                    // for the user in request.ErrorTip.
                    HaveError = true;
                    Error = AssetLoadingError.CreatError;
                    request.ErrorTip = "创建资源异常";

                    string msg = string.Format("创建:{0}失败！", assetBundleName);
                    HNLogger.Log(msg, "AssetLoading", "LoadAssetBundleInternal");
                    break;
                }
            }
        }

        void ReadyFinished()
        {
            // Runs on success and on failure; the receiver tells them apart with HaveError, Error
            // and request.ErrorTip.
            if (OnCallBack != null)
            {
                OnCallBack(this);
            }
            if (!HaveError)
            {
                float nowtemp = Time.realtimeSinceStartup - nowTime;
            }
        }

        /// <summary>
        /// Unity calls this when the GameObject is destroyed, so destroying the loader also empties
        /// its AssetRequest.
        /// </summary>
        public void OnDestroy()
        {
            DestroySelf();
        }

        IEnumerator LoadDependencies(string assetBundleName)
        {
            // Without the manifest there is no dependency list, so only an error is logged and no
            // dependency is requested.
            if (AssetManager.Instance.AssetBundleManifestObject == null)
            {
                Debug.LogError("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
                yield break;
            }

            // Unity's GetAllDependencies lists both direct and indirect dependencies, so each of
            // them is requested here.
            string[] dependencies = AssetManager.Instance.AssetBundleManifestObject.GetAllDependencies(assetBundleName);
            if (dependencies.Length == 0)
                yield break;

            for (int i = 0; i < dependencies.Length; i++)
            {
                string bundleName = dependencies[i];
              
                // Each request goes to AssetManager and is not awaited, so ReadyFinished can run
                // before the dependencies have loaded.
                AssetManager.Instance.Request(bundleName); //比较难理解的地方
            }
        }


        /// <summary>
        /// Clears references only and does not destroy the GameObject. request.DestroySelf empties
        /// the AssetRequest object itself, so any other holder of that request afterwards sees null
        /// fields.
        /// </summary>
        public void DestroySelf()
        {
            if (request != null)
            {
                request.DestroySelf();
                request = null;
            }
            data = null;
            OnCallBack = null;
            LoadPath = null;
        }

    }
}
