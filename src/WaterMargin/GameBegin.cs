/*
 * An event with no data that reports GameEventID.Game_Begin as its type; ToSring prints only that
 * type, and DestroySelf does nothing.
 */
using System;
using EventHandleModel;
using Common;

namespace WaterMargin
{
	//游戏开始
	public class GameBegin : IDestroy, IEvent
	{
		public GameBegin()
		{
		}

		public virtual Enum EventType
		{
			get
			{
				return GameEventID.Game_Begin;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", GameEventID.Game_Begin.ToString());
			return str;
		}
		public void DestroySelf()
		{

		}
	}
}
