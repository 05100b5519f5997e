/*
 * Defines one event class per game message or stage, each wrapping its payload in a public data
 * field set by the constructor. EventType maps each class to its own DataEventID member, and
 * ToSring formats that member as "EventType:Name". Several classes share one payload type, such as
 * RobNTStruct for the plain, result and finish robbing stages, so the class rather than the
 * payload tells those stages apart. DestroySelf has an empty body in every class.
 * RemainGameCountEvent gets its count through a field after construction, and it is the only class
 * whose string carries a value beyond the type.
 */
using LanbeLia.DataDef;
using System;
using System.Collections.Generic;
using Common;
using EventHandleModel;

namespace LanbeLia
{
    /// <summary>
    /// 游戏开始事件
    /// </summary>
    public class GAME_BEGIN_Event : IDestroy, IEvent
    {
        /// <summary>
        /// Set once by the constructor and public, so any handler holding the event can read or
        /// overwrite it.
        /// </summary>
        public GameBeginStruct data;

        /// <summary>
        /// Takes the payload as its only argument; with no parameterless constructor declared,
        /// every GAME_BEGIN_Event is built with data.
        /// </summary>
        public GAME_BEGIN_Event(GameBeginStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// Virtual, so a subclass could report another DataEventID while keeping this payload
        /// field.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.GameBegin; } }

        public virtual string ToSring()
        {
            // Only the type name is printed, never the payload; this gives "EventType:GameBegin".
            string str = string.Format("EventType:{0}", DataEventID.GameBegin.ToString());

            return str;
        }

        /// <summary>
        /// Empty body, so nothing is released and data stays as it was.
        /// </summary>
        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 发送完所有牌
    /// </summary>
    public class Send_All_Card_Event : IDestroy, IEvent
    {
        /// <summary>
        /// Holds the SendAllStruct payload; this class differs from Send_Card_Finish_Event only in
        /// payload type and in reporting DataEventID.SendAllCard.
        /// </summary>
        public SendAllStruct data;

        public Send_All_Card_Event(SendAllStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// Returns SendAllCard, so ToSring below yields "EventType:SendAllCard".
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.SendAllCard; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.SendAllCard.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 发牌完成
    /// </summary>
    public class Send_Card_Finish_Event : IDestroy, IEvent
    {
        /// <summary>
        /// SendCardFinishStruct payload, a separate type from SendAllStruct, so handlers can tell
        /// the two dealing messages apart by type as well as by ID.
        /// </summary>
        public SendCardFinishStruct data;

        public Send_Card_Finish_Event(SendCardFinishStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// SendCardFinish is the only ID this class reports, fixed regardless of the payload's
        /// contents.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.SendCardFinish; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.SendCardFinish.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 抢地主玩家消息
    /// </summary>
    public class RobNTStruct_Event : IDestroy, IEvent
    {
        /// <summary>
        /// First of three classes wrapping RobNTStruct; this one reports RobNt, while the result
        /// and finish classes below report RobNtResult and RobNtFinish.
        /// </summary>
        public RobNTStruct data;

        public RobNTStruct_Event(RobNTStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// RobNt marks the plain stage; the payload's contents do not affect which ID is returned.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.RobNt; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.RobNt.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 抢地主玩家消息返回
    /// </summary>
    public class RobNTStructResult_Event : IDestroy, IEvent
    {
        /// <summary>
        /// Same payload type as RobNTStruct_Event, so a handler must rely on EventType or the class
        /// to know this is the result stage.
        /// </summary>
        public RobNTStruct data;

        public RobNTStructResult_Event(RobNTStruct _data)
        {
            data = _data;
        }

        public virtual Enum EventType { get { return DataEventID.RobNtResult; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.RobNtResult.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 抢地主玩家完成消息返回
    /// </summary>
    public class RobNTStructFinish_Event : IDestroy, IEvent
    {
        public RobNTStruct data;

        public RobNTStructFinish_Event(RobNTStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// RobNtFinish closes the RobNTStruct trio; its string reads "EventType:RobNtFinish".
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.RobNtFinish; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.RobNtFinish.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 底牌事件
    /// </summary>
    public class BackCardExStruct_Event : IDestroy, IEvent
    {
        /// <summary>
        /// BackCardExStruct payload, reported under DataEventID.BackCard.
        /// </summary>
        public BackCardExStruct data;

        public BackCardExStruct_Event(BackCardExStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// Fixed at BackCard for every instance.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.BackCard; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.BackCard.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 加倍玩家消息
    /// </summary>
    public class AddDoubleStruct_Event : IDestroy, IEvent
    {
        /// <summary>
        /// AddDoubleStruct is shared by this class and the Result and Finish classes that follow,
        /// mirroring the RobNTStruct trio.
        /// </summary>
        public AddDoubleStruct data;

        public AddDoubleStruct_Event(AddDoubleStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// AddDouble here, with AddDoubleResult and AddDoubleFinish in the next two classes.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.AddDouble; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.AddDouble.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 加倍玩家消息返回
    /// </summary>
    public class AddDoubleStructResult_Event : IDestroy, IEvent
    {
        public AddDoubleStruct data;

        public AddDoubleStructResult_Event(AddDoubleStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// Only this member separates the class from AddDoubleStruct_Event and
        /// AddDoubleStructFinish_Event, which hold the same payload type.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.AddDoubleResult; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.AddDoubleResult.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 加倍玩家完成消息返回
    /// </summary>
    public class AddDoubleStructFinish_Event : IDestroy, IEvent
    {
        public AddDoubleStruct data;

        public AddDoubleStructFinish_Event(AddDoubleStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// AddDoubleFinish ends the trio sharing AddDoubleStruct.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.AddDoubleFinish; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.AddDoubleFinish.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 明牌玩家消息
    /// </summary>
    public class ShowCardStruct_Event : IDestroy, IEvent
    {
        /// <summary>
        /// ShowCardStruct likewise appears in three classes: this one, the Result class and the
        /// Finish class.
        /// </summary>
        public ShowCardStruct data;

        public ShowCardStruct_Event(ShowCardStruct _data)
        {
            data = _data;
        }

        public virtual Enum EventType { get { return DataEventID.ShowCard; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.ShowCard.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 明牌玩家消息返回
    /// </summary>
    public class ShowCardStructResult_Event : IDestroy, IEvent
    {
        public ShowCardStruct data;

        public ShowCardStructResult_Event(ShowCardStruct _data)
        {
            // Constructor mirrors the other two ShowCardStruct classes; only EventType differs.
            data = _data;
        }

        /// <summary>
        /// ShowCardResult separates this class from the other two holding ShowCardStruct.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.ShowCardResult; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.ShowCardResult.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 明牌玩家完成消息返回
    /// </summary>
    public class ShowCardStructFinish_Event : IDestroy, IEvent
    {
        public ShowCardStruct data;

        public ShowCardStructFinish_Event(ShowCardStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// ShowCardFinish gives the string "EventType:ShowCardFinish".
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.ShowCardFinish; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.ShowCardFinish.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 开始游戏玩家消息
    /// </summary>
    public class BeginPlayStruct_Event : IDestroy, IEvent
    {
        /// <summary>
        /// BeginPlayStruct payload under DataEventID.BeginPlay.
        /// </summary>
        public BeginPlayStruct data;

        public BeginPlayStruct_Event(BeginPlayStruct _data)
        {
            data = _data;
        }

        public virtual Enum EventType { get { return DataEventID.BeginPlay; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.BeginPlay.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 出牌消息
    /// </summary>
    public class OutCardMsg_Event : IDestroy, IEvent
    {
        /// <summary>
        /// OutCardMsg is shared with OutCardMsgResult_Event; the two differ only in EventType,
        /// OutCard versus OutCardResult.
        /// </summary>
        public OutCardMsg data;

        public OutCardMsg_Event(OutCardMsg _data)
        {
            data = _data;
        }

        public virtual Enum EventType { get { return DataEventID.OutCard; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.OutCard.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 出牌消息返回
    /// </summary>
    public class OutCardMsgResult_Event : IDestroy, IEvent
    {
        public OutCardMsg data;

        public OutCardMsgResult_Event(OutCardMsg _data)
        {
            data = _data;
        }

        /// <summary>
        /// OutCardResult is the sole difference from OutCardMsg_Event, which reports OutCard for
        /// the same payload type.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.OutCardResult; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.OutCardResult.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 超级用户事件
    /// </summary>
    public class SuperUserMsg_Event : IDestroy, IEvent
    {
        /// <summary>
        /// SuperUserMsg payload reported as DataEventID.SuperUser.
        /// </summary>
        public SuperUserMsg data;

        public SuperUserMsg_Event(SuperUserMsg _data)
        {
            data = _data;
        }

        public virtual Enum EventType { get { return DataEventID.SuperUser; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.SuperUser.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 完成了一轮的事件
    /// </summary>
    public class OneTurnOver_Event : IDestroy, IEvent
    {
        /// <summary>
        /// No payload: the event carries only its type, so handlers receive nothing beyond the
        /// OneTurn ID.
        /// </summary>
        public OneTurnOver_Event()
        {
        }

        /// <summary>
        /// With no data field, this ID is all the event conveys.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.OneTurn; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.OneTurn.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 一轮结束之后的事件
    /// </summary>
    public class NewTurnStruct_Event : IDestroy, IEvent
    {
        /// <summary>
        /// Unlike OneTurnOver_Event, this one carries a NewTurnStruct payload.
        /// </summary>
        public NewTurnStruct data;

        public NewTurnStruct_Event(NewTurnStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// NewTurn, distinct from the OneTurn ID of the payload-free class above.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.NewTurn; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.NewTurn.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 奖分事件
    /// </summary>
    public class AwardPointStruct_Event : IDestroy, IEvent
    {
        /// <summary>
        /// AwardPointStruct payload, reported as DataEventID.AwardPoint.
        /// </summary>
        public AwardPointStruct data;

        public AwardPointStruct_Event(AwardPointStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// AwardPoint is fixed for every instance.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.AwardPoint; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.AwardPoint.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 游戏结束事件
    /// </summary>
    public class GAME_CONTINUE_END_Event : IDestroy, IEvent
    {
        /// <summary>
        /// GameEndStruct is shared by three end events; the IDs GameContinueEnd, GameNoContinueEnd
        /// and GameNoCallScoreEnd tell them apart.
        /// </summary>
        public GameEndStruct data;

        public GAME_CONTINUE_END_Event(GameEndStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// GameContinueEnd, the first of the three IDs tied to GameEndStruct.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.GameContinueEnd; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameContinueEnd.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 游戏结束事件
    /// </summary>
    public class GAME_N0_CONTINUE_END_Event : IDestroy, IEvent
    {
        /// <summary>
        /// Same payload as GAME_CONTINUE_END_Event; only the ID GameNoContinueEnd differs.
        /// </summary>
        public GameEndStruct data;

        public GAME_N0_CONTINUE_END_Event(GameEndStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// GameNoContinueEnd; compare GameContinueEnd one class above for the same payload.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.GameNoContinueEnd; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameNoContinueEnd.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 无人叫分游戏结束事件
    /// </summary>
    public class GAME_NO_CALL_SCORE_END_Event : IDestroy, IEvent
    {
        /// <summary>
        /// Third GameEndStruct event, distinguished from the other two only by GameNoCallScoreEnd.
        /// </summary>
        public GameEndStruct data;

        public GAME_NO_CALL_SCORE_END_Event(GameEndStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// GameNoCallScoreEnd; the string reads "EventType:GameNoCallScoreEnd".
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.GameNoCallScoreEnd; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameNoCallScoreEnd.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 游戏断线事件
    /// </summary>
    public class GameCutStruct_Event : IDestroy, IEvent
    {
        /// <summary>
        /// GameCutStruct is shared with GameSafeCutStruct_Event and Game_AHEAD_CutStruct_Event,
        /// reported as GameCut, GameSafeCut and GameAheadCut respectively.
        /// </summary>
        public GameCutStruct data;

        public GameCutStruct_Event(GameCutStruct _data)
        {
            data = _data;
        }

        /// <summary>
        /// GameCut, the plain ID of the three tied to GameCutStruct.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.GameCut; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameCut.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 游戏安全断线事件
    /// </summary>
    public class GameSafeCutStruct_Event : IDestroy, IEvent
    {
        /// <summary>
        /// Same GameCutStruct payload as GameCutStruct_Event, reported as GameSafeCut instead.
        /// </summary>
        public GameCutStruct data;

        public GameSafeCutStruct_Event(GameCutStruct _data)
        {
            data = _data;
        }

        public virtual Enum EventType { get { return DataEventID.GameSafeCut; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameSafeCut.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 游戏提前断线事件
    /// </summary>
    public class Game_AHEAD_CutStruct_Event : IDestroy, IEvent
    {
        /// <summary>
        /// Third GameCutStruct holder; its ID is GameAheadCut.
        /// </summary>
        public GameCutStruct data;

        public Game_AHEAD_CutStruct_Event(GameCutStruct _data)
        {
            data = _data;
        }

        public virtual Enum EventType { get { return DataEventID.GameAheadCut; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameAheadCut.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 计算面板事件
    /// </summary>
    public class CalculateBoard_Event : IDestroy, IEvent
    {
        /// <summary>
        /// Untyped list: elements are System.Object, so a handler must cast each one to whatever
        /// type the sender put in. The list reference itself is stored, not a copy, so later
        /// changes to that list by the sender show through here.
        /// </summary>
        public List<System.Object> data;

        /// <summary>
        /// Accepts null or an empty list without complaint; nothing here checks the argument.
        /// </summary>
        public CalculateBoard_Event(List<System.Object> _data)
        {
            data = _data;
        }

        /// <summary>
        /// CalculateBoard regardless of what the list holds.
        /// </summary>
        public virtual Enum EventType { get { return DataEventID.CalculateBoard; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.CalculateBoard.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 托管
    /// </summary>
    public class AutoStruct_Event : IDestroy, IEvent
    {
        /// <summary>
        /// AutoStruct payload; the ID it reports is SetAuto, not a name matching the class.
        /// </summary>
        public AutoStruct data;

        public AutoStruct_Event(AutoStruct _data)
        {
            data = _data;
        }

        public virtual Enum EventType { get { return DataEventID.SetAuto; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.SetAuto.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 游戏状态事件
    /// </summary>
    public class GameStation_2_Event : IDestroy, IEvent
    {
        /// <summary>
        /// GameStation_2 through GameStation_5 each get their own class, mapped to GameStateTwo
        /// through GameStateFive in order.
        /// </summary>
        public GameStation_2 data;

        public GameStation_2_Event(GameStation_2 _data)
        {
            data = _data;
        }

        public virtual Enum EventType { get { return DataEventID.GameStateTwo; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameStateTwo.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 游戏状态事件
    /// </summary>
    public class GameStation_3_Event : IDestroy, IEvent
    {
        /// <summary>
        /// Reports GameStateThree; the payload type GameStation_3 is distinct from the other
        /// station types.
        /// </summary>
        public GameStation_3 data;

        public GameStation_3_Event(GameStation_3 _data)
        {
            data = _data;
        }

        public virtual Enum EventType { get { return DataEventID.GameStateThree; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameStateThree.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 游戏状态事件
    /// </summary>
    public class GameStation_4_Event : IDestroy, IEvent
    {
        /// <summary>
        /// GameStation_4 payload, reported as GameStateFour.
        /// </summary>
        public GameStation_4 data;

        public GameStation_4_Event(GameStation_4 _data)
        {
            data = _data;
        }

        public virtual Enum EventType { get { return DataEventID.GameStateFour; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameStateFour.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 游戏状态事件
    /// </summary>
    public class GameStation_5_Event : IDestroy, IEvent
    {
        /// <summary>
        /// Last station class: GameStation_5 under GameStateFive.
        /// </summary>
        public GameStation_5 data;

        public GameStation_5_Event(GameStation_5 _data)
        {
            data = _data;
        }

        public virtual Enum EventType { get { return DataEventID.GameStateFive; } }

        public virtual string ToSring()
        {
            string str = string.Format("EventType:{0}", DataEventID.GameStateFive.ToString());

            return str;
        }

        public void DestroySelf()
        {
        }
    }

    /// <summary>
    /// 剩余局数事件
    /// </summary>
    public class RemainGameCountEvent : IDestroy, IEvent
    {
        /// <summary>
        /// Not set by the constructor: it stays 0 until the creator assigns it after construction.
        /// </summary>
        public int RemainCount;

        /// <summary>
        /// Parameterless, unlike most classes here; RemainCount must be assigned separately.
        /// </summary>
        public RemainGameCountEvent()
        {
        }

        /// <summary>
        /// Not virtual, unlike the other classes, so a subclass cannot override this type.
        /// </summary>
        public Enum EventType { get { return DataEventID.GameRemainCount; } }

        public void DestroySelf()
        {
        }

        /// <summary>
        /// Also not virtual, and it prints RemainCount as well as the type.
        /// </summary>
        public string ToSring()
        {
            // Example: RemainCount 3 gives "EventType:GameRemainCount,RemainCount:3"; the enum is
            // passed directly and formatted by its member name.
            string str = string.Format("EventType:{0},RemainCount:{1}", DataEventID.GameRemainCount, RemainCount);

            return str;
        }
    }
}
