/*
 * Event wrapping a decoded S_C_UPDATE_CONTROL_INFO struct, which GameLogicTable pushes after its
 * size check. Handlers identify it through EventType and read the data field; DestroySelf releases
 * nothing.
 */
using UnityEngine;
using System;
using Common;

namespace Fisherman
{
    public class S_C_UPDATE_CONTROL_INFO_EVENT : IDestroy,EventHandleModel.IEvent
    {
        public S_C_UPDATE_CONTROL_INFO data;
        public S_C_UPDATE_CONTROL_INFO_EVENT(S_C_UPDATE_CONTROL_INFO config)
        {
           data  = config;
        }

        public System.Enum EventType
        {
            get
            {
                return DataEventID.S_C_UPDATE_CONTROL_INFO_EVENT;
            }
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
