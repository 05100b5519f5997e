using System;
using EventHandleModel;

namespace WuKongWithSeaEx
{

	/// <summary>
	/// Passes switch info on under the event ID of the same name. The payload is held as given.
	/// </summary>
	public class S_C_SWITCH_INFO_EVENT : Common.IDestroy, EventHandleModel.IEvent 
	{
		public S_C_SWITCH_INFO data;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="config">Config.</param>
		public S_C_SWITCH_INFO_EVENT(S_C_SWITCH_INFO config)
		{
			data = config;
		}

		public Enum EventType
		{
			get
			{
				return DataEventID.S_C_SWITCH_INFO_EVENT;
			}
		}

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring()
		{
			return DataEventID.S_C_SWITCH_INFO_EVENT.ToString();
		}

		/// <summary>
		/// Destroies self.
		/// </summary>
		public void DestroySelf()
		{
		}
	}
}
