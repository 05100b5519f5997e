using UnityEngine;
using Common;
using EventHandleModel;
using System;

namespace BelveNia { 
	/// <summary>
	/// 切换场景.
	/// </summary>
	public class CMD_S_SwitchSceneEvent : IDestroy, IEvent
	{
		/// <summary>
		/// The data.
		/// </summary>
		public CMD_S_SwitchScene data;

		/// <summary>
		/// Initializes a new instance of the <see cref="BelveNia.CMD_S_SwitchSceneEvent"/> class.
		/// </summary>
		/// <param name="d">D.</param>
		public CMD_S_SwitchSceneEvent (CMD_S_SwitchScene d)
		{
			this.data = d;
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary>
		/// <value>The type of the event.</value>
		public Enum EventType { get { return DataEventID.FishArry; } }

		/// <summary>
		/// To the sring.
		/// </summary>
		/// <returns>The sring.</returns>
		public string ToSring ()
		{
			return DataEventID.FishArry.ToString ();
		}

		/// <summary>
		/// Destroies the self.
		/// </summary>
		public void DestroySelf ()
		{
		}
	}
}  
