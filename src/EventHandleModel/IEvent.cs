/*
 * Declares the handler delegate and a destroyable event identified by an enum value.
 */
using System;
using Common;

namespace EventHandleModel
{
    public delegate void EventHandle(IEvent evt);

    public interface IEvent:IDestroy
    {
        Enum EventType { get; }

        string ToSring();
    }
}
