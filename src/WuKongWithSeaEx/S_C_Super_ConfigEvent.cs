using System;
using EventHandleModel;

namespace WuKongWithSeaEx
{

	/// <summary>
	/// Passes the server super config on as a SuperConfig event. The payload is held as given.
	/// </summary>
	public class S_C_Super_ConfigEvent : Common.IDestroy, EventHandleModel.IEvent 
	{
		public S_C_SUPER_CONFIG data;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="config">Config.</param>
		public S_C_Super_ConfigEvent(S_C_SUPER_CONFIG config)
		{
			data = config;
		}

		public Enum EventType
		{
			get
			{
				return DataEventID.SuperConfig;
			}
		}

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring()
		{
			return DataEventID.SuperConfig.ToString();
		}

		/// <summary>
		/// Destroies self.
		/// </summary>
		public void DestroySelf()
		{
		}
	}

}
