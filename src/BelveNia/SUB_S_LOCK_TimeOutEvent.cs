using UnityEngine;
using Common;
using EventHandleModel;
using System;
namespace BelveNia {
	/// <summary>
	/// 旧版解锁操作
	/// </summary> 
	public class SUB_S_LOCK_TimeOutEvent : IDestroy, IEvent {
		

		/// <summary>
		/// Initializes a new instance of the <see cref="BelveNia.SUB_S_LOCK_TimeOutEvent"/> class.
		/// </summary>
		public SUB_S_LOCK_TimeOutEvent ()
		{
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.UnLockFish; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.UnLockFish.ToString ();
		}

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
