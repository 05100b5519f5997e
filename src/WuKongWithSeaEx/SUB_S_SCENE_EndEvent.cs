using System;
using EventHandleModel;

namespace WuKongWithSeaEx
{

	/// <summary>
	/// Has no payload. It marks the end of a group scene as FishArryEnd.
	/// </summary>
	public class SUB_S_SCENE_EndEvent : Common.IDestroy, EventHandleModel.IEvent
	{
		public SUB_S_SCENE_EndEvent()
		{
		}

		public Enum EventType
		{
			get
			{
				return DataEventID.FishArryEnd;
			}
		}

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring()
		{
			return DataEventID.FishArryEnd.ToString();
		}

		/// <summary>
		/// Destroies self.
		/// </summary>
		public void DestroySelf()
		{
		}
	}

}
