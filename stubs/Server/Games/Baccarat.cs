// Stand-in for the 百家乐 (Baccarat, NameID 11100200) game server: the room's game hook. Each desk
// runs rounds on a timer while someone sits: free, betting, dealing (a seeded shuffle, the third-card
// rules), win areas and settlement; banker apply/quit and the super user's forced result.
using System;
using System.Collections.Generic;
using System.Linq;
using Baccarat;
using ClientPlat;

namespace Server
{
    public class BaccaratGame : IRoomGame
    {
        /// <summary>Phase lengths in seconds.</summary>
        public float XiaZhuTime = 15, KaiPaiTime = 10, FreeTime = 10, ShowWinTime = 5;
        public long ShangZhuangLimit = 5000;
        /// <summary>The area limit when the system is banker.</summary>
        public long SystemAreaLimit = 100000000;
        public int Seed = 1;
        /// <summary>User ids flagged as super users.</summary>
        public readonly HashSet<int> SuperUsers = new HashSet<int> { HallServer.SuperUserID };

        /// <summary>Net odds per area: 庄, 庄天王, 庄对子, 闲, 闲天王, 闲对子, 和, 同点和.</summary>
        public static readonly long[] AreaRate = { 1, 2, 11, 1, 2, 11, 8, 32 };

        class Stat { public long Win; public int Played, Won; }

        class Table
        {
            public bool Running;
            public GameState State = GameState.GS_WAIT_NEXT;
            public DateTime PhaseEnd;
            public Random Random;
            public int Nt = -1;
            public long NtWin;
            public int NtCount;
            public bool NtQuit;
            public readonly List<int> WaitList = new List<int>();
            public long[] AreaMax = new long[8];
            public long[] AreaAll = new long[8];
            public readonly Dictionary<RoomServer.Session, long[]> Notes = new Dictionary<RoomServer.Session, long[]>();
            public byte[] Cards = new byte[6];
            public byte[] WinAreas = new byte[8];
            public byte SuperWin;
            public readonly List<LuziData> Luzi = new List<LuziData>();
        }

        readonly Dictionary<RoomServer.Desk, Table> tables = new Dictionary<RoomServer.Desk, Table>();
        readonly Dictionary<int, Stat> stats = new Dictionary<int, Stat>();

        Table Get(RoomServer.Desk desk)
        {
            Table t;
            if (!tables.TryGetValue(desk, out t))
            {
                t = new Table { Random = new Random(Seed + desk.Index) };
                tables[desk] = t;
            }
            return t;
        }

        Stat StatOf(RoomServer.Session s)
        {
            Stat st;
            if (!stats.TryGetValue(s.UserID, out st)) stats[s.UserID] = st = new Stat();
            return st;
        }

        #region hook
        public byte Station(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            if (!t.Running)
            {
                t.Running = true;
                Phase(room, desk, GameState.GS_WAIT_NEXT, FreeTime, () => Begin(room, desk));
            }
            return (byte)t.State;
        }

        public byte[] StationData(RoomServer room, RoomServer.Desk desk, RoomServer.Session user)
        {
            Table t = Get(desk);
            if (SuperUsers.Contains(user.UserID))
            {
                S_C_IsSuperUser super = new S_C_IsSuperUser { byDeskStation = (byte)user.Seat, bIsSuper = 1 };
                room.After(0f, () => room.SendGame(user, (uint)GameMessageSet.S_C_IsSuperUser, super));
            }
            RoomServer.Session nt = NtSession(desk, t);
            int remain = Math.Max(0, (int)Math.Ceiling((t.PhaseEnd - DateTime.Now).TotalSeconds));
            long ntMoney = nt == null ? 0 : nt.User.i64Money;
            long[] mine = Notes(t, user);
            switch (t.State)
            {
                case GameState.GS_NOTE_STATE:
                    return Bytes(new GameStation_Bet { iXiaZhuTime = Sec(XiaZhuTime), iKaiPaiTime = Sec(KaiPaiTime), iFreeTime = Sec(FreeTime), iShowWinTime = Sec(ShowWinTime), iRemainTime = remain, i64ShangZhuangLimit = ShangZhuangLimit, iNtStation = t.Nt, i64NtMoney = ntMoney, i64NtWinMoney = t.NtWin, iNtPlayCount = t.NtCount, i64MyMoney = user.User.i64Money, i64UserWin = StatOf(user).Win, TLuziData = Luzi(t), i64AreaMaxZhu = t.AreaMax, i64AreaAllNote = t.AreaAll, i64UserAllNote = mine });
                case GameState.GS_SEND_CARD:
                    return Bytes(new GameStation_SendCard { iXiaZhuTime = Sec(XiaZhuTime), iKaiPaiTime = Sec(KaiPaiTime), iFreeTime = Sec(FreeTime), iShowWinTime = Sec(ShowWinTime), iRemainTime = remain, i64ShangZhuangLimit = ShangZhuangLimit, iNtStation = t.Nt, i64NtMoney = ntMoney, i64NtWinMoney = t.NtWin, iNtPlayCount = t.NtCount, i64MyMoney = user.User.i64Money, i64UserWin = StatOf(user).Win, TLuziData = Luzi(t), i64AreaAllNote = t.AreaAll, i64UserAllNote = mine, byUserCard = t.Cards });
                case GameState.GS_SHOW_WIN:
                    return Bytes(new GameStation_ShowWin { iXiaZhuTime = Sec(XiaZhuTime), iKaiPaiTime = Sec(KaiPaiTime), iFreeTime = Sec(FreeTime), iShowWinTime = Sec(ShowWinTime), iRemainTime = remain, i64ShangZhuangLimit = ShangZhuangLimit, iNtStation = t.Nt, i64NtMoney = ntMoney, i64NtWinMoney = t.NtWin, iNtPlayCount = t.NtCount, i64MyMoney = user.User.i64Money, i64UserWin = StatOf(user).Win, TLuziData = Luzi(t), i64AreaAllNote = t.AreaAll, i64UserAllNote = mine, byUserCard = t.Cards, byWinAreas = t.WinAreas });
                default:
                    return Bytes(new GameStationBase { iXiaZhuTime = Sec(XiaZhuTime), iKaiPaiTime = Sec(KaiPaiTime), iFreeTime = Sec(FreeTime), iShowWinTime = Sec(ShowWinTime), iRemainTime = remain, i64ShangZhuangLimit = ShangZhuangLimit, iNtStation = t.Nt, i64NtMoney = ntMoney, i64NtWinMoney = t.NtWin, iNtPlayCount = t.NtCount, i64MyMoney = user.User.i64Money, i64UserWin = StatOf(user).Win, TLuziData = Luzi(t) });
            }
        }

        public void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body)
        {
            RoomServer.Desk desk = room.Desks[user.DeskNo];
            Table t = Get(desk);
            switch ((GameMessageSet)assID)
            {
                case GameMessageSet.C_S_UserNote:
                    Note(room, desk, t, user, Read<C_S_UserNote>(body));
                    break;
                case GameMessageSet.C_S_ApplyZhuang:
                    ApplyZhuang(room, desk, t, user, Read<C_S_ApplyShangZhuang>(body).bShangZhuang == 1);
                    break;
                case GameMessageSet.C_S_SuperOperate:
                    SuperUserSetData set = Read<SuperUserSetData>(body);
                    set.byDeskStation = (byte)user.Seat;
                    set.bSuccess = (byte)(SuperUsers.Contains(user.UserID) && set.byWinType <= 3 ? 1 : 0);
                    if (set.bSuccess == 1) t.SuperWin = set.byWinType;
                    room.SendGame(user, (uint)GameMessageSet.S_C_SuperOperateResult, set);
                    break;
            }
        }

        /// <summary>Baccarat runs its own rounds; the room's agree/begin is not used.</summary>
        public void OnGameBegin(RoomServer room, RoomServer.Desk desk)
        {
        }
        #endregion

        #region round
        void Phase(RoomServer room, RoomServer.Desk desk, GameState state, float seconds, Action next)
        {
            Table t = Get(desk);
            t.State = state;
            t.PhaseEnd = DateTime.Now.AddSeconds(seconds);
            room.After(seconds, next);
        }

        //游戏开始：定庄，通知下注
        void Begin(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            if (!desk.Users.Any())
            {
                t.Running = false;
                return;
            }
            RoomServer.Session nt = NtSession(desk, t);
            if (t.NtQuit || nt == null || nt.User.i64Money < ShangZhuangLimit)
            {
                SetNt(t, -1);
            }
            while (t.Nt == -1 && t.WaitList.Count > 0)
            {
                int seat = t.WaitList[0];
                t.WaitList.RemoveAt(0);
                RoomServer.Session s = desk.Seats[seat];
                if (s != null && s.User.i64Money >= ShangZhuangLimit) SetNt(t, seat);
            }
            nt = NtSession(desk, t);
            if (nt == null)
            {
                room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)GameMessageSet.S_C_NoNt, 0, new S_C_NoNtStation { iNowNtStation = -1 });
            }
            else
            {
                t.NtCount++;
            }
            t.Notes.Clear();
            t.AreaAll = new long[8];
            t.Cards = new byte[6];
            t.WinAreas = new byte[8];
            t.AreaMax = new long[8];
            for (int i = 0; i < 8; i++) t.AreaMax[i] = nt == null ? SystemAreaLimit : nt.User.i64Money / AreaRate[i];
            S_C_GameBegin begin = new S_C_GameBegin { iNowNtStation = t.Nt, i64NtMoney = nt == null ? 0 : nt.User.i64Money, i64NtWinMoney = t.NtWin, iNtPlayCount = t.NtCount, i64AreaMaxZhu = t.AreaMax };
            room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)GameMessageSet.S_C_GameBegin, 0, begin);
            Phase(room, desk, GameState.GS_NOTE_STATE, XiaZhuTime, () => SendCard(room, desk));
        }

        //发牌
        void SendCard(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            t.Cards = Deal(t.Random);
            for (int i = 0; i < 1000 && t.SuperWin != 0 && WinType(t.Cards) != t.SuperWin; i++) t.Cards = Deal(t.Random);
            t.SuperWin = 0;
            room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)GameMessageSet.S_C_SendCard, 0, new S_C_SendCard { byUserCard = t.Cards });
            Phase(room, desk, GameState.GS_SEND_CARD, KaiPaiTime, () => ShowWin(room, desk));
        }

        //开奖
        void ShowWin(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            t.WinAreas = WinAreas(t.Cards);
            room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)GameMessageSet.S_C_ShowWinAreas, 0, new S_C_ShowWinAreas { byWinAreas = t.WinAreas });
            Phase(room, desk, GameState.GS_SHOW_WIN, ShowWinTime, () => Settle(room, desk));
        }

        //结算，进入空闲
        void Settle(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            int zPoint = Point(t.Cards, 3), xPoint = Point(t.Cards, 0);
            t.Luzi.Add(new LuziData { byZPoint = (byte)zPoint, byXpoint = (byte)xPoint });
            if (t.Luzi.Count > 50) t.Luzi.RemoveAt(0);
            Dictionary<RoomServer.Session, long[]> scores = new Dictionary<RoomServer.Session, long[]>();
            long[] ntScore = new long[8];
            foreach (KeyValuePair<RoomServer.Session, long[]> note in t.Notes)
            {
                long[] score = Scores(note.Value, t.WinAreas);
                scores[note.Key] = score;
                for (int i = 0; i < 8; i++) ntScore[i] -= score[i];
            }
            RoomServer.Session nt = NtSession(desk, t);
            if (nt != null)
            {
                scores[nt] = ntScore;
                t.NtWin += ntScore.Sum();
            }
            foreach (KeyValuePair<RoomServer.Session, long[]> score in scores)
            {
                Stat st = StatOf(score.Key);
                long sum = score.Value.Sum();
                st.Win += sum;
                st.Played++;
                if (sum > 0) st.Won++;
                if (sum != 0) room.AddMoney(score.Key, sum);
            }
            foreach (RoomServer.Session s in desk.Users.ToArray())
            {
                long[] score;
                if (!scores.TryGetValue(s, out score)) score = new long[8];
                Stat st = StatOf(s);
                S_C_GameResult result = new S_C_GameResult { i64UserAreaScore = score, i64UserScoreSum = score.Sum(), i64UserMoney = s.User.i64Money, i64UserWin = st.Win, fUserPercent = st.Played == 0 ? 0f : (float)st.Won / st.Played, TLuziData = Luzi(t) };
                room.SendGame(s, (uint)GameMessageSet.S_C_GameResult, result);
            }
            if (t.NtQuit) SetNt(t, -1);
            Phase(room, desk, GameState.GS_WAIT_NEXT, FreeTime, () => Begin(room, desk));
        }
        #endregion

        #region requests
        //下注：下注时间，庄家不能下，不超过自己的钱和区域限注
        void Note(RoomServer room, RoomServer.Desk desk, Table t, RoomServer.Session s, C_S_UserNote note)
        {
            if (t.State != GameState.GS_NOTE_STATE || s.Seat == t.Nt || note.iArea < 0 || note.iArea >= 8 || note.i64Money <= 0) return;
            long[] mine = Notes(t, s);
            if (mine.Sum() + note.i64Money > s.User.i64Money || t.AreaAll[note.iArea] + note.i64Money > t.AreaMax[note.iArea]) return;
            mine[note.iArea] += note.i64Money;
            t.Notes[s] = mine;
            t.AreaAll[note.iArea] += note.i64Money;
            C_S_UserNoteResult result = new C_S_UserNoteResult { byDeskStation = (byte)s.Seat, iArea = note.iArea, i64Money = note.i64Money, i64AreaAllNote = t.AreaAll, i64UserAllNote = mine };
            room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)GameMessageSet.S_C_UserNoteResult, 0, result);
        }

        /// <summary>
        /// Apply: queued, or banker at once when there is none in the free time. Quit: out of the
        /// queue, or the banker leaves now in the free time, else after the round.
        /// </summary>
        void ApplyZhuang(RoomServer room, RoomServer.Desk desk, Table t, RoomServer.Session s, bool apply)
        {
            bool success;
            if (apply)
            {
                success = s.User.i64Money >= ShangZhuangLimit && s.Seat != t.Nt && !t.WaitList.Contains(s.Seat);
                if (success && t.Nt == -1 && t.State == GameState.GS_WAIT_NEXT) SetNt(t, s.Seat);
                else if (success) t.WaitList.Add(s.Seat);
            }
            else
            {
                success = t.WaitList.Remove(s.Seat) || s.Seat == t.Nt;
                if (s.Seat == t.Nt)
                {
                    if (t.State == GameState.GS_WAIT_NEXT) SetNt(t, -1);
                    else t.NtQuit = true;
                }
            }
            RoomServer.Session nt = NtSession(desk, t);
            S_C_ApplyZhuangResult result = new S_C_ApplyZhuangResult { byDeskStation = (byte)s.Seat, bShangZhuang = (byte)(apply ? 1 : 0), bSuccess = (byte)(success ? 1 : 0), iNowNtStation = t.Nt, i64NtMoney = nt == null ? 0 : nt.User.i64Money, i64NtWin = t.NtWin, iZhuangBaShu = t.NtCount };
            room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)GameMessageSet.S_C_ApplyZhuangResult, 0, result);
        }
        #endregion

        #region rules
        /// <summary>A shuffled 52-card deck: suit * 16 + value, value 1 (A) to 13 (K).</summary>
        static List<byte> Deck(Random random)
        {
            List<byte> deck = new List<byte>();
            for (int suit = 0; suit < 4; suit++)
                for (int value = 1; value <= 13; value++) deck.Add((byte)(suit * 16 + value));
            return deck.OrderBy(c => random.Next()).ToList();
        }

        /// <summary>Slots 0-2 闲, 3-5 庄; the third cards follow the standard drawing rules.</summary>
        public static byte[] Deal(Random random)
        {
            List<byte> deck = Deck(random);
            byte[] cards = { deck[0], deck[2], 0, deck[1], deck[3], 0 };
            int x = Point(cards, 0), z = Point(cards, 3);
            if (x >= 8 || z >= 8) return cards;
            int x3 = -1;
            if (x <= 5)
            {
                cards[2] = deck[4];
                x3 = CardPoint(cards[2]);
            }
            bool draw = x3 == -1 ? z <= 5
                : z <= 2 || (z == 3 && x3 != 8) || (z == 4 && x3 >= 2 && x3 <= 7) || (z == 5 && x3 >= 4 && x3 <= 7) || (z == 6 && x3 >= 6 && x3 <= 7);
            if (draw) cards[5] = deck[5];
            return cards;
        }

        /// <summary>A 0 for 10, J, Q and K; A is 1.</summary>
        public static int CardPoint(byte card)
        {
            int value = card & 0x0F;
            return value >= 10 ? 0 : value;
        }

        /// <summary>The points of the hand at slots from..from+2.</summary>
        public static int Point(byte[] cards, int from)
        {
            int sum = 0;
            for (int i = from; i < from + 3; i++) if (cards[i] > 0) sum += CardPoint(cards[i]);
            return sum % 10;
        }

        /// <summary>1 庄, 2 闲, 3 和.</summary>
        static byte WinType(byte[] cards)
        {
            int x = Point(cards, 0), z = Point(cards, 3);
            return (byte)(z > x ? 1 : x > z ? 2 : 3);
        }

        /// <summary>庄/闲 with 天王 (a two-card 8 or 9) and 对子 (a pair in the first two cards); 和, and 同点和 when both hands hold the same ranks.</summary>
        public static byte[] WinAreas(byte[] cards)
        {
            int x = Point(cards, 0), z = Point(cards, 3);
            bool zNatural = (CardPoint(cards[3]) + CardPoint(cards[4])) % 10 >= 8;
            bool xNatural = (CardPoint(cards[0]) + CardPoint(cards[1])) % 10 >= 8;
            bool sameRanks = true;
            for (int i = 0; i < 3; i++) sameRanks &= (cards[i] & 0x0F) == (cards[i + 3] & 0x0F);
            byte[] win = new byte[8];
            win[0] = (byte)(z > x ? 1 : 0);
            win[1] = (byte)(z > x && zNatural ? 1 : 0);
            win[2] = (byte)((cards[3] & 0x0F) == (cards[4] & 0x0F) ? 1 : 0);
            win[3] = (byte)(x > z ? 1 : 0);
            win[4] = (byte)(x > z && xNatural ? 1 : 0);
            win[5] = (byte)((cards[0] & 0x0F) == (cards[1] & 0x0F) ? 1 : 0);
            win[6] = (byte)(x == z ? 1 : 0);
            win[7] = (byte)(x == z && sameRanks ? 1 : 0);
            return win;
        }

        /// <summary>A winning area pays its odds, a losing one loses the bet; on a tie 庄 and 闲 bets are returned.</summary>
        public static long[] Scores(long[] notes, byte[] winAreas)
        {
            long[] score = new long[8];
            bool tie = winAreas[6] == 1;
            for (int i = 0; i < 8; i++)
            {
                if (winAreas[i] == 1) score[i] = notes[i] * AreaRate[i];
                else if (!(tie && (i == 0 || i == 3))) score[i] = -notes[i];
            }
            return score;
        }
        #endregion

        #region helpers
        static int Sec(float seconds) { return (int)Math.Ceiling(seconds); }

        static byte[] Bytes(object s) { return Tools.HNNetToolKit.Instance.StructToBytes(s); }

        static T Read<T>(byte[] data) { return (T)Tools.HNNetToolKit.Instance.BytesToStruct(data, typeof(T)); }

        static long[] Notes(Table t, RoomServer.Session s)
        {
            long[] mine;
            return t.Notes.TryGetValue(s, out mine) ? mine : new long[8];
        }

        static RoomServer.Session NtSession(RoomServer.Desk desk, Table t)
        {
            return t.Nt >= 0 && t.Nt < desk.Seats.Length ? desk.Seats[t.Nt] : null;
        }

        static void SetNt(Table t, int seat)
        {
            t.Nt = seat;
            t.NtWin = 0;
            t.NtCount = 0;
            t.NtQuit = false;
        }

        static LuziData[] Luzi(Table t)
        {
            LuziData[] luzi = new LuziData[50];
            for (int i = 0; i < 50; i++) luzi[i] = i < t.Luzi.Count ? t.Luzi[i] : new LuziData { byZPoint = 255, byXpoint = 255 };
            return luzi;
        }
        #endregion
    }
}
