/*
 * Wraps each decoded server message in an event object so an event dispatcher can route it. Every
 * class holds the message in a public data field and reports a fixed DataEventID through
 * EventType; apart from the payload type, that id is the only thing that differs between them.
 * Handlers switch on EventType and then read data as the matching struct. ToSring and DestroySelf
 * satisfy the two interfaces, and neither touches the payload.
 */
using System;
using EventHandleModel;
using Common;

namespace HundredBeef
{
	//游戏开始
	public class BEGIN_DATA_Event : IDestroy, IEvent
	{
		/// <summary>
		/// The payload as received, set once by the constructor; handlers pick its type from
		/// EventType before reading it.
		/// </summary>
		public BEGIN_DATA data;
		public BEGIN_DATA_Event(BEGIN_DATA _data)
		{
			data = _data;
		}
		
		/// <summary>
		/// Fixed for the class, so two events of this class can only be told apart by data.
		/// </summary>
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.BeginData;
			}
		}
		/// <summary>
		/// Reports the event id only, e.g. "EventType:BeginData"; the payload is not printed.
		/// </summary>
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.BeginData.ToString());
			return str;
		}
		/// <summary>
		/// Empty body, so releasing this event does nothing to data.
		/// </summary>
		public void DestroySelf()
		{
			
		}
	}

	//开牌
	public class KAI_PAI_Event : IDestroy, IEvent
	{
		public KAI_PAI data;
		public KAI_PAI_Event(KAI_PAI _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.KaiPai;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.KaiPai.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}

	//结算
	public class tagResult_Event : IDestroy, IEvent
	{
		public tagResult data;
		public tagResult_Event(tagResult _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.Result;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.Result.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}

	//超端
	public class TagSuperUser_Event : IDestroy, IEvent
	{
		public TagSuperUser data;
		public TagSuperUser_Event(TagSuperUser _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.IsSuperUser;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.IsSuperUser.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}

	//空闲等待
	public class DENG_DAI_Event : IDestroy, IEvent
	{
		/// <summary>
		/// DENG_DAI is a value type, so this field holds its own copy of the struct, though its
		/// dzhuangstation array is still shared with the caller.
		/// </summary>
		public DENG_DAI data;
		public DENG_DAI_Event(DENG_DAI _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.DengDai;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.DengDai.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}

	//超端设置
	public class TagSuperSet_Event : IDestroy, IEvent
	{
		public TagSuperSet data;
		public TagSuperSet_Event(TagSuperSet _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.SuperSet;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.SuperSet.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}

	//下注
	public class TagXiaZhu_Event : IDestroy, IEvent
	{
		/// <summary>
		/// Bet payload of the same TagXiaZhu type that the area click handlers fill in and send
		/// through PlayerBet.
		/// </summary>
		public TagXiaZhu data;
		public TagXiaZhu_Event(TagXiaZhu _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.XiaZhu;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.XiaZhu.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}

	//上庄
	public class SHANG_ZHUANG_Event : IDestroy, IEvent
	{
		public SHANG_ZHUANG data;
		public SHANG_ZHUANG_Event(SHANG_ZHUANG _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.ShangZhuang;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.ShangZhuang.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}

	//奖池
	public class AwardInfo_Event : IDestroy, IEvent
	{
		public AwardInfo data;
		public AwardInfo_Event(AwardInfo _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				// The id is AwardInfoEx, not a name matching the class, so prize-pool handlers
				// must listen for this value.
				return DataEventID.AwardInfoEx;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.AwardInfoEx.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}
}
