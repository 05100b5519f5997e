using System;
using EventHandleModel;
namespace WuKongWithSeaEx{
	/// <summary>
	/// A scene switch is raised as the FishArry event ID, not as a scene ID.
	/// </summary>
	public class CMD_S_SwitchSceneEvent : Common.IDestroy, EventHandleModel.IEvent{
		public WuKongWithSeaEx.CMD_S_SwitchScene data;
		
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="d">D.</param>
		public CMD_S_SwitchSceneEvent( WuKongWithSeaEx.CMD_S_SwitchScene d)
		{
			data = d;
		}
		public Enum EventType
		{
			get
			{
				return DataEventID.FishArry;
			}
		}
		
		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring()
		{
			return DataEventID.FishArry.ToString();
		}
		
		/// <summary>
		/// Destroies self.
		/// </summary>
		public void DestroySelf()
		{
		}
	}
}
