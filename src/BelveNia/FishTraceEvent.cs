using UnityEngine;
using Common;
using System.Collections.Generic;
using EventHandleModel;
using System;

namespace BelveNia { 
	/// <summary> 
	/// 鱼轨迹事件
	/// </summary> 
	public class FishTraceEvent : IDestroy, IEvent {

		/// <summary>
		/// 数据
		/// </summary> 
		public List<FishTrace> data = new List<FishTrace>();

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="t">T.</param>
		public FishTraceEvent (List<object> t)
		{
			foreach (var v in t) {
				data.Add ((FishTrace)v);
			}
		}

		/// <summary> 
		/// Gets the type of the event.
		/// </summary> 
		public Enum EventType {
			get{ return DataEventID.FishTrace; }
		}

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.FishTrace.ToString ();
		}

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
			// Clears and drops the list, so data is null after DestroySelf.
			if (data != null) { 
				data.Clear ();
				data = null;
			}
		}
	}
}
