using System;
using EventHandleModel;

namespace WuKongWithSeaEx
{

	/// <summary>
	/// Has no payload. A lock timeout is raised as the UnLockFish event.
	/// </summary>
	public class SUB_S_LOCK_TimeOutEvent : Common.IDestroy, EventHandleModel.IEvent
	{
		public SUB_S_LOCK_TimeOutEvent()
		{
		}

		public Enum EventType
		{
			get
			{
				return DataEventID.UnLockFish;
			}
		}

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring()
		{
			return DataEventID.UnLockFish.ToString();
		}

		/// <summary>
		/// Destroies self.
		/// </summary>
		public void DestroySelf()
		{
		}
	}

}
