using System;
using EventHandleModel;

namespace WuKongWithSeaEx
{

	/// <summary>
	/// Passes the extended sweep result on as a SweepFishEx event. The payload is held as given.
	/// </summary>
	public class CMD_S_CatchSweepFishResultExEvent : Common.IDestroy, EventHandleModel.IEvent 
	{

		public WuKongWithSeaEx.CMD_S_CatchSweepFishResultEx data;
		
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="d">D.</param>
		public CMD_S_CatchSweepFishResultExEvent( WuKongWithSeaEx.CMD_S_CatchSweepFishResultEx d)
		{
			data = d;
		}

		public Enum EventType
		{
			get
			{
				return DataEventID.SweepFishEx;
			}
		}
		
		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring()
		{
			return DataEventID.SweepFishEx.ToString();
		}
		
		/// <summary>
		/// Destroies self.
		/// </summary>
		public void DestroySelf()
		{
		}
	}
}
