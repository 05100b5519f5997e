using UnityEngine;
using Common;
using System;
using EventHandleModel;

namespace BelveNia { 
	/// <summary>
	/// 玩家开火数据记录结构体
	/// </summary> 
	public class CMD_S_UserFireEvent : IDestroy, IEvent
	{ 
		/// <summary>
		/// 数据
		/// </summary>
		public CMD_S_UserFire data;

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="d">D.</param>
		public CMD_S_UserFireEvent (CMD_S_UserFire d)
		{
			// The message is held as given.
			this.data = d;
		}

		/// <summary> 
		/// Gets the type of the event.
		/// </summary>
		public Enum EventType { get { return DataEventID.UserFire; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.UserFire.ToString ();
		}

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	} 
}
