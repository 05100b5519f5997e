using UnityEngine;
using Common;
using EventHandleModel;
using System;

namespace BelveNia { 
	/// <summary>
	/// 子弹结果事件
	/// </summary>
	public class CMD_S_CatchSweepFishResultEvent : IDestroy, IEvent { 
		/// <summary>
		/// The data.
		/// </summary> 
		public CMD_S_CatchSweepFishResult data;

		/// <summary>
		/// Initializes a new instance of the <see cref="BelveNia.CMD_S_CatchSweepFishResultEvent"/> class.
		/// </summary>
		/// <param name="d">D.</param>
		public CMD_S_CatchSweepFishResultEvent (CMD_S_CatchSweepFishResult d)
		{
			this.data = d;
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.SweepFishRes; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.SweepFishRes.ToString (); 
		} 

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
