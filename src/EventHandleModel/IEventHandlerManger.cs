/*
 * Contract for an event that also holds a handler list, which can be added to, removed from,
 * cleared and broadcast to.
 */
using Common;

namespace EventHandleModel
{
    public interface IEventHandlerManger : IDestroy, IEvent
    {
        bool AddHandler(EventHandle handle);

        bool RemoveHandler(EventHandle handle);

        void BoardcastEvent(IEvent evt);

        void Clear();
    }
}
