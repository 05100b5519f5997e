using UnityEngine;
using Common;
using System;
using EventHandleModel;
namespace BelveNia {
	/// <summary>
	/// 鱼的外观开关集合 事件
	/// S_C_SWITCH_INFO
	/// </summary>
	public class S_C_SWITCH_INFO_EVENT : IDestroy, IEvent {
		/// <summary>
		/// The data.
		/// </summary>
		public S_C_SWITCH_INFO data;

		/// <summary>
		/// Initializes a new instance of the <see cref="BelveNia.S_C_SWITCH_INFO_EVENT"/> class.
		/// </summary>
		/// <param name="config">Config.</param>
		public S_C_SWITCH_INFO_EVENT (S_C_SWITCH_INFO config)
		{
			this.data = config;
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.S_C_SWITCH_INFO_EVENT; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.S_C_SWITCH_INFO_EVENT.ToString (); 
		} 

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
