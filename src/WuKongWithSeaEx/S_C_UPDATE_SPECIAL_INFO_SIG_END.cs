/*
 * Marker event pushed after all special user records of one update. The only caller shown passes
 * 1, and the marker is skipped when a record fails the size check.
 */
using UnityEngine;
using System;

namespace WuKongWithSeaEx
{
    public class S_C_UPDATE_SPECIAL_INFO_SIG_END : Common.IDestroy, EventHandleModel.IEvent
    {
        public int data;

        public S_C_UPDATE_SPECIAL_INFO_SIG_END(int config)
        {
            data = config;
        }

        public Enum EventType
        {
            get { return DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_END; }
        }

        public string ToSring()
        {
            return DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_END.ToString();
        }

        public void DestroySelf()
        {
        }
    }
}
