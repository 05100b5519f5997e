using System;
using EventHandleModel;
namespace WuKongWithSeaEx
{

	/// <summary>
	/// Passes a server sweep catch on as a SweepFish event. The payload is held as given.
	/// </summary>
	public class CMD_S_CatchSweepFishEvent : Common.IDestroy, EventHandleModel.IEvent 
	{
		public WuKongWithSeaEx.CMD_S_CatchSweepFish data;
		
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="d">D.</param>
		public CMD_S_CatchSweepFishEvent( WuKongWithSeaEx.CMD_S_CatchSweepFish d)
		{
			data = d;
		}
		public Enum EventType
		{
			get
			{
				return DataEventID.SweepFish;
			}
		}
		
		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring()
		{
			return DataEventID.SweepFish.ToString();
		}
		
		/// <summary>
		/// Destroies self.
		/// </summary>
		public void DestroySelf()
		{
		}
	}
}
