/*
 * Event with no payload that GameLogicTable pushes when the end-of-online-user-update message
 * arrives, whatever bytes that message carried.
 */
using UnityEngine;
using System;

namespace WuKongWithSeaEx
{
    public class S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT : Common.IDestroy, EventHandleModel.IEvent
    {
        public S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT()
        {

        }

        public Enum EventType
        {
            get { return DataEventID.S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT; }
        }

        public string ToSring()
        {
            return DataEventID.S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT.ToString();
        }

        public void DestroySelf()
        {
        }
    }
}
