/*
 * Event wrappers that carry decoded data from GameLogicTable to EventCenter listeners: one for the
 * card-dealing position and four for reconnect snapshots, one per state group in InitGameState.
 * Each reports a fixed DataEventID through EventType, and ToSring formats that same ID;
 * DestroySelf does nothing.
 */
using System;
using EventHandleModel;
using Common;

namespace HundredBeef
{
	//发牌位置
	public class SEND_CARD_POSITION_Event : IDestroy, IEvent
	{
		/// <summary>
		/// Raw int decoded from the SUB_S_SEND_POSITION payload, passed on unchanged.
		/// </summary>
		public int data;
		public SEND_CARD_POSITION_Event(int _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.CardPoint;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.CardPoint.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}

	//断线重连的基础信息
	public class TagGameStation_Base_Event : IDestroy, IEvent
	{
		/// <summary>
		/// Snapshot shared by GS_FREE, GS_WAIT_NEXT, GS_WAIT_SETGAME and GS_WAIT_AGREE.
		/// </summary>
		public TagGameStation_Base data;
		public TagGameStation_Base_Event(TagGameStation_Base _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.GameStationBase;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.GameStationBase.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}

	//断线重连下注
	public class TagGameStation_Bet_Event : IDestroy, IEvent
	{
		/// <summary>
		/// Filled only when GameStatus is GS_BET and the payload passes AssertSize.
		/// </summary>
		public TagGameStation_Bet data;
		public TagGameStation_Bet_Event(TagGameStation_Bet _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.GameStationBet;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.GameStationBet.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}

	//断线重连开牌阶段
	public class TagGameStation_OpenCard_Event : IDestroy, IEvent
	{
		/// <summary>
		/// Snapshot decoded when GameStatus is GS_SEND_CARD.
		/// </summary>
		public TagGameStation_OpenCard data;
		public TagGameStation_OpenCard_Event(TagGameStation_OpenCard _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.GameStationOpenCard;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.GameStationOpenCard.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}

	//断线重连显示结果
	public class TagGameStation_ShowResult_Event : IDestroy, IEvent 
	{
		/// <summary>
		/// Snapshot decoded when GameStatus is GS_PLAY_GAME.
		/// </summary>
		public TagGameStation_ShowResult data;
		public TagGameStation_ShowResult_Event(TagGameStation_ShowResult _data)
		{
			data = _data;
		}
		
		public virtual Enum EventType
		{
			get 
			{
				return DataEventID.GameStationShowResult;
			}
		}
		public virtual string ToSring()
		{
			string str = string.Format("EventType:{0}", DataEventID.GameStationShowResult.ToString());
			return str;
		}
		public void DestroySelf()
		{
			
		}
	}
}
