/*
 * Holds one asset load's AssetInfo, requested name and type, loaded target object and three kinds
 * of callback, and fires the callbacks in a fixed order when the load is reported. AssetLoading
 * keeps one of these and empties it through DestroySelf when the loader is destroyed.
 */
using UnityEngine;
using Common;
using Tools;
using System.Collections.Generic;

namespace AssetsManager
{
    public class AssetRequest : IDestroy
    {
        public AssetInfo info;
        public string assetName = string.Empty;
        public CallBackArg<AssetRequest> OnCallBack = null;
        public CallBack OnFinished = null;
        public string ErrorTip;
        public System.Type type;
        public Object target=null;
        /// <summary>
        /// Lets several callers waiting on the same load each receive the loaded target object.
        /// </summary>
        public List<CallBackArg<Object>> Othercallback = new List<CallBackArg<Object>>();

        public AssetRequest(AssetInfo info, CallBackArg<AssetRequest> callback)
        {
            this.info = info;
            this.OnCallBack = callback;
        }
        /// <summary>
        /// 如果一个资源加载时，不同地方需要加载的内容，自定义回掉
        /// </summary>
        /// <param name="cb">Cb.</param>
        public void AddOtherCallback(CallBackArg<Object> cb)
        {
            Othercallback.Add(cb);
        }

        /// <summary>
        /// 这个接口是给lua脚本使用的
        /// </summary>
        /// <param name="finish">Finish.</param>
        public void SetOnFinished(CallBack finish)
        {
            OnFinished = finish;
        }

        /// <summary>
        /// Fires in this order: OnCallBack with the request, each extra callback with target, then
        /// OnFinished. Null callbacks are skipped.
        /// </summary>
        public void ReadCallBack()
        {
            if (OnCallBack != null)
            {
                OnCallBack(this);
            }
            OnOtherCallback();
            if (OnFinished != null)
            {
                OnFinished();
            }
        }

        public void OnOtherCallback()
        {
            for (int i = 0; i < Othercallback.Count; i++)
            {
                CallBackArg<Object> cb = Othercallback[i];
                if (cb != null)
                {
                    cb(target);
                }
                
            }
        }

        /// <summary>
        /// Afterwards the request holds no info, callbacks, extra-callback list or target, so it
        /// can no longer report a load.
        /// </summary>
        public void DestroySelf()
        {
            info = null;
            assetName = null;
            OnCallBack = null;
            if (Othercallback != null)
            {
                Othercallback.Clear();
                Othercallback = null;
            }
            OnFinished = null;
            ErrorTip = null;
            type = null;
            target = null;
        }
    }
}
