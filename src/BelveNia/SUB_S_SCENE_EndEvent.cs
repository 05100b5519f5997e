using UnityEngine;
using Common;
using EventHandleModel;
using System;

namespace BelveNia {
	/// <summary>
	/// 旧版结束操作
	/// </summary> 
	public class SUB_S_SCENE_EndEvent : IDestroy, IEvent 
	{
		
		/// <summary>
		/// 构造
		/// </summary>
		public SUB_S_SCENE_EndEvent ()
		{
		}

		/// <summary>
		/// 类型
		/// </summary>
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.FishArryEnd; } }

		/// <summary>
		/// 字符串化
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.FishArryEnd.ToString ();
		}

		/// <summary>
		/// 摧毁自己
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}  
