/*
 * Reports that a local asset bundle finished loading, successfully or not. It carries the bundle
 * name, a success flag and an AssetsManager.AssetLoadingError code, is keyed by
 * Hall_LocalAssetLoaded_Event, and its DestroySelf releases nothing.
 */
using System;
using EventHandleModel;

namespace HallEvent
{
    /// <summary>
    /// 本地资源包加载完成（成功或失败）
    /// </summary>
    public class HNHallLocalAssetLoadedEvent : IEvent
    {
        public string LoadedBundel;
        public bool isSuccess;
        public AssetsManager.AssetLoadingError ErrorCode;

        public Enum EventType
        {
            get { return HNHallEventID.Hall_LocalAssetLoaded_Event; }
        }

        public string ToSring()
        {
            return "HNHallLocalAssetLoadedEvent";
        }

        public void DestroySelf()
        {
        }
    }
}
