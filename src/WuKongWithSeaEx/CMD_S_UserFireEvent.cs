using System;
using EventHandleModel;

namespace WuKongWithSeaEx
{

	/// <summary>
	/// Passes a server fire message on as a UserFire event. The payload is held as given.
	/// </summary>
	public class CMD_S_UserFireEvent : Common.IDestroy, EventHandleModel.IEvent 
	{
		public WuKongWithSeaEx.CMD_S_UserFire data;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="d">D.</param>
		public CMD_S_UserFireEvent(WuKongWithSeaEx.CMD_S_UserFire d)
		{
			data = d;
		}
		
		public Enum EventType
		{
			get
			{
				return DataEventID.UserFire;
			}
		}
		
		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring()
		{
			return DataEventID.UserFire.ToString();
		}
		
		/// <summary>
		/// Destroies self.
		/// </summary>
		public void DestroySelf()
		{
		}
	}

}
