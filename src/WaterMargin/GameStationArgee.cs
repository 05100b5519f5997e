/*
 * An event that carries the GameStation_Base it was built with and reports GameEventID.Game_agree
 * as its type; ToSring prints only that type, and DestroySelf does nothing.
 */
using System;
using EventHandleModel;
using Common;

namespace WaterMargin
{
	//等待开始的游戏状态
	public class GameStationArgee : IDestroy, IEvent
	{
		public GameStation_Base data;
		public GameStationArgee(GameStation_Base _data)
		{
			data = _data;
		}

		public virtual Enum EventType
		{
			get
			{
				return GameEventID.Game_agree;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", GameEventID.Game_agree.ToString());
			return str;
		}
		public void DestroySelf()
		{

		}
	}
}
