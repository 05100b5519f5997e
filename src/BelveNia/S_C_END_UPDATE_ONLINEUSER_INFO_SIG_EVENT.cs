using UnityEngine;
using Common;
using System;
using EventHandleModel;
namespace BelveNia {
	/// <summary>
	/// 鱼机在线人员更新结束
	/// </summary>
	public class S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT : IDestroy, IEvent {
		
		/// <summary>
		/// Initializes a new instance of the <see cref="BelveNia.S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT"/> class.
		/// </summary>
		public S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT ()
		{ 
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.S_C_END_UPDATE_ONLINEUSER_INFO_SIG_EVENT.ToString (); 
		} 

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
