using UnityEngine;
using Common;
using System;
using EventHandleModel;
namespace BelveNia { 
	/// <summary> 
	/// 超级炮 控制 事件
	/// </summary>
	public class S_C_Super_ConfigEvent : IDestroy, IEvent {
		/// <summary>
		/// The data.
		/// </summary>
		public S_C_SUPER_CONFIG data;

		/// <summary>
		/// Initializes a new instance of the <see cref="BelveNia.S_C_Super_ConfigEvent"/> class.
		/// </summary>
		/// <param name="config">Config.</param>
		public S_C_Super_ConfigEvent (S_C_SUPER_CONFIG config)
		{
			this.data = config;
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.SuperConfig; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.SuperConfig.ToString (); 
		} 

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
