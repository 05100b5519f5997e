/*
 * Event carrying one parsed fish name record; EventType and ToSring both report
 * DataEventID.S_C_FISH_NAME_EVENT.
 */
using UnityEngine;
using System;

namespace WuKongWithSeaEx
{
    public class S_C_FISH_NAME_EVENT : Common.IDestroy, EventHandleModel.IEvent
    {
        public S_C_FISH_NAME data;

        public S_C_FISH_NAME_EVENT(S_C_FISH_NAME config)
        {
            data = config;
        }

        public Enum EventType
        {
            get { return DataEventID.S_C_FISH_NAME_EVENT; }
        }

        public string ToSring()
        {
            return DataEventID.S_C_FISH_NAME_EVENT.ToString();
        }

        /// <summary>
        /// Empty, since the struct payload needs no cleanup.
        /// </summary>
        public void DestroySelf()
        {
        }
    }
}
