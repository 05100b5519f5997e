/*
 * Wraps each server game message in an event object for EventHandleModel. Every class implements
 * IEvent, keeps the received payload as data where there is one, and reports a fixed DataEventID
 * through EventType, whose name ToSring returns. All of them also implement Common.IDestroy, but
 * only FishTraceEvent releases anything there; the rest keep their payload. Two classes carry no
 * payload and signal by their type alone.
 */
using System;
using System.Collections.Generic;

namespace Fisherman
{
    //----鱼游动轨迹------
    public class FishTraceEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        /// <summary>
        /// Filled once by the constructor and set to null by DestroySelf, so reading it afterwards
        /// gives null.
        /// </summary>
        public List<FishTrace> data = new List<FishTrace>();

        public FishTraceEvent(List<object> t)
        {
            // Each element must be a FishTrace; any other object makes the cast throw
            // InvalidCastException, and no event is built.
            foreach (object o in t)
            {
                data.Add((FishTrace)o);
            }
        }

        public Enum EventType
        {
            get { return DataEventID.FishTrace; }
        }

        /// <summary>
        /// Clears the list and then nulls it; the null check makes a second call do nothing.
        /// </summary>
        public void DestroySelf()
        {
            if (data != null)
            {
                data.Clear();
                data = null;
            }
        }

        /// <summary>
        /// Returns the event id's name, not the trace contents.
        /// </summary>
        public string ToSring()
        {
            return DataEventID.FishTrace.ToString();
        }
    }
    //----玩家开枪事件------
    public class CMD_S_UserFireEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        /// <summary>
        /// Fire message payload, kept as received; DestroySelf leaves it in place.
        /// </summary>
        public CMD_S_UserFire data;
        public CMD_S_UserFireEvent(CMD_S_UserFire d)
        {
            data = d;
        }
        public Enum EventType
        {
            get { return DataEventID.UserFire; }
        }

        public void DestroySelf() { }

        public string ToSring()
        {
            return DataEventID.UserFire.ToString();
        }
    }
    //------捕获鱼事件-------
    public class CMD_S_CatchFishEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        /// <summary>
        /// Catch result payload, reported under CatchFish.
        /// </summary>
        public CMD_S_CatchFish data;
        public CMD_S_CatchFishEvent(CMD_S_CatchFish d)
        {
            data = d;
        }
        public Enum EventType
        {
            get { return DataEventID.CatchFish; }
        }

        public void DestroySelf() { }
        public string ToSring()
        {
            return DataEventID.CatchFish.ToString();
        }

    }
    //---场景切换事件-------
    public class CMD_S_SwitchSceneEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        /// <summary>
        /// Scene switch payload; its event id is FishArry, so this is the object FishArry listeners
        /// receive.
        /// </summary>
        public CMD_S_SwitchScene data;
        public CMD_S_SwitchSceneEvent(CMD_S_SwitchScene d)
        {
            data = d;
        }
        public Enum EventType
        {
            get { return DataEventID.FishArry; }
        }

        public void DestroySelf() { }

        public string ToSring()
        {
            return DataEventID.FishArry.ToString();
        }

    }
    //--------鱼阵结束事件----------
    public class SUB_S_SCENE_EndEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        /// <summary>
        /// No payload: the type and its FishArryEnd id are the whole message.
        /// </summary>
        public SUB_S_SCENE_EndEvent()
        {
        }
        public Enum EventType
        {
            get { return DataEventID.FishArryEnd; }
        }

        public void DestroySelf() { }

        public string ToSring()
        {
            return DataEventID.FishArryEnd.ToString();
        }

    }
    //-------全屏炸弹捕获鱼事件-------
    public class CMD_S_CatchSweepFishEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        /// <summary>
        /// Sweep catch payload under SweepFish; the sweep results have their own two event types
        /// below.
        /// </summary>
        public CMD_S_CatchSweepFish data;
        public CMD_S_CatchSweepFishEvent(CMD_S_CatchSweepFish d)
        {
            data = d;
        }
        public Enum EventType
        {
            get { return DataEventID.SweepFish; }
        }

        public void DestroySelf() { }
        public string ToSring()
        {
            return DataEventID.SweepFish.ToString();
        }

    }
    //----批量鱼轨迹-------
    public class CMD_S_GroupFishTraceEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        /// <summary>
        /// Batch trace payload kept as one object, whereas FishTraceEvent copies a list of single
        /// traces.
        /// </summary>
        public CMD_S_GroupFishTrace data;
        public CMD_S_GroupFishTraceEvent(CMD_S_GroupFishTrace d)
        {
            data = d;
        }
        public Enum EventType
        {
            get { return DataEventID.FishGroupTrace; }
        }

        public void DestroySelf() { }

        public string ToSring()
        {
            return DataEventID.FishGroupTrace.ToString();
        }

    }
    //-----捕获全屏鱼--------
    public class CMD_S_CatchSweepFishResultEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        /// <summary>
        /// Sweep catch result under SweepFishRes.
        /// </summary>
        public CMD_S_CatchSweepFishResult data;
        public CMD_S_CatchSweepFishResultEvent(CMD_S_CatchSweepFishResult d)
        {
            data = d;
        }
        public Enum EventType
        {
            get { return DataEventID.SweepFishRes; }
        }

        public void DestroySelf() { }

        public string ToSring()
        {
            return DataEventID.SweepFishRes.ToString();
        }

    }

    //----捕获全屏鱼最新--------
    public class CMD_S_CatchSweepFishResultExEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        /// <summary>
        /// Extended sweep result under its own id, SweepFishEx, separate from SweepFishRes.
        /// </summary>
        public CMD_S_CatchSweepFishResultEx data;
        public CMD_S_CatchSweepFishResultExEvent(CMD_S_CatchSweepFishResultEx d)
        {
            data = d;
        }
        public Enum EventType
        {
            get { return DataEventID.SweepFishEx; }
        }

        public string ToSring()
        {
            return DataEventID.SweepFishEx.ToString();
        }

        public void DestroySelf(){  }
    }
    //-----解锁鱼------
    public class SUB_S_LOCK_TimeOutEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        /// <summary>
        /// No payload; the UnLockFish id alone carries the meaning.
        /// </summary>
        public SUB_S_LOCK_TimeOutEvent()
        {
        }

        public Enum EventType
        {
            get { return DataEventID.UnLockFish; }
        }

        public void DestroySelf() { }

        public string ToSring()
        {
            return DataEventID.UnLockFish.ToString();
        }

    }
    //---超级炮弹设置变化-----
    public class S_C_Super_ConfigEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        /// <summary>
        /// Super shell configuration under SuperConfig.
        /// </summary>
        public S_C_SUPER_CONFIG data;
        public S_C_Super_ConfigEvent(S_C_SUPER_CONFIG config)
        {
            this.data = config;
        }
        public Enum EventType
        {
            get { return DataEventID.SuperConfig; }
        }

        public void DestroySelf() { }

        public string ToSring()
        {
            return DataEventID.SuperConfig.ToString();
        }
    }
    /// <summary>
    /// Carries the online user payload under UpdateOnLineUserInfo.
    /// </summary>
    public class S_C_ON_LINE_UserEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        public S_C_ON_LINE_USER data;
        public S_C_ON_LINE_UserEvent(S_C_ON_LINE_USER config)
        {
            this.data = config;
        }

        public Enum EventType
        {
            get { return DataEventID.UpdateOnLineUserInfo; }
        }

        public string ToSring()
        {
            return DataEventID.UpdateOnLineUserInfo.ToString();
        }

        public void DestroySelf()
        {
        }
    }
    //---库存操作事件-----
    public class SUB_S_STOCK_OPERATE_resultEvent : Common.IDestroy, EventHandleModel.IEvent
    {
        /// <summary>
        /// Stock operation result under UpdateStock.
        /// </summary>
        public CMD_S_StockOperateResult data;
        public SUB_S_STOCK_OPERATE_resultEvent(CMD_S_StockOperateResult config)
        {
            this.data = config;
        }
        public Enum EventType
        {
            get { return DataEventID.UpdateStock; }
        }

        public string ToSring()
        {
            return DataEventID.UpdateStock.ToString();
        }

        public void DestroySelf()
        {
        }
    }
    //---渔场切换信息-----
    public class S_C_SWITCH_INFO_EVENT : Common.IDestroy, EventHandleModel.IEvent
    {
        /// <summary>
        /// Fish-farm switch info; the event id here has the same name as the class.
        /// </summary>
        public S_C_SWITCH_INFO data;
        public S_C_SWITCH_INFO_EVENT(S_C_SWITCH_INFO config)
        {
            this.data = config;
        }
        public Enum EventType
        {
            get { return DataEventID.S_C_SWITCH_INFO_EVENT; }
        }

        public string ToSring()
        {
            return DataEventID.S_C_SWITCH_INFO_EVENT.ToString();
        }

        public void DestroySelf()
        {
        }
    }
    /// <summary>
    /// Carries the fish name payload under S_C_FISH_NAME_EVENT.
    /// </summary>
    public class S_C_FISH_NAME_EVENT : Common.IDestroy, EventHandleModel.IEvent
    {
        public S_C_FISH_NAME data;
        public S_C_FISH_NAME_EVENT(S_C_FISH_NAME config)
        {
            this.data = config;
        }
        public Enum EventType
        {
            get { return DataEventID.S_C_FISH_NAME_EVENT; }
        }

        public string ToSring()
        {
            return DataEventID.S_C_FISH_NAME_EVENT.ToString();
        }

        public void DestroySelf()
        {
        }
    }
    /// <summary>
    /// Carries the special info update under S_C_UPDATE_SPECIAL_INFO_SIG_EVENT.
    /// </summary>
    public class S_C_UPDATE_SPECIAL_INFO_SIG_EVENT : Common.IDestroy, EventHandleModel.IEvent
    {
        public S_C_UPDATE_SPECIAL_INFO data;
        public S_C_UPDATE_SPECIAL_INFO_SIG_EVENT(S_C_UPDATE_SPECIAL_INFO config)
        {
            this.data = config;
        }
        public Enum EventType
        {
            get { return DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_EVENT; }
        }

        public string ToSring()
        {
            return DataEventID.S_C_UPDATE_SPECIAL_INFO_SIG_EVENT.ToString();
        }

        public void DestroySelf()
        {
        }
    }

}
