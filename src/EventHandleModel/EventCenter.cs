using System;
using System.Collections.Generic;
using Tools;

namespace EventHandleModel
{
	/// <summary>
	/// The event centre: TriggerEvent may be called from any thread; events are queued and handed
	/// to the listeners of their EventType on the main thread, each frame. Permanent listeners
	/// survive Clear().
	/// </summary>
	public class EventCenter : HNBehaviourSingleton<EventCenter>, IEventCenter
	{
		private readonly Dictionary<Enum, List<EventHandle>> listeners = new Dictionary<Enum, List<EventHandle>>();
		private readonly Dictionary<Enum, List<EventHandle>> permanentListeners = new Dictionary<Enum, List<EventHandle>>();
		private readonly Queue<IEvent> events = new Queue<IEvent>();

		public bool AddEventListener(Enum eventType, EventHandle eventHandle, bool isPermanently = false)
		{
			Dictionary<Enum, List<EventHandle>> dic = isPermanently ? permanentListeners : listeners;
			List<EventHandle> list;
			if (!dic.TryGetValue(eventType, out list))
			{
				list = new List<EventHandle>();
				dic.Add(eventType, list);
			}
			if (list.Contains(eventHandle))
			{
				return false;
			}
			list.Add(eventHandle);
			return true;
		}

		public bool AddEventListenerPermanently(Enum eventType, EventHandle eventHandle)
		{
			return AddEventListener(eventType, eventHandle, true);
		}

		public bool RemoveEventListener(Enum eventType, EventHandle eventHandle)
		{
			List<EventHandle> list;
			return listeners.TryGetValue(eventType, out list) && list.Remove(eventHandle);
		}

		public bool RemoveEventListenerPermanently(Enum eventType, EventHandle eventHandle)
		{
			List<EventHandle> list;
			return permanentListeners.TryGetValue(eventType, out list) && list.Remove(eventHandle);
		}

		/// <summary>
		/// Queues the event for the main thread.
		/// </summary>
		public void TriggerEvent(IEvent evt)
		{
			lock (events)
			{
				events.Enqueue(evt);
			}
		}

		public void TriggerEvent<T>(T evt) where T : IEvent
		{
			TriggerEvent((IEvent)evt);
		}

		/// <summary>
		/// Hands every queued event to its listeners, permanent ones first.
		/// </summary>
		public void BoardCastEvent()
		{
			while (true)
			{
				IEvent evt;
				lock (events)
				{
					if (events.Count == 0)
					{
						return;
					}
					evt = events.Dequeue();
				}
				Dispatch(permanentListeners, evt);
				Dispatch(listeners, evt);
				evt.DestroySelf();
			}
		}

		private static void Dispatch(Dictionary<Enum, List<EventHandle>> dic, IEvent evt)
		{
			List<EventHandle> list;
			if (dic.TryGetValue(evt.EventType, out list))
			{
				foreach (EventHandle handle in list.ToArray())
				{
					handle(evt);
				}
			}
		}

		/// <summary>
		/// Handles the queued events now, as after a pause, instead of waiting for the next frame.
		/// </summary>
		public void ProcessAndFilter()
		{
			BoardCastEvent();
		}

		/// <summary>
		/// Drops the listeners that are not permanent (on a scene change).
		/// </summary>
		public void Clear()
		{
			listeners.Clear();
		}

		public void DestroySelf()
		{
			listeners.Clear();
			permanentListeners.Clear();
			lock (events)
			{
				events.Clear();
			}
		}

		void Update()
		{
			BoardCastEvent();
		}
	}
}
