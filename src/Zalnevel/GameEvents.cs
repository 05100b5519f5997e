/*
 * Defines the event objects passed through EventCenter. RouletteEvent carries only an id, exposed
 * as EventType. Each subclass fixes its id in its constructor and adds the server data for that
 * message: scene state on joining, a seat's bet, the spin result, the payout per seat, and
 * super-user replies.
 */
using System;
using EventHandleModel;

namespace Zalnevel
{
    /// <summary>
    /// 游戏事件基类：没有数据的事件（开始空闲、开始下注）直接用它
    /// </summary>
    public class RouletteEvent : IEvent
    {
        private GameEventID m_EventID;

        public RouletteEvent(GameEventID id)
        {
            m_EventID = id;
        }

        /// <summary>
        /// The id is returned as System.Enum, so listeners compare it against GameEventID values.
        /// </summary>
        public Enum EventType { get { return m_EventID; } }

        public string ToSring() { return string.Format("EventType:{0}", m_EventID); }

        public void DestroySelf() { }
    }

    /// <summary>
    /// 游戏场景信息（进桌时的状态），按逻辑座位排列
    /// </summary>
    public class InitGameEvent : RouletteEvent
    {
        public SeverGameState GameState;
        public byte byRemaindTime;
        public byte byPayTime;
        /// <summary>最近10局的开奖号码，255为空</summary>
        public byte[] History;
        public long[] Money;
        public long[] PlayerWinCount;
        /// <summary>本局开奖号码，50以上表示还没有</summary>
        public byte byWinPrize;
        /// <summary>自己本局的总下注</summary>
        public long TotalBet;
        /// <summary>[逻辑座位, 区域] 的下注</summary>
        public long[,] UserBetCount;

        public InitGameEvent() : base(GameEventID.InitGame) { }
    }

    /// <summary>
    /// 某个座位下注或撤销
    /// </summary>
    public class PlayerBetEvent : RouletteEvent
    {
        public PlayerBetInfo BetInfo;
        public long TotalBet;
        public long Money;

        public PlayerBetEvent() : base(GameEventID.PlayerBetEvent) { }
    }

    /// <summary>
    /// 开始转动，带开奖号码
    /// </summary>
    public class BeginSpinEvent : RouletteEvent
    {
        public CellType Result;

        public BeginSpinEvent() : base(GameEventID.BeginSpinEvent) { }
    }

    /// <summary>
    /// 开奖结算：每个逻辑座位的赢数和结算后的金币
    /// </summary>
    public class BeginRewardEvent : RouletteEvent
    {
        public long[] PlayerWinCount;
        public long[] PlayerMoney;

        public BeginRewardEvent() : base(GameEventID.BeginReward) { }
    }

    /// <summary>
    /// GUIControlBar copies IsSuper onto the current player, and that flag decides whether the
    /// Super button is shown.
    /// </summary>
    public class SuperUserEvent : RouletteEvent
    {
        public bool IsSuper;

        public SuperUserEvent() : base(GameEventID.SuperUser) { }
    }

    /// <summary>
    /// Success chooses which tip GUIControlBar shows; Cell is read only when Success is true.
    /// </summary>
    public class SuperControlResultEvent : RouletteEvent
    {
        public bool Success;
        public CellType Cell;

        public SuperControlResultEvent() : base(GameEventID.SuperControlResult) { }
    }
}
