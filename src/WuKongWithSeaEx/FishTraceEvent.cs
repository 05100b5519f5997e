/*
 * Wraps a batch of fish traces as a FishTrace event. The constructor casts each object to
 * FishTrace, so any other element type throws InvalidCastException, and DestroySelf clears the
 * list and nulls it.
 */
using System;
using System.Collections.Generic;
using Common;
using EventHandleModel;

namespace WuKongWithSeaEx
{

	public class FishTraceEvent : Common.IDestroy, EventHandleModel.IEvent
	{

		public List<FishTrace> data = new List<FishTrace>();

		public FishTraceEvent(List<object> t)
		{
			foreach (var item in t)
			{
                data.Add((FishTrace)item);
			}
		}

		public Enum EventType
		{
			get
			{
				return DataEventID.FishTrace;
			}
		}

		public string ToSring()
		{
			return DataEventID.FishTrace.ToString();
		}

		public void DestroySelf()
		{
			if (data != null)
			{
				data.Clear();
				data = null;
			}
		}
	}

}
