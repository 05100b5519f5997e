using UnityEngine;
using Common;
using EventHandleModel;
using System;
//定屏炸弹扫射
namespace BelveNia { 
	/// <summary> 
	/// 轨迹变化的鱼选择操作
	/// </summary>
	public class CMD_S_CatchSweepFishEvent : IDestroy, IEvent

	{
		
		/// <summary>
		/// The data.
		/// </summary> 
		public CMD_S_CatchSweepFish data;

		public CMD_S_CatchSweepFishEvent(CMD_S_CatchSweepFish d)
		{
			this.data = d; 
		}

		
		/// <summary>
		/// Gets the type of the event.
		/// </summary> 
		public Enum EventType { get { return DataEventID.SweepFish; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.SweepFish.ToString ();
		}

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
