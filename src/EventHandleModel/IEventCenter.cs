/*
 * Contract for adding and removing handlers per enum event type, with an optional permanent flag,
 * and for triggering events.
 */
using System;
using Common;

namespace EventHandleModel
{
    public interface IEventCenter :IDestroy
    {
        bool AddEventListener(Enum eventType, EventHandle eventHandle, bool isPermanently = false);

        bool RemoveEventListener(Enum eventType, EventHandle eventHandle);

        void TriggerEvent(IEvent evt);

        void BoardCastEvent();
    }
}
