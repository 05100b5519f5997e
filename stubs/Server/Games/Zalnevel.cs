// The stand-in room server's part for Zalnevel (轮盘, a 38-pocket wheel): game info and station, and a
// round on a timer (free, bet, spin, result) with the client's own Zalnevel messages. Bets, cancels,
// confirms and the super user's next number come from the players' requests; the number is a seeded
// random draw. Straight-up bets pay 35 to 1, dozens and columns 2 to 1, the even-money bets 1 to 1;
// on 0 and 00 every outside bet loses.
using System;
using System.Collections.Generic;
using System.Linq;
using Tools;
using Zalnevel;

namespace Server
{
    /// <summary>
    /// Runs each desk's roulette round as a chain of timed phases (free, bet, spin, show result),
    /// kept in a per-desk Table made on first use. Station starts the chain once, and StartBet
    /// stops it when no one is at the desk. Phase sets the state, the deadline and a timer whose
    /// callback runs only if no later phase has begun, so a Confirm that starts the spin early
    /// voids the pending bet timer. During the bet phase, a bet must fit the seat's money less its
    /// stakes and the area and round limits, and a negative amount takes back part of a stake.
    /// Award pays each winning area its odds plus the stake, keeps at most HistoryCount results,
    /// gives EndGame each seated user's net, then clears the bets. The number comes from the seeded
    /// Random unless a super user has set the next one.
    /// </summary>
    public class ZalnevelGame : IRoomGame, IRoomOpenDesk
    {
        /// <summary>The room's NameID, which is also the name of the game's scene.</summary>
        public const uint NameID = (uint)ClientPlat.GameList.轮盘;
        public const byte NoPrize = 255;
        public byte FreeTime = 3, BetTime = 10, SendTime = 10, ShowResultTime = 3, PayTime = 4;
        /// <summary>Real seconds per second of the round (tests run it faster).</summary>
        public float TimeScale = 1f;
        public long[] Chips = { 10, 50, 100, 500, 1000 };
        /// <summary>A seat's limit on one area and on the whole round.</summary>
        public long AreaLimit = 5000, SumLimit = 20000;
        /// <summary>User ids the server treats as super users.</summary>
        public readonly HashSet<int> SuperUsers = new HashSet<int> { HallServer.SuperUserID };
        readonly Random random;
        readonly Dictionary<int, Table> tables = new Dictionary<int, Table>();

        class Table
        {
            public byte State = (byte)SeverGameState.GS_FREE_STATUS;
            public bool Running;
            /// <summary>Counts the phases; a timer of an earlier phase does nothing.</summary>
            public int Phase;
            public DateTime PhaseEnd;
            public byte Prize = NoPrize;
            public int NextPrize = -1;
            public readonly long[,] Bets = new long[GameConst.PlayerCount, GameConst.AreaCount];
            public readonly long[] Wins = new long[GameConst.PlayerCount];
            public readonly HashSet<int> Ready = new HashSet<int>();
            public readonly List<byte> History = new List<byte>();
        }

        public ZalnevelGame(int seed = 1)
        {
            random = new Random(seed);
        }

        Table Get(RoomServer.Desk desk)
        {
            Table t;
            if (!tables.TryGetValue(desk.Index, out t)) tables[desk.Index] = t = new Table();
            return t;
        }

        #region rules
        /// <summary>The areas a number wins: itself, and for 1..36 its colour, parity, half, dozen and column.</summary>
        public static List<CellType> HitAreas(CellType number)
        {
            List<CellType> hit = new List<CellType> { number };
            int n = (int)number;
            if (n < 1 || n > 36) return hit;
            hit.Add(ZalnevelUtils.GetCellColor(number) == CellColor.Red ? CellType.RED : CellType.BLACK);
            hit.Add(n % 2 == 1 ? CellType.ODD : CellType.EVEN);
            hit.Add(n <= 18 ? CellType.FROM_1_TO_18 : CellType.FROM_19_TO_36);
            hit.Add(CellType.FIRST_TWELEVE + (n - 1) / 12);
            hit.Add(n % 3 == 0 ? CellType.LINE_1 : n % 3 == 2 ? CellType.LINE_2 : CellType.LINE_3);
            return hit;
        }

        /// <summary>What a winning area pays on a stake of one, the stake not counted.</summary>
        public static int Odds(CellType area)
        {
            if (area <= CellType.Number00) return 35;
            if (area >= CellType.FIRST_TWELEVE) return 2;
            return 1;
        }
        #endregion

        #region station
        public byte Station(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            if (!t.Running)
            {
                t.Running = true;
                StartFree(room, desk, t);
            }
            return t.State;
        }

        public byte[] StationData(RoomServer room, RoomServer.Desk desk, RoomServer.Session user)
        {
            Table t = Get(desk);
            GameStation_Base s = new GameStation_Base();
            s.bGameStation = t.State;
            s.byFreeTime = FreeTime;
            s.byBetTime = BetTime;
            s.bySendTime = SendTime;
            s.byPayTime = PayTime;
            s.byRemaindTime = (byte)Math.Max(0, Math.Round((t.PhaseEnd - DateTime.Now).TotalSeconds / TimeScale));
            s.byLuziList = t.History.Concat(Enumerable.Repeat(NoPrize, GameConst.HistoryCount)).Take(GameConst.HistoryCount).ToArray();
            s.m_i64PlayerGrade = (long[])t.Wins.Clone();
            s.i64AreaBetLimite = AreaLimit;
            s.i64SumAllBet = SumLimit;
            s.i64UserBetCount = new int[GameConst.PlayerCount * GameConst.AreaCount];
            s.money = new long[GameConst.PlayerCount];
            for (int seat = 0; seat < GameConst.PlayerCount; seat++)
            {
                for (int area = 0; area < GameConst.AreaCount; area++) s.i64UserBetCount[seat * GameConst.AreaCount + area] = (int)t.Bets[seat, area];
                if (seat < desk.Seats.Length && desk.Seats[seat] != null) s.money[seat] = Money(desk, t, seat);
            }
            s.byWinPrize = t.Prize;
            s.BetStyle = (long[])Chips.Clone();
            if (SuperUsers.Contains(user.UserID))
            {
                room.After(0f, () => room.SendGame(user, ProtocolID.ASS_SUPER_USER, new S_C_SuperUserMsg { bIsSuper = 1 }));
            }
            return HNNetToolKit.Instance.StructToBytes(s);
        }

        public void OnGameBegin(RoomServer room, RoomServer.Desk desk)
        {
        }
        #endregion

        #region round
        void Phase(RoomServer room, Table t, byte state, float seconds, Action next)
        {
            t.State = state;
            int phase = ++t.Phase;
            t.PhaseEnd = DateTime.Now.AddSeconds(seconds * TimeScale);
            room.After(seconds * TimeScale, () => { if (t.Phase == phase) next(); });
        }

        void StartFree(RoomServer room, RoomServer.Desk desk, Table t)
        {
            Array.Clear(t.Bets, 0, t.Bets.Length);
            Array.Clear(t.Wins, 0, t.Wins.Length);
            t.Ready.Clear();
            t.Prize = NoPrize;
            Phase(room, t, (byte)SeverGameState.GS_FREE_STATUS, FreeTime, () => StartBet(room, desk, t));
            SendDesk(room, desk, ProtocolID.ASS_GAME_FREE, new S_C_BeginFreeMsg { byGameStation = t.State, byFreeTime = FreeTime });
        }

        void StartBet(RoomServer room, RoomServer.Desk desk, Table t)
        {
            if (!desk.Users.Any())
            {
                t.Running = false;
                return;
            }
            Phase(room, t, (byte)SeverGameState.GS_BET_STATUS, BetTime, () => StartSpin(room, desk, t));
            room.BeginGame(desk);
            SendDesk(room, desk, ProtocolID.ASS_BEGIN_BET, null);
        }

        void StartSpin(RoomServer room, RoomServer.Desk desk, Table t)
        {
            t.Prize = (byte)(t.NextPrize >= 0 ? t.NextPrize : random.Next(38));
            t.NextPrize = -1;
            Phase(room, t, (byte)SeverGameState.GS_SEND_STATUS, SendTime, () => Award(room, desk, t));
            SendDesk(room, desk, ProtocolID.ASS_GAME_SEND, new S_C_BeginSpinMsg { byWinPrize = t.Prize, bySendTime = SendTime });
        }

        void Award(RoomServer room, RoomServer.Desk desk, Table t)
        {
            List<CellType> hit = HitAreas((CellType)t.Prize);
            t.History.Add(t.Prize);
            if (t.History.Count > GameConst.HistoryCount) t.History.RemoveAt(0);
            Dictionary<int, long> money = new Dictionary<int, long>();
            for (int seat = 0; seat < desk.Seats.Length && seat < GameConst.PlayerCount; seat++)
            {
                long stake = 0, win = 0;
                for (int area = 0; area < GameConst.AreaCount; area++)
                {
                    stake += t.Bets[seat, area];
                    if (hit.Contains((CellType)area)) win += t.Bets[seat, area] * (Odds((CellType)area) + 1);
                }
                // The win is what the bank pays on top of the winning stakes.
                long winningStakes = hit.Sum(a => t.Bets[seat, (int)a]);
                t.Wins[seat] = win - winningStakes;
                if (desk.Seats[seat] != null) money[desk.Seats[seat].UserID] = win - stake;
            }
            Phase(room, t, (byte)SeverGameState.GS_SHOW_RESULT_STATUS, ShowResultTime + MoveLoseChipToLoseBankState.Duration + PayTime, () => StartFree(room, desk, t));
            room.EndGame(desk, money);
            Array.Clear(t.Bets, 0, t.Bets.Length);
            S_C_BeginAward award = new S_C_BeginAward();
            award.m_i64PlayerGrade = (long[])t.Wins.Clone();
            award.money = new long[GameConst.PlayerCount];
            for (int seat = 0; seat < GameConst.PlayerCount; seat++) award.money[seat] = Money(desk, t, seat);
            award.zhongJiangArea = new byte[GameConst.AreaCount];
            foreach (CellType area in hit) award.zhongJiangArea[(int)area] = 1;
            award.byShowResultTime = ShowResultTime;
            award.byPayTime = PayTime;
            SendDesk(room, desk, ProtocolID.ASS_GAME_OPEN, award);
        }
        #endregion

        #region requests
        public void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body)
        {
            RoomServer.Desk desk = user.DeskNo < room.Desks.Length ? room.Desks[user.DeskNo] : null;
            if (desk == null || user.Seat >= GameConst.PlayerCount) return;
            Table t = Get(desk);
            switch (assID)
            {
                case ProtocolID.ASS_USER_BET: UserBet(room, desk, t, user, (C_S_UserBetMsg)HNNetToolKit.Instance.BytesToStruct(body, typeof(C_S_UserBetMsg))); break;
                case ProtocolID.ASS_USER_CONFIRM: Confirm(room, desk, t, user); break;
                case ProtocolID.ASS_SUPER_SET: SuperSet(room, t, user, (C_S_SuperSetMsg)HNNetToolKit.Instance.BytesToStruct(body, typeof(C_S_SuperSetMsg))); break;
            }
        }

        /// <summary>A bet within the seat's money and limits, or a cancel of what the seat has on the area: told to the desk.</summary>
        void UserBet(RoomServer room, RoomServer.Desk desk, Table t, RoomServer.Session user, C_S_UserBetMsg req)
        {
            if (t.State != (byte)SeverGameState.GS_BET_STATUS || req.byArea >= GameConst.AreaCount || req.i64Money == 0) return;
            int seat = user.Seat;
            long onArea = t.Bets[seat, req.byArea];
            long total = Total(t, seat);
            if (req.i64Money > 0 && (req.i64Money > Money(desk, t, seat) || onArea + req.i64Money > AreaLimit || total + req.i64Money > SumLimit)) return;
            if (req.i64Money < 0 && onArea + req.i64Money < 0) return;
            t.Bets[seat, req.byArea] += req.i64Money;
            S_C_UserBetResultMsg result = new S_C_UserBetResultMsg();
            result.byDeskStation = (byte)seat;
            result.byArea = req.byArea;
            result.i64Money = req.i64Money;
            result.i64UserTotalBet = Total(t, seat);
            result.i64UserMoney = Money(desk, t, seat);
            SendDesk(room, desk, ProtocolID.ASS_BET_RESULT, result);
        }

        /// <summary>A seat confirms its bets; when every seated player has, the betting ends now.</summary>
        void Confirm(RoomServer room, RoomServer.Desk desk, Table t, RoomServer.Session user)
        {
            if (t.State != (byte)SeverGameState.GS_BET_STATUS) return;
            t.Ready.Add(user.Seat);
            if (desk.Users.All(u => t.Ready.Contains(u.Seat))) StartSpin(room, desk, t);
        }

        void SuperSet(RoomServer room, Table t, RoomServer.Session user, C_S_SuperSetMsg req)
        {
            bool ok = SuperUsers.Contains(user.UserID) && req.byArea <= (byte)CellType.Number00;
            if (ok) t.NextPrize = req.byArea;
            room.SendGame(user, ProtocolID.ASS_SUPER_RESULT, new S_C_SuperResultMsg { bSuccess = (byte)(ok ? 1 : 0), byArea = req.byArea });
        }
        #endregion

        #region helpers
        static void SendDesk(RoomServer room, RoomServer.Desk desk, uint ass, object body)
        {
            foreach (RoomServer.Session u in desk.Users.ToArray()) room.SendGame(u, ass, body);
        }

        static long Total(Table t, int seat)
        {
            long total = 0;
            for (int area = 0; area < GameConst.AreaCount; area++) total += t.Bets[seat, area];
            return total;
        }

        /// <summary>A seat's money less what it has on the table this round.</summary>
        static long Money(RoomServer.Desk desk, Table t, int seat)
        {
            RoomServer.Session u = seat < desk.Seats.Length ? desk.Seats[seat] : null;
            return u == null ? 0 : u.User.i64Money - Total(t, seat);
        }
        #endregion
    }
}
