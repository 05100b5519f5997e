/*
 * Event with no payload, raised by GameLogicTable when SUB_S_CHANGE_BANKER arrives; listeners
 * learn only that this message came.
 */
using System;
using EventHandleModel;
using Common;

namespace HundredBeef
{
	//换庄
	public class CHANGE_NT_Event : IDestroy, IEvent
	{
        public CHANGE_NT_Event()
		{
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.ChangeNt;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.ChangeNt.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}
}
