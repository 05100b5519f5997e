/*
 * 银行的相关处理(存储或取走，游戏中除了保留自己押注的记录外，还有一个资产记录)
 */
using System;
using EventHandleModel;
using Common;

namespace HundredBeef
{
	//存储和取走
	public class BankCheckOutIn_Event : IDestroy, IEvent
	{
		/// <summary>
		/// Holds the decoded bank reply. GameLogicTable raises this same event for both check-in
		/// and check-out replies, so this field alone does not say which.
		/// </summary>
		public MSG_GR_Check data;
		public BankCheckOutIn_Event(MSG_GR_Check _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.BankCheckOutIn;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.BankCheckOutIn.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}
}
