using UnityEngine;
using Common;
using System;
using EventHandleModel;
namespace BelveNia {
	/// <summary>
	/// 单个目标 特殊目标更新 事件
	/// </summary>
	public class S_C_UPDATE_SPECIAL_INFO_SIG_EVENT : IDestroy, IEvent {
		/// <summary>
		/// The data.
		/// </summary>
		public SpecialUser data;

		/// <summary>
		/// Initializes a new instance of the <see cref="BelveNia.S_C_UPDATE_SPECIAL_INFO_SIG_EVENT"/> class.
		/// </summary>
		/// <param name="config">Config.</param>
		public S_C_UPDATE_SPECIAL_INFO_SIG_EVENT (SpecialUser config)
		{
			this.data = config;
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_EVENT; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_EVENT.ToString (); 
		} 

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
