using UnityEngine;
using Common;
using EventHandleModel;
using System;


namespace BelveNia {
	/// <summary>
	/// 结果事件扩展
	/// </summary> 
	public class CMD_S_CatchSweepFishResultExEvent : IDestroy, IEvent { 
		
		/// <summary>
		/// The data.
		/// </summary> 
		public CMD_S_CatchSweepFishResultEx data;

		/// <summary>
		/// Initializes a new instance of the <see cref="BelveNia.CMD_S_CatchSweepFishResultExEvent"/> class.
		/// </summary>
		/// <param name="d">D.</param>
		public CMD_S_CatchSweepFishResultExEvent (CMD_S_CatchSweepFishResultEx d)
		{
			this.data = d;
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary> 
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.SweepFishEx; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.SweepFishEx.ToString (); 
		} 

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
