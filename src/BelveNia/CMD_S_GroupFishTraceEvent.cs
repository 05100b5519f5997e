using UnityEngine;
using Common;
using EventHandleModel;
using System;

namespace BelveNia {
	/// <summary>
	/// 组轨迹事件
	/// </summary>
	public class CMD_S_GroupFishTraceEvent : IDestroy, IEvent {
		
		/// <summary>
		/// The data.
		/// </summary>
		public CMD_S_GroupFishTrace data;

		/// <summary>
		/// Initializes a new instance of the <see cref="BelveNia.CMD_S_GroupFishTraceEvent"/> class.
		/// </summary>
		/// <param name="d">D.</param>
		public CMD_S_GroupFishTraceEvent (CMD_S_GroupFishTrace d)
		{
			this.data = d;
		}
		
		/// <summary>
		/// Gets the type of the event.
		/// </summary> 
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.FishGroupTrace; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.FishGroupTrace.ToString ();
		}

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
