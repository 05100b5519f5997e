/*
 * Acts as the game's single logic object for a roulette table. Incoming station and game messages
 * are turned into table-rule fields and events on the EventCenter, and bet, confirm and control
 * requests go out as one protocol message each. The station reply fills the rules (chips, limits,
 * timings), and later game messages overwrite some of them (SpinDuration at spin start,
 * ShowResultTime and PayTime at award), so readers of these fields see the latest values. Seat
 * numbers are converted so that the local player always sits at view seat 0.
 */
using System.Collections.Generic;
using GameAdapter;
using Common;
using Tools;
using ShareData;
using EventHandleModel;

namespace Zalnevel
{
    /// <summary>
    /// 轮盘的游戏逻辑接口：解析场景信息和游戏消息，转成游戏事件；发送下注、确认和超端请求；
    /// 座位换算（自己总在视图座位0）
    /// </summary>
    public class GameLogicTable : GameLogicBase
    {
        /// <summary>
        /// Created on first access through Instance and cleared by DestroySelf, so a destroyed
        /// table never hands out the old object.
        /// </summary>
        static GameLogicTable instance = null;

        /// <summary>
        /// Private, so Instance is the only way to get an object.
        /// </summary>
        private GameLogicTable()
        {
        }

        /// <summary>
        /// Declared with new, so code reading Instance through the GameLogicBase type gets the base
        /// member, not this one.
        /// </summary>
        public new static GameLogicTable Instance
        {
            get
            {
                if (null == instance)
                {
                    instance = new GameLogicTable();
                }
                return instance;
            }
        }

        public override void DestroySelf()
        {
            base.DestroySelf();
            // Cleared after the base cleanup, so the next Instance access builds a fresh object
            // with the default Chips and timings again.
            instance = null;
        }

        #region 桌子规则（场景信息下发）
        /// <summary>
        /// 五种筹码的面值，与 ZalnevelUtils.ChipTypes 一一对应
        /// </summary>
        public long[] Chips = new long[] { 10, 50, 100, 500, 1000 };

        /// <summary>
        /// 每个区域的下注上限
        /// </summary>
        public long MaxBet;

        /// <summary>
        /// 每个区域的下注下限：最小的筹码
        /// </summary>
        public long MinBet
        {
            // Follows Chips, so after the station reply replaces Chips this is that reply's first
            // bet style.
            get { return Chips[0]; }
        }

        /// <summary>
        /// 玩家本局可以下注的总额
        /// </summary>
        public long Total_Bet_Limit;

        public long Table_Bet_Limit
        {
            get { return Total_Bet_Limit; }
        }

        public float BetTime;

        /// <summary>
        /// 转动状态的时间：路径动画加上空转
        /// </summary>
        public float SpinDuration;

        /// <summary>
        /// 显示开奖号码的时间（开奖后先显示结果，再收筹码4秒，再赔付PayTime）
        /// </summary>
        public float ShowResultTime = 5;

        public float PayTime = 5;

        /// <summary>
        /// 座位前筹码托盘里最多的筹码数
        /// </summary>
        public int MaxChipNumInTray = 20;

        /// <summary>
        /// 自己是旁观者
        /// </summary>
        public bool Spectate
        {
            get { return myInfo.UserState == UserState.USER_WATCH_GAME; }
        }
        #endregion

        #region 座位
        /// <summary>
        /// 逻辑座位转视图座位：自己在视图座位0
        /// </summary>
        public int LogicToViewSeatNo(int LogicSeat)
        {
            // The second modulo keeps the result non-negative, because C# % keeps the dividend's
            // sign. With 4 seats and myself at logic seat 3, seat 1 gives (1 - 3) % 4 = -2, then
            // (-2 + 4) % 4 = 2.
            return ((LogicSeat - myInfo.LogicSeat) % GameConst.PlayerCount + GameConst.PlayerCount) % GameConst.PlayerCount;
        }

        public int ViewToLogicSeatNo(int ViewSeat)
        {
            // This is the inverse of LogicToViewSeatNo for view seats from 0 up to PlayerCount -
            // 1. With 4 seats and myself at logic seat 3, view seat 2 gives (2 + 3) % 4 = 1.
            return (ViewSeat + myInfo.LogicSeat) % GameConst.PlayerCount;
        }

        public int GetUserID(int LogicSeat)
        {
            IUserInfo user = GetUserByDeskStation(LogicSeat);
            // Returns 0 when no user sits at the seat.
            return user != null ? user.UserID : 0;
        }

        public string GetNickNamebyLogicSeat(int LogicSeat)
        {
            IUserInfo user = GetUserByDeskStation(LogicSeat);
            // Returns an empty string when no user sits at the seat.
            return user != null ? user.NickName : string.Empty;
        }
        #endregion

        #region 发送
        /// <summary>
        /// 下注或撤销（金额为负），每笔一个消息
        /// </summary>
        public void RequestCreatBet(params BetInfo[] _Bets)
        {
            // Sends one message per entry, so an empty call sends nothing.
            for (int i = 0; i < _Bets.Length; i++)
            {
                C_S_UserBetMsg msg = new C_S_UserBetMsg();
                // The cell is narrowed to a byte for the wire format.
                msg.byArea = (byte)_Bets[i].Cell;
                msg.i64Money = _Bets[i].Amount;
                SendData(ProtocolID.ASS_USER_BET, msg);
            }
        }

        /// <summary>
        /// 确认本局下注：每个区域的合计
        /// </summary>
        public void RequestConfirmBet(List<PlayerBetInfo> _Bets)
        {
            C_S_ConfirmBetMsg msg = new C_S_ConfirmBetMsg();
            // Every area starts at 0, and bets on the same cell add up. An empty list sends all
            // zeros. A cell index at or above AreaCount throws before anything is sent.
            msg.i64AreaBet = new long[GameConst.AreaCount];
            foreach (PlayerBetInfo bet in _Bets)
            {
                msg.i64AreaBet[(int)bet.Cell] += bet.Amount;
            }
            SendData(ProtocolID.ASS_USER_CONFIRM, msg);
        }

        public void RequestSuperControl(CellType _Cell)
        {
            C_S_SuperSetMsg msg = new C_S_SuperSetMsg();
            msg.byArea = (byte)_Cell;
            SendData(ProtocolID.ASS_SUPER_SET, msg);
        }
        #endregion

        #region 接收
        protected override void dealGameStationResp(byte[] data)
        {
            base.dealGameStationResp(data);
            // The base class handles the bytes first; the same bytes are then read again as
            // GameStation_Base.
            GameStation_Base station = (GameStation_Base)HNNetToolKit.Instance.BytesToStruct(data, typeof(GameStation_Base));
            // Replaces the whole chip array, which also changes MinBet.
            Chips = station.BetStyle;
            MaxBet = station.i64AreaBetLimite;
            Total_Bet_Limit = station.i64SumAllBet;
            BetTime = station.byBetTime;
            SpinDuration = station.bySendTime;
            PayTime = station.byPayTime;

            InitGameEvent evt = new InitGameEvent();
            evt.GameState = (SeverGameState)station.bGameStation;
            evt.byRemaindTime = station.byRemaindTime;
            evt.byPayTime = station.byPayTime;
            evt.History = station.byLuziList;
            evt.Money = station.money;
            evt.PlayerWinCount = station.m_i64PlayerGrade;
            evt.byWinPrize = station.byWinPrize;
            // The station sends a flat array with one row per seat. Seat i and area j sit at index
            // i * AreaCount + j, so seat 2, area 3 reads index 2 * AreaCount + 3.
            evt.UserBetCount = new long[GameConst.PlayerCount, GameConst.AreaCount];
            for (int i = 0; i < GameConst.PlayerCount; i++)
            {
                for (int j = 0; j < GameConst.AreaCount; j++)
                {
                    evt.UserBetCount[i, j] = station.i64UserBetCount[i * GameConst.AreaCount + j];
                    // TotalBet adds only the local player's row.
                    if (i == myInfo.LogicSeat)
                    {
                        evt.TotalBet += evt.UserBetCount[i, j];
                    }
                }
            }
            // Raised after the rule fields are set, so handlers read the new limits and times.
            HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
        }

        protected override void dealGameMessage(IProtocol package)
        {
            base.dealGameMessage(package);
            byte[] data = package.GetData();
            // After the base handling, any AssID not listed here raises no event.
            switch (((INetHead)package).AssID)
            {
                case ProtocolID.ASS_GAME_FREE:
                    {
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(new RouletteEvent(GameEventID.BeginFree));
                        break;
                    }
                case ProtocolID.ASS_BEGIN_BET:
                    {
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(new RouletteEvent(GameEventID.BeginBet));
                        break;
                    }
                case ProtocolID.ASS_BET_RESULT:
                    {
                        S_C_UserBetResultMsg msg = (S_C_UserBetResultMsg)HNNetToolKit.Instance.BytesToStruct(data, typeof(S_C_UserBetResultMsg));
                        PlayerBetEvent evt = new PlayerBetEvent();
                        // The desk station is passed on as a logic seat; converting it to a view
                        // seat is left to the handlers.
                        evt.BetInfo = new PlayerBetInfo(msg.byDeskStation, msg.i64Money, (CellType)msg.byArea);
                        evt.TotalBet = msg.i64UserTotalBet;
                        evt.Money = msg.i64UserMoney;
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
                        break;
                    }
                case ProtocolID.ASS_GAME_SEND:
                    {
                        S_C_BeginSpinMsg msg = (S_C_BeginSpinMsg)HNNetToolKit.Instance.BytesToStruct(data, typeof(S_C_BeginSpinMsg));
                        // Set before the event is raised, so handlers see this round's spin time.
                        SpinDuration = msg.bySendTime;
                        BeginSpinEvent evt = new BeginSpinEvent();
                        evt.Result = (CellType)msg.byWinPrize;
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
                        break;
                    }
                case ProtocolID.ASS_GAME_OPEN:
                    {
                        S_C_BeginAward msg = (S_C_BeginAward)HNNetToolKit.Instance.BytesToStruct(data, typeof(S_C_BeginAward));
                        // Both times are stored before the event, so handlers use this round's
                        // values.
                        ShowResultTime = msg.byShowResultTime;
                        PayTime = msg.byPayTime;
                        BeginRewardEvent evt = new BeginRewardEvent();
                        evt.PlayerWinCount = msg.m_i64PlayerGrade;
                        evt.PlayerMoney = msg.money;
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
                        break;
                    }
                case ProtocolID.ASS_SUPER_USER:
                    {
                        S_C_SuperUserMsg msg = (S_C_SuperUserMsg)HNNetToolKit.Instance.BytesToStruct(data, typeof(S_C_SuperUserMsg));
                        SuperUserEvent evt = new SuperUserEvent();
                        // Only the value 1 counts as super; any other value, including other
                        // non-zero values, reads as false.
                        evt.IsSuper = msg.bIsSuper == 1;
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
                        break;
                    }
                case ProtocolID.ASS_SUPER_RESULT:
                    {
                        S_C_SuperResultMsg msg = (S_C_SuperResultMsg)HNNetToolKit.Instance.BytesToStruct(data, typeof(S_C_SuperResultMsg));
                        SuperControlResultEvent evt = new SuperControlResultEvent();
                        evt.Success = msg.bSuccess == 1;
                        evt.Cell = (CellType)msg.byArea;
                        HNBehaviourSingleton<EventCenter>.Instance.TriggerEvent(evt);
                        break;
                    }
            }
        }
        #endregion
    }
}
