/*
 * Payload-free event that GameLogicTable pushes when the online-user updates end. EventType and
 * ToSring both report DataEventID.S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT, and DestroySelf has
 * nothing to release.
 */
using UnityEngine;
using System;
using Common;

namespace Fisherman
{
    public class S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT : IDestroy,EventHandleModel.IEvent
    {

        public S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT()
        {
        }

        public System.Enum EventType
        {
            get
            {
                return DataEventID.S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT;
            }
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
