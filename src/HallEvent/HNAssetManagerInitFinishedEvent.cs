/*
 * Event raised when the asset manager finishes initializing. Result carries the bool outcome, and
 * EventType maps the event to the AssetManagerInitFinished id for dispatch.
 */
using System;
using EventHandleModel;

namespace HallEvent
{
    /// <summary>
    /// 资源管理器初始化完成（版本检查完毕）
    /// </summary>
    public class HNAssetManagerInitFinishedEvent : IEvent
    {
        public bool Result;

        public Enum EventType
        {
            get { return HNHallEventID.AssetManagerInitFinished_Event; }
        }

        public string ToSring()
        {
            return "HNAssetManagerInitFinishedEvent";
        }

        public void DestroySelf()
        {
        }
    }
}
