using UnityEngine;
using Common;
using System;
using EventHandleModel;
namespace BelveNia {
	/// <summary>
	/// 特殊目标更新结束（G_key==8000）
	/// 表示更新完毕 根据次信息设置自身
	/// </summary>
	public class S_C_UPDATE_SPECIAL_INFO_SIG_END : IDestroy, IEvent {
		/// <summary>
		/// The data.
		/// </summary>
		public int data;
		/// <summary>
		/// The int payload is stored as given and passed on to the handler.
		/// </summary>
		public S_C_UPDATE_SPECIAL_INFO_SIG_END (int config)
		{
			this.data = config;
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_END; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_END.ToString (); 
		} 

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
