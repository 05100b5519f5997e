/*
 * Signals that a game's asset bundle has loaded and its scene can now be loaded. The scene name
 * travels in SenceName under Room_LoadGameSenceFinished_Event.
 */
using System;
using EventHandleModel;

namespace HallEvent
{
    /// <summary>
    /// 游戏资源包加载完成，可以加载游戏场景
    /// </summary>
    public class HNRoomLoadGameAssetFinishedEvent : IEvent
    {
        public string SenceName;

        public Enum EventType
        {
            get { return HNHallEventID.Room_LoadGameSenceFinished_Event; }
        }

        public string ToSring()
        {
            return "HNRoomLoadGameAssetFinishedEvent";
        }

        public void DestroySelf()
        {
        }
    }
}
