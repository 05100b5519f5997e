using System;
using EventHandleModel;

namespace WuKongWithSeaEx
{

	/// <summary>
	/// Passes a sweep catch result on as a SweepFishRes event. The payload is held as given.
	/// </summary>
	public class CMD_S_CatchSweepFishResultEvent : Common.IDestroy, EventHandleModel.IEvent 
	{

		public WuKongWithSeaEx.CMD_S_CatchSweepFishResult data;
		
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="d">D.</param>
		public CMD_S_CatchSweepFishResultEvent( WuKongWithSeaEx.CMD_S_CatchSweepFishResult d)
		{
			data = d;
		}

		public Enum EventType
		{
			get
			{
				return DataEventID.SweepFishRes;
			}
		}
		
		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring()
		{
			return DataEventID.SweepFishRes.ToString();
		}
		
		/// <summary>
		/// Destroies self.
		/// </summary>
		public void DestroySelf()
		{
		}
	}
}
