using System;
using EventHandleModel;

namespace HallEvent
{
	/// <summary>
	/// Base of the hall's events: the id, a no-op DestroySelf and a log line.
	/// </summary>
	public abstract class HNHallEvent : IEvent
	{
		public abstract Enum EventType { get; }

		public virtual void DestroySelf()
		{
		}

		public string ToSring()
		{
			return string.Format("{0}:{1}", GetType().Name, EventType);
		}
	}
}
