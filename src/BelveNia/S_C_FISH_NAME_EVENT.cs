using UnityEngine;
using Common;
using System;
using EventHandleModel;
namespace BelveNia {
	/// <summary>
	/// 鱼的类型表 事件
	/// S_C_FISH_NAME
	/// </summary>
	public class S_C_FISH_NAME_EVENT : IDestroy, IEvent {
		/// <summary>
		/// The data.
		/// </summary>
		public S_C_FISH_NAME data;

		/// <summary>
		/// Initializes a new instance of the <see cref="BelveNia.S_C_FISH_NAME_EVENT"/> class.
		/// </summary>
		/// <param name="config">Config.</param>
		public S_C_FISH_NAME_EVENT (S_C_FISH_NAME config)
		{
			this.data = config;
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.S_C_FISH_NAME_EVENT; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.S_C_FISH_NAME_EVENT.ToString (); 
		} 

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
