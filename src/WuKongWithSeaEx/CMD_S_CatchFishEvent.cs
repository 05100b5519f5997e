using System;
using EventHandleModel;

namespace WuKongWithSeaEx
{

	/// <summary>
	/// Passes a server catch result on as a CatchFish event. The payload is held as given.
	/// </summary>
	public class CMD_S_CatchFishEvent : Common.IDestroy, EventHandleModel.IEvent 
	{

		public WuKongWithSeaEx.CMD_S_CatchFish data;
		
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="d">D.</param>
		public CMD_S_CatchFishEvent( WuKongWithSeaEx.CMD_S_CatchFish d)
		{
			data = d;
		}
		public Enum EventType
		{
			get
			{
				return DataEventID.CatchFish;
			}
		}
		
		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring()
		{
			return DataEventID.CatchFish.ToString();
		}
		
		/// <summary>
		/// Destroies self.
		/// </summary>
		public void DestroySelf()
		{
		}
	}
}
