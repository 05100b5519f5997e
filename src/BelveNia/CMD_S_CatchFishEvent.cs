using UnityEngine;
using Common;
using EventHandleModel;
using System;

namespace BelveNia {
	/// <summary>
	/// 捕获鱼数据
	/// </summary> 
	public class CMD_S_CatchFishEvent : IDestroy, IEvent 
	{
		/// <summary>
		/// The data.
		/// </summary> 
		public CMD_S_CatchFish data;

		/// <summary>
		/// Initializes a new instance of the <see cref="BelveNia.CMD_S_CatchFishEvent"/> class.
		/// </summary>
		/// <param name="d">The d.</param>
		public CMD_S_CatchFishEvent (CMD_S_CatchFish d)
		{
			this.data = d;
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.CatchFish; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.CatchFish.ToString ();
		}

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
