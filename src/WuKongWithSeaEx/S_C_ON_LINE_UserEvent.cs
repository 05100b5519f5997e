using System;
using EventHandleModel;

namespace WuKongWithSeaEx
{

	/// <summary>
	/// Passes online user info on as an UpdateOnLineUserInfo event. The payload is held as given.
	/// </summary>
	public class S_C_ON_LINE_UserEvent : Common.IDestroy, EventHandleModel.IEvent 
	{
		public OnLineUserInfo data;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="config">Config.</param>
		public S_C_ON_LINE_UserEvent(OnLineUserInfo config)
		{
			data = config;
		}

		public Enum EventType
		{
			get
			{
				return DataEventID.UpdateOnLineUserInfo;
			}
		}

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring()
		{
			return DataEventID.UpdateOnLineUserInfo.ToString();
		}

		/// <summary>
		/// Destroies self.
		/// </summary>
		public void DestroySelf()
		{
		}
	}

}
