using UnityEngine;
using Common;
using System;
using EventHandleModel;
namespace BelveNia { 
	/// <summary>
	/// 单个目标 在线用户更新
	/// </summary>
	public class S_C_ON_LINE_UserEvent : IDestroy, IEvent {
		/// <summary>
		/// The data.
		/// </summary>
		public OnLineUserInfo data;

		/// <summary>
		/// Initializes a new instance of the <see cref="BelveNia.S_C_ON_LINE_UserEvent"/> class.
		/// </summary>
		/// <param name="config">Config.</param>
		public S_C_ON_LINE_UserEvent (OnLineUserInfo config)
		{
			this.data = config;
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.UpdateOnLineUserInfo; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.UpdateOnLineUserInfo.ToString (); 
		} 

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
