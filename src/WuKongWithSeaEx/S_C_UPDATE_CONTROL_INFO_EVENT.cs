/*
 * Event carrying one ControlInfo record. GameLogicTable pushes one event per record when a control
 * info update holds several, so listeners receive them one at a time.
 */
using UnityEngine;
using System;

namespace WuKongWithSeaEx
{
    public class S_C_UPDATE_CONTROL_INFO_EVENT : Common.IDestroy, EventHandleModel.IEvent
    {
        public ControlInfo data;

        public S_C_UPDATE_CONTROL_INFO_EVENT(ControlInfo config)
        {
            data = config;
        }

        public Enum EventType
        {
            get { return DataEventID.S_C_UPDATE_CONTROL_INFO_EVENT; }
        }

        public string ToSring()
        {
            return DataEventID.S_C_UPDATE_CONTROL_INFO_EVENT.ToString();
        }

        public void DestroySelf()
        {
        }
    }
}
