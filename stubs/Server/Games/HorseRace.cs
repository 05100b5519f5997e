// The stand-in room server's part for HorseRace (赛马): game info and station, and a round on a timer
// (free, bet, prepare end and race, award, show result) with the client's own HorseRace messages. Bets,
// repeated and cleared bets and the banker list come from the players' requests; the winning pair of
// horses is a seeded random draw.
using System;
using System.Collections.Generic;
using System.Linq;
using HorseRace;
using Tools;

namespace Server
{
    public class HorseRaceGame : IRoomGame
    {
        /// <summary>The room's NameID, which is also the name of the game's scene.</summary>
        public const uint NameID = (uint)ClientPlat.GameList.赛马;
        public const int Areas = 15;
        public byte FreeTime = 5, BetTime = 15, SendTime = 25;
        /// <summary>Real seconds per second of the round (tests run it faster).</summary>
        public float TimeScale = 1f;
        /// <summary>Payout per area (the pairs 1-2, 1-3 ... 5-6), stake included.</summary>
        public readonly int[] Peilv = { 5, 6, 8, 10, 12, 6, 8, 10, 12, 8, 10, 12, 10, 12, 15 };
        public long AreaLimit = 1000000;
        public int ApplyNtLimit = 1000;
        /// <summary>User ids the server treats as super users.</summary>
        public readonly HashSet<int> SuperUsers = new HashSet<int> { HallServer.SuperUserID };
        readonly Random random;
        readonly Dictionary<int, Table> tables = new Dictionary<int, Table>();

        class Table
        {
            public byte State = (byte)GameState.GS_FREE_STATUS;
            public bool Running;
            public DateTime PhaseEnd;
            public int Nt = 255;
            public int NtCount;
            public readonly List<int> WaitList = new List<int>();
            public readonly Dictionary<int, long[]> Bets = new Dictionary<int, long[]>();
            public readonly Dictionary<int, long[]> LastBets = new Dictionary<int, long[]>();
            public readonly byte[] Luzi = new byte[10];
            public readonly int[] ResultCount = new int[10];
        }

        public HorseRaceGame(int seed = 1)
        {
            random = new Random(seed);
        }

        Table Get(RoomServer.Desk desk)
        {
            Table t;
            if (!tables.TryGetValue(desk.Index, out t)) tables[desk.Index] = t = new Table();
            return t;
        }

        /// <summary>The area of a pair of horses (1..6): 1-2 is 0, 1-3 is 1 ... 5-6 is 14.</summary>
        public static int Area(int first, int second)
        {
            int a = Math.Min(first, second), b = Math.Max(first, second), area = 0;
            for (int i = 1; i < a; i++) area += 6 - i;
            return area + b - a - 1;
        }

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
            s.byRemaindTime = (byte)Math.Max(0, Math.Round((t.PhaseEnd - DateTime.Now).TotalSeconds / TimeScale));
            s.byNtStation = (byte)t.Nt;
            s.byMaxNtPeople = GameConst.PlayerCount;
            s.byLuziList = (byte[])t.Luzi.Clone();
            s.ResultCount = (int[])t.ResultCount.Clone();
            s.Peilv = (int[])Peilv.Clone();
            s.byWaitNtList = WaitList(t);
            s.iNtPlayCount = t.NtCount;
            s.iApplyNtLimite = ApplyNtLimit;
            s.i64NtGrade = NtMoney(desk, t);
            s.i64PlayerGrade = user.User.i64Money - Bets(t, user.Seat).Sum();
            s.i64AreaBetLimite = AreaLimit;
            // After the station: the bets of a round under way, and the super user flag.
            room.After(0f, () =>
            {
                if (t.State != (byte)GameState.GS_FREE_STATUS) room.SendGame(user, GameMessageID.ASS_UPDATE_HISTORY, History(t, user.Seat));
                if (SuperUsers.Contains(user.UserID)) room.SendGame(user, GameMessageID.ASS_SUPER_USER, new S_C_SuperUserState { bEnable = 1 });
            });
            return HNNetToolKit.Instance.StructToBytes(s);
        }

        public void OnGameBegin(RoomServer room, RoomServer.Desk desk)
        {
        }

        #region round
        void Phase(RoomServer room, Table t, byte seconds, Action next)
        {
            t.PhaseEnd = DateTime.Now.AddSeconds(seconds * TimeScale);
            room.After(seconds * TimeScale, next);
        }

        void StartFree(RoomServer room, RoomServer.Desk desk, Table t)
        {
            t.State = (byte)GameState.GS_FREE_STATUS;
            if (t.Nt == 255 && t.WaitList.Count > 0)
            {
                t.Nt = t.WaitList[0];
                t.WaitList.RemoveAt(0);
                t.NtCount = 0;
            }
            S_C_BeginFreeMsg free = new S_C_BeginFreeMsg();
            free.bFlag = 1;
            free.byGameStation = t.State;
            free.byFreeTime = FreeTime;
            free.byNtStation = (byte)t.Nt;
            free.byPlayStation = (byte)t.Nt;
            free.byNtcount = (byte)t.NtCount;
            free.byWaitNtList = WaitList(t);
            free.i64NtScore = NtMoney(desk, t);
            SendDesk(room, desk, GameMessageID.ASS_BEGINFREE, free);
            if (t.Nt == 255) SendDesk(room, desk, GameMessageID.ASS_WAITE_NT, new S_C_WaiteNtMsg { byGameStation = t.State });
            Phase(room, t, FreeTime, () => StartBet(room, desk, t));
        }

        void StartBet(RoomServer room, RoomServer.Desk desk, Table t)
        {
            if (!desk.Users.Any())
            {
                t.Running = false;
                return;
            }
            t.State = (byte)GameState.GS_BET_STATUS;
            t.Bets.Clear();
            if (t.Nt != 255) t.NtCount++;
            room.BeginGame(desk);
            S_C_BeginBetMsg bet = new S_C_BeginBetMsg();
            bet.byNtStation = (byte)t.Nt;
            bet.byNtCount = (byte)t.NtCount;
            bet.byGameStation = t.State;
            bet.byNtWaitList = WaitList(t);
            bet.byCardStyle = new byte[32];
            bet.i64NtScore = NtMoney(desk, t);
            SendDesk(room, desk, GameMessageID.ASS_BEGINBET, bet);
            Phase(room, t, BetTime, () => StartSend(room, desk, t));
        }

        void StartSend(RoomServer room, RoomServer.Desk desk, Table t)
        {
            SendDesk(room, desk, ProtocolID.ASS_PREPARE_END, new S_C_GamePrepareStageQuit { byGameStation = t.State });
            t.State = (byte)GameState.GS_SEND_STATUS;
            // The draw: the first two horses, then the other ranks; the speed follows the rank.
            int[] order = Enumerable.Range(1, 6).OrderBy(h => random.Next()).ToArray();
            S_C_BeginSendCardMsg send = new S_C_BeginSendCardMsg();
            send.byGameStation = t.State;
            send.byWinPrize = (byte)(order[0] | order[1] << 4);
            send.speeds = new int[6];
            send.ranks = new int[6];
            for (int rank = 1; rank <= 6; rank++)
            {
                send.ranks[order[rank - 1] - 1] = rank;
                send.speeds[order[rank - 1] - 1] = 100 - rank * 8 + random.Next(4);
            }
            SendDesk(room, desk, GameMessageID.ASS_BEGINSEND, send);
            Phase(room, t, SendTime, () => StartFree(room, desk, t));
            room.After((SendTime - 4) * TimeScale, () => Award(room, desk, t, order[0], order[1]));
            room.After((SendTime - 3) * TimeScale, () => SendDesk(room, desk, GameMessageID.ASS_SHOWRESULT, null));
        }

        void Award(RoomServer room, RoomServer.Desk desk, Table t, int first, int second)
        {
            int area = Area(first, second);
            Array.Copy(t.Luzi, 0, t.Luzi, 1, t.Luzi.Length - 1);
            t.Luzi[0] = (byte)(first | second << 4);
            t.ResultCount[first - 1]++;
            Dictionary<int, long> money = new Dictionary<int, long>();
            long ntGrade = 0;
            foreach (KeyValuePair<int, long[]> bet in t.Bets)
            {
                RoomServer.Session u = desk.Seats[bet.Key];
                long grade = bet.Value[area] * Peilv[area] - bet.Value.Sum();
                ntGrade -= grade;
                if (u != null)
                {
                    money[u.UserID] = grade;
                    if (bet.Value.Sum() > 0) t.LastBets[u.UserID] = (long[])bet.Value.Clone();
                }
            }
            RoomServer.Session nt = t.Nt == 255 ? null : desk.Seats[t.Nt];
            if (nt != null) money[nt.UserID] = ntGrade;
            foreach (RoomServer.Session u in desk.Users.ToArray())
            {
                long[] bets = Bets(t, u.Seat);
                S_C_BeginAward award = new S_C_BeginAward();
                award.bDeskStation = (byte)u.Seat;
                award.byLuziList = (byte[])t.Luzi.Clone();
                award.ResultCount = (int[])t.ResultCount.Clone();
                award.i64PlayerGrade = new long[] { ntGrade, u == nt ? ntGrade : bets[area] * Peilv[area] - bets.Sum() };
                award.i64PlayCoin = new long[] { 0, bets.Sum() };
                award.i64ReturnMoney = new long[] { 0, bets[area] * Peilv[area] };
                room.SendGame(u, GameMessageID.ASS_AWARD, award);
            }
            room.EndGame(desk, money);
            // A banker without the money to bank steps down.
            if (nt != null && nt.User.i64Money < ApplyNtLimit) t.Nt = 255;
        }
        #endregion

        #region requests
        public void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body)
        {
            RoomServer.Desk desk = user.DeskNo < room.Desks.Length ? room.Desks[user.DeskNo] : null;
            if (desk == null) return;
            Table t = Get(desk);
            switch (assID)
            {
                case ProtocolID.ASS_USER_BET: UserBet(room, desk, t, user, (C_S_UserBet)HNNetToolKit.Instance.BytesToStruct(body, typeof(C_S_UserBet))); break;
                case ProtocolID.C_S_BET_ANGIN: BetAgain(room, desk, t, user); break;
                case ProtocolID.C_S_BET_CLEAR: BetClear(room, desk, t, user); break;
                case ProtocolID.ASS_APPLY_NT: ApplyNt(room, desk, t, user); break;
                case ProtocolID.ASS_APPLY_LEAVE: ApplyLeave(room, desk, t, user); break;
            }
        }

        void UserBet(RoomServer room, RoomServer.Desk desk, Table t, RoomServer.Session user, C_S_UserBet req)
        {
            if (t.State != (byte)GameState.GS_BET_STATUS || user.Seat == t.Nt || req.byBetArea >= Areas || req.i64BetNum <= 0) return;
            long[] bets = Bets(t, user.Seat);
            long[] areas = AreaSums(t);
            S_C_UserBetResultMsg result = new S_C_UserBetResultMsg();
            result.byDeskStation = (byte)user.Seat;
            result.byBetArea = req.byBetArea;
            result.byChouMaType = req.byChouMaType;
            if (t.Nt != 255 && (areas[req.byBetArea] + req.i64BetNum) * Peilv[req.byBetArea] > NtMoney(desk, t)) result.byBetDenied = 1;
            else if (user.User.i64Money - bets.Sum() < req.i64BetNum) result.byBetDenied = 2;
            else if (areas[req.byBetArea] + req.i64BetNum > AreaLimit) result.byBetDenied = 3;
            if (result.byBetDenied == 0)
            {
                bets[req.byBetArea] += req.i64BetNum;
                t.Bets[user.Seat] = bets;
                areas = AreaSums(t);
            }
            result.i64UserBetCount = bets;
            result.i64AreaBetAllSum = areas;
            result.i64SumAllBet = areas.Sum();
            if (result.byBetDenied == 0) SendDesk(room, desk, GameMessageID.ASS_USER_BET_RESULT, result);
            else room.SendGame(user, GameMessageID.ASS_USER_BET_RESULT, result);
        }

        void BetAgain(RoomServer room, RoomServer.Desk desk, Table t, RoomServer.Session user)
        {
            long[] last;
            long[] bets = Bets(t, user.Seat);
            CMD_S_BETAGAIN again = new CMD_S_BETAGAIN();
            again.byDeskStation = (byte)user.Seat;
            bool ok = t.State == (byte)GameState.GS_BET_STATUS && user.Seat != t.Nt && t.LastBets.TryGetValue(user.UserID, out last)
                && user.User.i64Money - bets.Sum() >= last.Sum();
            if (ok)
            {
                last = t.LastBets[user.UserID];
                for (int i = 0; i < Areas; i++) bets[i] += last[i];
                t.Bets[user.Seat] = bets;
                again.bSuccess = 1;
                again.i64BetMoney = last.Sum();
            }
            again.i64UserBetCount = bets;
            again.i64AreaBetAllSum = AreaSums(t);
            if (ok) SendDesk(room, desk, GameMessageID.S_S_BETAGAIN_SUCCESS, again);
            else room.SendGame(user, GameMessageID.S_S_BETAGAIN_SUCCESS, again);
        }

        void BetClear(RoomServer room, RoomServer.Desk desk, Table t, RoomServer.Session user)
        {
            if (t.State != (byte)GameState.GS_BET_STATUS) return;
            CMD_S_BETCLEAR clear = new CMD_S_BETCLEAR();
            clear.byDeskStation = (byte)user.Seat;
            clear.i64ReturnMoney = Bets(t, user.Seat).Sum();
            t.Bets.Remove(user.Seat);
            clear.i64AreaBetAllSum = AreaSums(t);
            SendDesk(room, desk, GameMessageID.S_S_GIVEUPBET_SUCCESS, clear);
        }

        void ApplyNt(RoomServer room, RoomServer.Desk desk, Table t, RoomServer.Session user)
        {
            if (user.Seat == t.Nt || t.WaitList.Contains(user.Seat)) return;
            S_C_ApplyNtResultMsg result = new S_C_ApplyNtResultMsg();
            result.bApplay = 1;
            result.byDeskStation = (byte)user.Seat;
            if (user.User.i64Money >= ApplyNtLimit)
            {
                result.bNtFlag = 1;
                t.WaitList.Add(user.Seat);
                // With no banker in the free time the first applicant banks the coming round.
                if (t.Nt == 255 && t.State == (byte)GameState.GS_FREE_STATUS)
                {
                    t.Nt = t.WaitList[0];
                    t.WaitList.RemoveAt(0);
                    t.NtCount = 0;
                }
            }
            result.byWaitNtList = WaitList(t);
            result.byNtStation = (byte)t.Nt;
            result.byNtcount = (byte)t.NtCount;
            result.bGameStation = t.State;
            result.i64NtScore = NtMoney(desk, t);
            if (result.bNtFlag == 1) SendDesk(room, desk, GameMessageID.ASS_APPLY_NT_RESULT, result);
            else room.SendGame(user, GameMessageID.ASS_APPLY_NT_RESULT, result);
        }

        void ApplyLeave(RoomServer room, RoomServer.Desk desk, Table t, RoomServer.Session user)
        {
            S_C_ApplyLiveNtResultMsg result = new S_C_ApplyLiveNtResultMsg();
            result.byDeskStation = (byte)user.Seat;
            // The banker leaves only in the free time; a waiting player leaves the list at once.
            if (t.WaitList.Remove(user.Seat)) result.bSuccess = 1;
            else if (user.Seat == t.Nt && t.State == (byte)GameState.GS_FREE_STATUS)
            {
                t.Nt = 255;
                result.bSuccess = 1;
            }
            result.byWaitNtList = WaitList(t);
            result.byNtStation = (byte)t.Nt;
            result.byNtcount = (byte)t.NtCount;
            result.i64NtScore = NtMoney(desk, t);
            if (result.bSuccess == 1) SendDesk(room, desk, GameMessageID.ASS_APPLY_LIVE_NT_RESULT, result);
            else room.SendGame(user, GameMessageID.ASS_APPLY_LIVE_NT_RESULT, result);
        }
        #endregion

        #region helpers
        static void SendDesk(RoomServer room, RoomServer.Desk desk, uint ass, object body)
        {
            foreach (RoomServer.Session u in desk.Users.ToArray()) room.SendGame(u, ass, body);
        }

        static long[] Bets(Table t, int seat)
        {
            long[] bets;
            return t.Bets.TryGetValue(seat, out bets) ? (long[])bets.Clone() : new long[Areas];
        }

        static long[] AreaSums(Table t)
        {
            long[] sums = new long[Areas];
            foreach (long[] bets in t.Bets.Values)
                for (int i = 0; i < Areas; i++) sums[i] += bets[i];
            return sums;
        }

        static byte[] WaitList(Table t)
        {
            byte[] list = Enumerable.Repeat((byte)255, GameConst.PlayerCount).ToArray();
            for (int i = 0; i < t.WaitList.Count; i++) list[i] = (byte)t.WaitList[i];
            return list;
        }

        static long NtMoney(RoomServer.Desk desk, Table t)
        {
            return t.Nt == 255 || desk.Seats[t.Nt] == null ? 0 : desk.Seats[t.Nt].User.i64Money;
        }

        static S_C_TUpdateHistoryBet History(Table t, int seat)
        {
            S_C_TUpdateHistoryBet history = new S_C_TUpdateHistoryBet();
            history.i64AreaBetAllSum = AreaSums(t);
            history.i64UserBetSum = Bets(t, seat);
            history.i64SumAllBet = history.i64AreaBetAllSum.Sum();
            return history;
        }
        #endregion
    }
}
