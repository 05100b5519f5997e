using System;
using EventHandleModel;
namespace WuKongWithSeaEx{
	/// <summary>
	/// Passes a server group trace on as a FishGroupTrace event. The payload is held as given.
	/// </summary>
	public class CMD_S_GroupFishTraceEvent : Common.IDestroy, EventHandleModel.IEvent{

		public WuKongWithSeaEx.CMD_S_GroupFishTrace data;
		
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="d">D.</param>
		public CMD_S_GroupFishTraceEvent( WuKongWithSeaEx.CMD_S_GroupFishTrace d)
		{
			data = d;
		}
		public Enum EventType
		{
			get
			{
				return DataEventID.FishGroupTrace;
			}
		}
		
		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring()
		{
			return DataEventID.FishGroupTrace.ToString();
		}
		
		/// <summary>
		/// Destroies self.
		/// </summary>
		public void DestroySelf()
		{
		}
	}
}
