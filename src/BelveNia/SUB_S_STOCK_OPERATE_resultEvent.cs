using UnityEngine;
using Common;
using System;
using EventHandleModel;
namespace BelveNia {
	/// <summary>
	/// 鱼机库存更新 事件
	/// </summary>
	public class SUB_S_STOCK_OPERATE_resultEvent : IDestroy, IEvent {
		/// <summary>
		/// The data.
		/// </summary>
		public CMD_S_StockOperateResult data;

		/// <summary>
		/// Initializes a new instance of the <see cref="BelveNia.SUB_S_STOCK_OPERATE_resultEvent"/> class.
		/// </summary>
		/// <param name="config">Config.</param>
		public SUB_S_STOCK_OPERATE_resultEvent (CMD_S_StockOperateResult config)
		{
			this.data = config;
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.UpdateStock; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.UpdateStock.ToString (); 
		} 

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}
