/*
 * Wraps each decoded Baccarat server payload in a small event object and holds table-wide
 * settings. Each event class stores one payload in its public data field and reports a fixed
 * DataEventID through EventType. GameLogicTable builds these objects and passes them to
 * EventCenter.TriggerEvent, so subscribers pick events by that id rather than by class. The four
 * GameStation* events carry state snapshots, chosen by the current game state, while the rest
 * carry one-off notifications, chosen by message id. GameConfig is one instance shared through
 * HNSingleton, and other code writes and reads its public fields as a round goes on.
 */
using System;
using GameAdapter;
using EventHandleModel;
using ShareData;
using Tools;
using Common;
namespace Baccarat
{
    /// <summary>
    /// Carries the snapshot decoded for any of the three waiting states (GS_WAIT_NEXT,
    /// GS_WAIT_SETGAME, GS_WAIT_AGREE), which share the one GameStationBase layout.
    /// </summary>
    public class GameStationBase_Event : IDestroy, IEvent
    {
        public GameStationBase data;
        public GameStationBase_Event(GameStationBase _data)
        {
            // Stores the argument as given with no null check, so a null payload reaches listeners
            // unchanged.
            data = _data;
        }
        public virtual Enum EventType
        {
            get { return DataEventID.GameStationBase; }
        }
        public virtual string ToSring()
        {
            // Formats only the event id and never the payload, for example
            // "EventType:GameStationBase". The member is spelled ToSring, so it does not override
            // object.ToString.
            string str = string.Format("EventType:{0}", DataEventID.GameStationBase.ToString());
            return str;
        }
        /// <summary>
        /// Empty, because the wrapper holds no resources of its own to release.
        /// </summary>
        public void DestroySelf() { }
    }
    /// <summary>
    /// Carries the betting-phase snapshot that InitGameState decodes when the state is
    /// GS_NOTE_STATE.
    /// </summary>
    public class GameStationBet_Event : IDestroy, IEvent
    {
        public GameStation_Bet data;
        public GameStationBet_Event(GameStation_Bet _data)
        {
            data = _data;
        }
        public virtual Enum EventType
        {
            get { return DataEventID.GameStationBet; }
        }
        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameStationBet.ToString());
            return str;
        }
        public void DestroySelf() { }
    }
    /// <summary>
    /// Carries the dealing-phase snapshot that InitGameState decodes for GS_SEND_CARD.
    /// </summary>
    public class GameStationSendCard_Event : IDestroy, IEvent
    {
        public GameStation_SendCard data;
        public GameStationSendCard_Event(GameStation_SendCard _data)
        {
            data = _data;
        }
        public virtual Enum EventType
        {
            get { return DataEventID.GameStationSendCard; }
        }
        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameStationSendCard.ToString());
            return str;
        }
        public void DestroySelf() { }
    }
    /// <summary>
    /// Carries the settlement snapshot that InitGameState decodes for GS_SHOW_WIN.
    /// </summary>
    public class GameStationShowWin_Event : IDestroy, IEvent
    {
        public GameStation_ShowWin data;
        public GameStationShowWin_Event(GameStation_ShowWin _data)
        {
            data = _data;
        }
        public virtual Enum EventType
        {
            get { return DataEventID.GameStationShowWin; }
        }
        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameStationShowWin.ToString());
            return str;
        }
        public void DestroySelf() { }
    }
    /// <summary>
    /// Raised when an S_C_IsSuperUser message arrives; subscribers pick it out by
    /// DataEventID.IsSuperUser.
    /// </summary>
    public class IS_SUPER_USER_Event : IDestroy, IEvent
    {
        public S_C_IsSuperUser data;
        public IS_SUPER_USER_Event(S_C_IsSuperUser _data)
        {
            data = _data;
        }
        public virtual Enum EventType
        {
            get { return DataEventID.IsSuperUser; }
        }
        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.IsSuperUser.ToString());
            return str;
        }
        public void DestroySelf() { }
    }
    /// <summary>
    /// Raised for the S_C_SuperOperateResult message. SuperUserSetData is also the struct that
    /// GameLogicTable.SuperSet sends out, so the same layout travels both ways.
    /// </summary>
    public class SuperUserSetData_Event : IDestroy, IEvent
    {
        public SuperUserSetData data;
        public SuperUserSetData_Event(SuperUserSetData _data)
        {
            data = _data;
        }
        public virtual Enum EventType
        {
            get { return DataEventID.SuperUserSetData; }
        }
        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.SuperUserSetData.ToString());
            return str;
        }
        public void DestroySelf() { }
    }
    /// <summary>
    /// Raised for S_C_ApplyZhuangResult, the push about a banker application.
    /// </summary>
    public class ApplyZhuangResult_Event : IDestroy, IEvent
    {
        public S_C_ApplyZhuangResult data;
        public ApplyZhuangResult_Event(S_C_ApplyZhuangResult _data)
        {
            data = _data;
        }
        public virtual Enum EventType
        {
            get { return DataEventID.ApplyZhuangResult; }
        }
        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.ApplyZhuangResult.ToString());
            return str;
        }
        public void DestroySelf() { }
    }
    /// <summary>
    /// Raised for message S_C_UserNoteResult, even though the wrapped struct type is named
    /// C_S_UserNoteResult.
    /// </summary>
    public class UserNoteResult_Event : IDestroy, IEvent
    {
        public C_S_UserNoteResult data;
        public UserNoteResult_Event(C_S_UserNoteResult _data)
        {
            data = _data;
        }
        public virtual Enum EventType
        {
            // The id is UserNoteData rather than one matching the class name, so subscribers must
            // use UserNoteData to pick out this event.
            get { return DataEventID.UserNoteData; }
        }
        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.UserNoteData.ToString());
            return str;
        }
        public void DestroySelf() { }
    }
    /// <summary>
    /// Raised for S_C_NoNt, the notice that there is no banker.
    /// </summary>
    public class NoNtStation_Event : IDestroy, IEvent
    {
        public S_C_NoNtStation data;
        public NoNtStation_Event(S_C_NoNtStation _data)
        {
            data = _data;
        }
        public virtual Enum EventType
        {
            get { return DataEventID.NoNtStation; }
        }
        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.NoNtStation.ToString());
            return str;
        }
        public void DestroySelf() { }
    }
    /// <summary>
    /// Wraps the S_C_GameBegin payload but reports NoticeXiaZhu. Code waiting for betting to open
    /// should therefore listen for that id, not a game-begin id.
    /// </summary>
    public class NoticeXiaZhu_Event : IDestroy, IEvent
    {
        public S_C_GameBegin data;
        public NoticeXiaZhu_Event(S_C_GameBegin _data)
        {
            data = _data;
        }
        public virtual Enum EventType
        {
            get { return DataEventID.NoticeXiaZhu; }
        }
        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.NoticeXiaZhu.ToString());
            return str;
        }
        public void DestroySelf() { }
    }
    /// <summary>
    /// Raised for an S_C_SendCard message during dealing.
    /// </summary>
    public class SendCard_Event : IDestroy, IEvent
    {
        public S_C_SendCard data;
        public SendCard_Event(S_C_SendCard _data)
        {
            data = _data;
        }
        public virtual Enum EventType
        {
            get { return DataEventID.SendCard; }
        }
        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.SendCard.ToString());
            return str;
        }
        public void DestroySelf() { }
    }
    /// <summary>
    /// Raised for S_C_ShowWinAreas, the winning-area result.
    /// </summary>
    public class ShowWinAreas_Event : IDestroy, IEvent
    {
        public S_C_ShowWinAreas data;
        public ShowWinAreas_Event(S_C_ShowWinAreas _data)
        {
            data = _data;
        }
        public virtual Enum EventType
        {
            get { return DataEventID.ShowWinAreas; }
        }
        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.ShowWinAreas.ToString());
            return str;
        }
        public void DestroySelf() { }
    }
    /// <summary>
    /// Raised for S_C_GameResult, the per-player result.
    /// </summary>
    public class GameResult_Event : IDestroy, IEvent
    {
        public S_C_GameResult data;
        public GameResult_Event(S_C_GameResult _data)
        {
            data = _data;
        }
        public virtual Enum EventType
        {
            get { return DataEventID.GameResult; }
        }
        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameResult.ToString());
            return str;
        }
        public void DestroySelf() { }
    }
    /// <summary>
    /// Holds the shared round settings for Baccarat. Betting time defaults to 15, and opening, idle
    /// and prize display default to 10, 10 and 5. The eight per-area caps in lAreaMaxZhu all start
    /// at 0 until other code fills them, and the bool flags start false. The fields are plain
    /// public values, so a change is seen by every reader sharing the instance. lAreaMaxZhu has a
    /// fixed length of 8, so any area index outside 0 to 7 throws.
    /// </summary>
    public class GameConfig : HNSingleton<GameConfig>
    {
        /// <summary>
        /// 金币类型
        /// </summary>
        public int iCoinType;
        /// <summary>
        /// 是否是下注时间
        /// </summary>
        public bool IsXiaZhuTime;
        /// <summary>
        /// 是否是超级用户
        /// </summary>
        public bool IsSuperUser;
        /// <summary>
        /// 是否屏蔽机器人下注
        /// </summary>
        public bool IsShieldRobotBet;
        /// <summary>
        /// 是否设置超级客户端成功
        /// </summary>
        public bool IsSetSuperSuc;
        /// <summary>
        /// 发牌速度倍率
        /// </summary>
        public int x_fapaiSpeedflag;
        /// <summary>
        /// 是否自己上庄
        /// </summary>
        public bool isSelf_Z;
        /// <summary>
        /// 上庄所需最低金额
        /// </summary>
        public long iShangZhuangLimitMoney;
        /// <summary>
        /// 下注倒计时15秒
        /// </summary>
        public int iXiaZhuTime = 15;
        /// <summary>
        /// 开牌时间
        /// </summary>
        public int iKaiPaiTime = 10;
        /// <summary>
        /// 空闲时间
        /// </summary>
        public int iFreeTime = 10;
        /// <summary>
        /// 开奖时间
        /// </summary>
        public int iShowWinTime = 5;
        /// <summary>
        /// 区域最多投注
        /// </summary>
        public long[] lAreaMaxZhu = new long[] { 0, 0, 0, 0, 0, 0, 0, 0 };


    }
}
