/*
 * Event carrying one SpecialUser record. GameLogicTable pushes one per record of an update and
 * follows the batch with S_C_UPDATE_SPECIAL_INFO_SIG_END.
 */
using UnityEngine;
using System;

namespace WuKongWithSeaEx
{
    public class S_C_UPDATE_SPECIAL_INFO_SIG_EVENT : Common.IDestroy, EventHandleModel.IEvent
    {
        public SpecialUser data;

        public S_C_UPDATE_SPECIAL_INFO_SIG_EVENT(SpecialUser config)
        {
            data = config;
        }

        public Enum EventType
        {
            get { return DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_EVENT; }
        }

        public string ToSring()
        {
            return DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_EVENT.ToString();
        }

        public void DestroySelf()
        {
        }
    }
}
