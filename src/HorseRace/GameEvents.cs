/*
 * Wraps each horse-race server message in an event object so EventCenter can route it. Every class
 * except GameShowResult follows the same pattern: the constructor keeps the message in data,
 * EventType returns a fixed GameEventID that listeners subscribe to, ToSring returns that ID as
 * text, and DestroySelf does nothing. Listeners receive the event through IEvent and cast it back
 * to the concrete class to read data, as BetPanelControl does.
 */
using System;
using Common;
using EventHandleModel;

namespace HorseRace
{
    //开始空闲
    public class GameFree : IDestroy, IEvent
    {
        /// <summary>
        /// Kept as passed in; the wrapper adds no validation.
        /// </summary>
        public S_C_BeginFreeMsg data;
        public GameFree(S_C_BeginFreeMsg data)
        {
            this.data = data;
        }
        /// <summary>
        /// Listeners subscribed to Game_BeginFree receive this object; the ID is fixed for the
        /// class and does not depend on data.
        /// </summary>
        public Enum EventType { get { return GameEventID.Game_BeginFree; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_BeginFree); }
        /// <summary>
        /// Nothing to release, so this is empty, as it is in every class here.
        /// </summary>
        public void DestroySelf() { }
    }

    //开始下注
    public class GameBeginBet : IDestroy, IEvent
    {
        public S_C_BeginBetMsg data;
        public GameBeginBet(S_C_BeginBetMsg data)
        {
            this.data = data;
        }
        public Enum EventType { get { return GameEventID.Game_BeginBet; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_BeginBet); }
        public void DestroySelf() { }
    }

    //开始跑马
    public class GameBeginSendCard : IDestroy, IEvent
    {
        public S_C_BeginSendCardMsg data;
        public GameBeginSendCard(S_C_BeginSendCardMsg data)
        {
            this.data = data;
        }
        public Enum EventType { get { return GameEventID.Game_BeginSendCard; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_BeginSendCard); }
        public void DestroySelf() { }
    }

    //下注结果
    public class GameUserBetResult : IDestroy, IEvent
    {
        public S_C_UserBetResultMsg data;
        public GameUserBetResult(S_C_UserBetResultMsg data)
        {
            this.data = data;
        }
        public Enum EventType { get { return GameEventID.Game_UserBetResult; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_UserBetResult); }
        public void DestroySelf() { }
    }

    //更新下注
    public class GameUpdateHistoryBet : IDestroy, IEvent
    {
        public S_C_TUpdateHistoryBet data;
        public GameUpdateHistoryBet(S_C_TUpdateHistoryBet data)
        {
            this.data = data;
        }
        /// <summary>
        /// BetPanelControl.UpdateHistoryBet listens for this ID and copies the area totals and the
        /// player's own totals out of data.
        /// </summary>
        public Enum EventType { get { return GameEventID.Game_HistoryBet; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_HistoryBet); }
        public void DestroySelf() { }
    }

    //上庄结果
    public class GameApplyNtResult : IDestroy, IEvent
    {
        public S_C_ApplyNtResultMsg data;
        public GameApplyNtResult(S_C_ApplyNtResultMsg data)
        {
            this.data = data;
        }
        /// <summary>
        /// Handled by BetPanelControl.ApplyNtResult, which reads the requester's seat, bNtFlag and
        /// the banker fields of data.
        /// </summary>
        public Enum EventType { get { return GameEventID.Game_ApplyNtResult; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_ApplyNtResult); }
        public void DestroySelf() { }
    }

    //下庄结果
    public class GameApplyLiveNtResult : IDestroy, IEvent
    {
        public S_C_ApplyLiveNtResultMsg data;
        public GameApplyLiveNtResult(S_C_ApplyLiveNtResultMsg data)
        {
            this.data = data;
        }
        /// <summary>
        /// Handled by BetPanelControl.ApplyLiveNtResult, which ignores the event when data.bSuccess
        /// is 0.
        /// </summary>
        public Enum EventType { get { return GameEventID.Game_ApplyLiveNtResult; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_ApplyLiveNtResult); }
        public void DestroySelf() { }
    }

    //开奖
    public class GameBeginAward : IDestroy, IEvent
    {
        public S_C_BeginAward data;
        public GameBeginAward(S_C_BeginAward data)
        {
            this.data = data;
        }
        public Enum EventType { get { return GameEventID.Game_BeginAward; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_BeginAward); }
        public void DestroySelf() { }
    }

    //等待上庄
    public class GameWaitNT : IDestroy, IEvent
    {
        public S_C_WaiteNtMsg data;
        public GameWaitNT(S_C_WaiteNtMsg data)
        {
            this.data = data;
        }
        public Enum EventType { get { return GameEventID.Game_WaitNT; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_WaitNT); }
        public void DestroySelf() { }
    }

    //显示结算
    public class GameShowResult : IDestroy, IEvent
    {
        /// <summary>
        /// Carries no message, so listeners can only react to the event itself.
        /// </summary>
        public Enum EventType { get { return GameEventID.Game_ShowResult; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_ShowResult); }
        public void DestroySelf() { }
    }

    //清除下注
    public class GameBetClear : IDestroy, IEvent
    {
        public CMD_S_BETCLEAR data;
        public GameBetClear(CMD_S_BETCLEAR data)
        {
            this.data = data;
        }
        /// <summary>
        /// Handled by BetPanelControl.BetClearResult, which reads the area totals, the seat and the
        /// refund amount.
        /// </summary>
        public Enum EventType { get { return GameEventID.Game_ClearBet; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_ClearBet); }
        public void DestroySelf() { }
    }

    //重复下注
    public class GameBetAgain : IDestroy, IEvent
    {
        public CMD_S_BETAGAIN data;
        public GameBetAgain(CMD_S_BETAGAIN data)
        {
            this.data = data;
        }
        /// <summary>
        /// Handled by BetPanelControl.BetAgainResult; the player's money and amounts change only
        /// when bSuccess is non-zero and the seat is their own.
        /// </summary>
        public Enum EventType { get { return GameEventID.Game_BetAgain; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_BetAgain); }
        public void DestroySelf() { }
    }

    //准备阶段结束
    public class GamePrepareEnd : IDestroy, IEvent
    {
        public S_C_GamePrepareStageQuit data;
        public GamePrepareEnd(S_C_GamePrepareStageQuit data)
        {
            this.data = data;
        }
        /// <summary>
        /// BetPanelControl.PrepareEnd listens for this ID but does not read data.
        /// </summary>
        public Enum EventType { get { return GameEventID.Game_PrepareEnd; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_PrepareEnd); }
        public void DestroySelf() { }
    }

    //超端用户
    public class GameSuperUserState : IDestroy, IEvent
    {
        public S_C_SuperUserState data;
        public GameSuperUserState(S_C_SuperUserState data)
        {
            this.data = data;
        }
        public Enum EventType { get { return GameEventID.Game_SuperUserState; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_SuperUserState); }
        public void DestroySelf() { }
    }

    //等待下一局
    public class GameStationNext : IDestroy, IEvent
    {
        /// <summary>
        /// The four station events share the GameStation_Base payload; only the event ID tells
        /// listeners which phase the table is in.
        /// </summary>
        public GameStation_Base data;
        public GameStationNext(GameStation_Base data)
        {
            this.data = data;
        }
        public Enum EventType { get { return GameEventID.Game_Next; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_Next); }
        public void DestroySelf() { }
    }

    //空闲状态
    public class GameStationFree : IDestroy, IEvent
    {
        public GameStation_Base data;
        public GameStationFree(GameStation_Base data)
        {
            this.data = data;
        }
        public Enum EventType { get { return GameEventID.Game_Free; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_Free); }
        public void DestroySelf() { }
    }

    //下注状态
    public class GameStationBetting : IDestroy, IEvent
    {
        public GameStation_Base data;
        public GameStationBetting(GameStation_Base data)
        {
            this.data = data;
        }
        public Enum EventType { get { return GameEventID.Game_Betting; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_Betting); }
        public void DestroySelf() { }
    }

    //开奖状态
    public class GameStationOpening : IDestroy, IEvent
    {
        /// <summary>
        /// Same payload type as GameStationFree and GameStationBetting, so a listener handling
        /// several phases reads data the same way in each.
        /// </summary>
        public GameStation_Base data;
        public GameStationOpening(GameStation_Base data)
        {
            this.data = data;
        }
        public Enum EventType { get { return GameEventID.Game_Opening; } }
        public string ToSring() { return string.Format("EventType:{0}", GameEventID.Game_Opening); }
        public void DestroySelf() { }
    }
}
