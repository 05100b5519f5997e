// Stand-in for the 斗地主 (LanbeLia, NameID 10100003) game server: the room's game hook. A hand at a
// desk of three: a seeded deal of 17 cards each and 3 back cards, calling then robbing the landlord,
// doubling, open hands (明牌), play in turn with passes and new rounds, bombs, the end with the
// multiplier (back cards, bombs, robs, open hand, spring, doubles) and the money; auto play (托管)
// flags, the super user's view, VIP rounds and their final board. A player who does not answer in
// time is answered for (pass, or the lowest card when leading); robots are answered for at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using LanbeLia;
using Tools;

namespace Server
{
    public class LanbeLiaGame : IRoomGame
    {
        /// <summary>Seconds the client counts down (sent in the station) and the money per point.</summary>
        public byte BeginTime = 30, ThinkTime = 20, RobNTTime = 15, AddDoubleTime = 10;
        public long BasePoint = 10;
        /// <summary>The shapes allowed (the client's GetCardShape flags): all of them.</summary>
        public long CardShape = 0x1FFFFF;
        /// <summary>Seconds from the deal to the bidding (the client's deal animation).</summary>
        public float DealSeconds = 8f;
        /// <summary>Seconds past a countdown before the server answers for a player.</summary>
        public float GraceSeconds = 3f;
        /// <summary>Seconds before a robot is answered for.</summary>
        public float RobotSeconds = 0.3f;
        /// <summary>Seconds between the second pass and the new round (the client shows plays 0.4 s late).</summary>
        public float NewTurnSeconds = 0.6f;
        public int Seed = 1;
        /// <summary>User ids the server plays for at once, and user ids that see every hand.</summary>
        public readonly HashSet<int> Robots = new HashSet<int>();
        public readonly HashSet<int> SuperUsers = new HashSet<int> { HallServer.SuperUserID };

        public const uint ASS_GAME_BEGIN = 51, ASS_SEND_ALL_CARD = 55, ASS_SEND_FINISH = 56, ASS_ROB_NT = 61, ASS_ROB_NT_RESULT = 62,
            ASS_ROB_NT_FINISH = 65, ASS_BACK_CARD_EX = 67, ASS_ADD_DOUBLE = 68, ASS_ADD_DOUBLE_RESULT = 69, ASS_ADD_DOUBLE_FINISH = 71,
            ASS_SHOW_CARD = 72, ASS_SHOW_CARD_RESULT = 73, ASS_GAME_PLAY = 76, ASS_OUT_CARD = 77, ASS_OUT_CARD_RESULT = 78,
            ASS_SUPER_USER = 79, ASS_ONE_TURN_OVER = 81, ASS_NEW_TURN = 82, ASS_AWARD_POINT = 83, ASS_CONTINUE_END = 84,
            ASS_AUTO = 91, ASS_CALCULATE_BOARD = 98, ASS_REMAIN_JUSHU = 99;
        /// <summary>iGameFlag in the bidding and doubling station.</summary>
        public const byte FLAG_ROB = 2, FLAG_DOUBLE = 3;
        /// <summary>The multiplier of an open hand from the start (明牌开始).</summary>
        public const int MING_START = 5;

        public class Table
        {
            public Random Random;
            public GameState Station = GameState.GS_WAIT_ARGEE;
            public byte Flag;
            public readonly List<byte>[] Hands = { new List<byte>(), new List<byte>(), new List<byte>() };
            public byte[] Back = new byte[3];
            public byte BackMutiple = 1;
            public int Landlord = 255;
            public int Turn;
            public int Caller = -1;
            public readonly List<int> Bidders = new List<int>();
            public readonly Queue<int> RobQueue = new Queue<int>();
            public int[] Rob = new int[3];
            public int[] Double = new int[3];
            public byte[] Ming = new byte[3];
            public byte[] Auto = new byte[3];
            public int Robs, Bombs;
            public List<byte> Base = new List<byte>();
            public int LastPlayer, Passes;
            public readonly List<byte>[] DeskCards = { new List<byte>(), new List<byte>(), new List<byte>() };
            public int[] Plays = new int[3];
            /// <summary>Bumped by every step and every hand; a timer set for an older one does nothing.</summary>
            public int Step, Hand;
            public readonly HashSet<int> MingStart = new HashSet<int>();
            /// <summary>VIP rounds: per seat wins, bombs, the current and longest run of wins, the best and total win.</summary>
            public int[] Wins = new int[3], BombsBy = new int[3], Run = new int[3], BestRun = new int[3];
            public long[] BestWin = new long[3], Total = new long[3];
        }

        readonly Dictionary<RoomServer.Desk, Table> tables = new Dictionary<RoomServer.Desk, Table>();
        /// <summary>Connections that asked for the game info: the game's messages go to players in the game only.</summary>
        readonly HashSet<Connection> inGame = new HashSet<Connection>();

        public Table Get(RoomServer.Desk desk)
        {
            Table t;
            if (!tables.TryGetValue(desk, out t)) tables[desk] = t = new Table { Random = new Random(Seed + desk.Index) };
            return t;
        }

        static int Next(int seat) { return (seat + 2) % 3; }

        /// <summary>Rank of a card: 3..14 (A), 15 for the 2, 16 and 17 for the jokers.</summary>
        public static int Rank(byte card)
        {
            if (card == 0x4E || card == 0x4F) return card - 0x3E;
            int num = (card & 0x0F) + 1;
            return num == 2 ? 15 : num;
        }

        public static bool IsRocket(IList<byte> cards) { return cards.Count == 2 && cards.Contains(0x4E) && cards.Contains(0x4F); }

        public static bool IsBomb(IList<byte> cards) { return cards.Count == 4 && cards.All(c => Rank(c) == Rank(cards[0])); }

        /// <summary>The back cards' multiple: 2 when they hold a joker or a pair, else 1.</summary>
        public static byte BackCardMutiple(byte[] back)
        {
            return (byte)(back.Any(c => Rank(c) >= 16) || back.GroupBy(Rank).Any(g => g.Count() > 1) ? 2 : 1);
        }

        #region hook
        public byte Station(RoomServer room, RoomServer.Desk desk)
        {
            return (byte)(desk.Playing ? Get(desk).Station : GameState.GS_WAIT_ARGEE);
        }

        public byte[] StationData(RoomServer room, RoomServer.Desk desk, RoomServer.Session user)
        {
            Table t = Get(desk);
            inGame.Add(user.Connection);
            if (desk.PassWord != null) SendVipInfo(room, desk, user);
            if (SuperUsers.Contains(user.UserID)) room.SendGame(user, ASS_SUPER_USER, new SuperUserMsg { bIsSuper = 1 });
            if (!desk.Playing)
            {
                GameStation_2 s2 = HallServer.New<GameStation_2>();
                s2.iBeginTime = BeginTime; s2.iThinkTime = ThinkTime; s2.iRobNTTime = RobNTTime; s2.iAddDoubleTime = AddDoubleTime;
                s2.iGameMutiple = 1;
                s2.iCardShape = CardShape;
                s2.iDeskBasePoint = (short)BasePoint;
                for (int i = 0; i < 3; i++) s2.bUserReady[i] = (byte)(desk.Seats[i] != null && desk.Seats[i].Agree ? 1 : 0);
                return HNNetToolKit.Instance.StructToBytes(s2);
            }
            if (t.Station == GameState.GS_PLAY_GAME)
            {
                GameStation_4 s4 = HallServer.New<GameStation_4>();
                s4.iBeginTime = BeginTime; s4.iThinkTime = ThinkTime; s4.iRobNTTime = RobNTTime; s4.iAddDoubleTime = AddDoubleTime;
                s4.iGameMutiple = 1;
                s4.iCardShape = (int)CardShape;
                s4.iUpGradePeople = t.Landlord;
                s4.iOutCardPeople = t.Turn;
                s4.iBigOutPeople = t.LastPlayer;
                Array.Copy(t.Auto, s4.bAuto, 3);
                Hands(t, user, s4.iUserCardCount, s4.iUserCardList, false);
                s4.iBaseOutCount = (byte)t.Base.Count;
                t.Base.CopyTo(s4.iBaseCardList);
                for (int i = 0; i < 3; i++)
                {
                    s4.iDeskCardCount[i] = (byte)t.DeskCards[i].Count;
                    t.DeskCards[i].CopyTo(s4.iDeskCardList, i * GameConst.PAI_COUNT);
                }
                Array.Copy(t.Back, s4.iGameBackCard, 3);
                s4.iBackCardCount = 3;
                s4.gameMutiple = Mutiple(t, 1);
                s4.gameTask.byBackCardMutiple = t.BackMutiple;
                return HNNetToolKit.Instance.StructToBytes(s4);
            }
            GameStation_3 s3 = HallServer.New<GameStation_3>();
            s3.iBeginTime = BeginTime; s3.iThinkTime = ThinkTime; s3.iRobNTTime = RobNTTime; s3.iAddDoubleTime = AddDoubleTime;
            s3.iGameMutiple = 1;
            s3.iCardShape = (int)CardShape;
            s3.iGameFlag = t.Flag;
            s3.iCurOperator = t.Turn;
            s3.iUpGradePeople = t.Landlord;
            Array.Copy(t.Auto, s3.bAuto, 3);
            Array.Copy(t.Rob, s3.iRobNT, 3);
            Array.Copy(t.Double, s3.iUserDoubleValue, 3);
            Hands(t, user, s3.iUserCardCount, s3.iUserCardList, false);
            if (t.Landlord != 255)
            {
                Array.Copy(t.Back, s3.iGameBackCard, 3);
                s3.iBackCardCount = 3;
            }
            s3.gameMutiple = Mutiple(t, 1);
            s3.gameTask.byBackCardMutiple = t.BackMutiple;
            return HNNetToolKit.Instance.StructToBytes(s3);
        }

        public void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body)
        {
            RoomServer.Desk desk = room.Desks[user.DeskNo];
            Table t = Get(desk);
            int seat = user.Seat;
            switch (assID)
            {
                case 1:
                    // Agree with an open hand from the start.
                    UserMingStruct ming = Read<UserMingStruct>(body);
                    if (ming.bMing != 0) t.MingStart.Add(seat);
                    break;
                case ASS_ROB_NT:
                    if (desk.Playing && t.Flag == FLAG_ROB && t.Turn == seat) Bid(room, desk, seat, Read<RobNTStruct>(body).iValue != 0);
                    break;
                case ASS_ADD_DOUBLE:
                    if (desk.Playing && t.Flag == FLAG_DOUBLE && t.Double[seat] < 0) AddDouble(room, desk, seat, Read<AddDoubleStruct>(body).iValue != 0 ? 1 : 0);
                    break;
                case ASS_SHOW_CARD:
                    ShowCardStruct show = Read<ShowCardStruct>(body);
                    if (desk.Playing && t.Station != GameState.GS_PLAY_GAME && t.Ming[seat] == 0 && show.iValue > 0) ShowCard(room, desk, seat, (byte)show.iValue);
                    break;
                case ASS_OUT_CARD:
                    OutCardStruct outCard = Read<OutCardStruct>(body);
                    if (desk.Playing && t.Station == GameState.GS_PLAY_GAME && t.Turn == seat)
                        OutCard(room, desk, seat, outCard.iCardList == null ? new List<byte>() : outCard.iCardList.Take(outCard.iCardCount).ToList());
                    break;
                case ASS_AUTO:
                    AutoStruct auto = Read<AutoStruct>(body);
                    t.Auto[seat] = auto.bAuto;
                    auto.bDeskStation = (byte)seat;
                    SendDesk(room, desk, ASS_AUTO, auto);
                    break;
            }
        }

        public void OnGameBegin(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            if (desk.PassWord != null && desk.Played == 0)
            {
                t.Wins = new int[3]; t.BombsBy = new int[3]; t.Run = new int[3]; t.BestRun = new int[3];
                t.BestWin = new long[3]; t.Total = new long[3];
            }
            Deal(room, desk);
        }
        #endregion

        #region the hand
        /// <summary>A seeded shuffle: 17 cards each and 3 back cards, then the bidding after the deal animation.</summary>
        void Deal(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            List<byte> deck = new List<byte>();
            for (int suit = 0; suit < 4; suit++)
                for (int num = 1; num <= 13; num++) deck.Add((byte)(suit * 0x10 + num));
            deck.Add(0x4E);
            deck.Add(0x4F);
            deck = deck.OrderBy(c => t.Random.Next()).ToList();
            for (int i = 0; i < 3; i++)
            {
                t.Hands[i] = deck.Skip(i * 17).Take(17).OrderByDescending(Rank).ToList();
                t.DeskCards[i].Clear();
            }
            t.Back = deck.Skip(51).ToArray();
            t.BackMutiple = 1;
            t.Station = GameState.GS_SEND_CARD;
            t.Flag = 0;
            t.Landlord = 255;
            t.Caller = -1;
            t.Bidders.Clear();
            t.RobQueue.Clear();
            t.Rob = new[] { -1, -1, -1 };
            t.Double = new[] { -1, -1, -1 };
            t.Ming = new byte[3];
            t.Plays = new int[3];
            t.Robs = t.Bombs = 0;
            t.Base.Clear();
            t.Passes = 0;
            int step = ++t.Step;
            t.Hand++;

            SendDesk(room, desk, ASS_GAME_BEGIN, new GameBeginStruct());
            if (desk.PassWord != null) SendDesk(room, desk, ASS_REMAIN_JUSHU, BigEndian(desk.PlayCount - desk.Played - 1));
            foreach (RoomServer.Session s in desk.Users.ToArray())
            {
                if (SuperUsers.Contains(s.UserID)) Send(room, s, ASS_SUPER_USER, new SuperUserMsg { bIsSuper = 1 });
                SendAllStruct all = HallServer.New<SendAllStruct>();
                Hands(t, s, all.iUserCardCount, all.iUserCardList, false);
                Send(room, s, ASS_SEND_ALL_CARD, all);
            }
            room.After(DealSeconds, () =>
            {
                if (t.Step != step || !desk.Playing) return;
                foreach (RoomServer.Session s in desk.Users.ToArray())
                {
                    SendCardFinishStruct finish = HallServer.New<SendCardFinishStruct>();
                    Hands(t, s, finish.byUserCardCount, finish.byUserCard, true);
                    Send(room, s, ASS_SEND_FINISH, finish);
                }
                foreach (int seat in t.MingStart) ShowCard(room, desk, seat, MING_START);
                t.MingStart.Clear();
                t.Flag = FLAG_ROB;
                AskBid(room, desk, t.Random.Next(3));
            });
        }

        /// <summary>Fills the hand counts and cards a user sees: their own, or all for a super user.</summary>
        void Hands(Table t, RoomServer.Session user, byte[] counts, byte[] cards, bool bySeat)
        {
            int offset = 0;
            for (int i = 0; i < 3; i++)
            {
                counts[i] = (byte)t.Hands[i].Count;
                if (bySeat) offset = i * GameConst.PAI_COUNT;
                if (i == user.Seat || SuperUsers.Contains(user.UserID)) t.Hands[i].CopyTo(cards, offset);
                if (!bySeat) offset += t.Hands[i].Count;
            }
        }

        void AskBid(RoomServer room, RoomServer.Desk desk, int seat)
        {
            Table t = Get(desk);
            t.Turn = seat;
            RobNTStruct ask = new RobNTStruct { byDeskStation = (byte)seat, byRobCount = (byte)t.Robs, iValue = t.Caller < 0 ? 0 : 1 };
            SendDesk(room, desk, ASS_ROB_NT, ask);
            Timeout(room, desk, seat, RobNTTime, () => Bid(room, desk, seat, false));
        }

        /// <summary>
        /// Calling goes round once from the first bidder; after a call each later seat that has not
        /// refused to call may rob, once. The last to rob is landlord, else the caller; nobody calling deals again.
        /// </summary>
        void Bid(RoomServer room, RoomServer.Desk desk, int seat, bool yes)
        {
            Table t = Get(desk);
            t.Step++;
            RobNTStruct result = new RobNTStruct { byDeskStation = (byte)seat };
            if (t.Caller < 0)
            {
                result.iValue = yes ? 1 : 0;
                t.Bidders.Add(seat);
                if (yes)
                {
                    t.Caller = t.Landlord = seat;
                    for (int s = Next(seat); s != seat; s = Next(s))
                        if (!t.Bidders.Contains(s)) t.RobQueue.Enqueue(s);
                }
            }
            else
            {
                result.iValue = yes ? 3 : 2;
                if (yes)
                {
                    t.Landlord = seat;
                    t.Robs++;
                    result.byRobCount = 1;
                }
            }
            t.Rob[seat] = result.iValue;
            SendDesk(room, desk, ASS_ROB_NT_RESULT, result);

            if (t.Caller < 0 && t.Bidders.Count < 3) AskBid(room, desk, Next(seat));
            else if (t.Caller < 0) Deal(room, desk);
            else if (t.RobQueue.Count > 0) AskBid(room, desk, t.RobQueue.Dequeue());
            else GiveBackCards(room, desk);
        }

        void GiveBackCards(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            SendDesk(room, desk, ASS_ROB_NT_FINISH, new RobNTStruct { byDeskStation = (byte)t.Landlord, byRobCount = (byte)t.Robs });
            t.BackMutiple = BackCardMutiple(t.Back);
            t.Hands[t.Landlord] = t.Hands[t.Landlord].Concat(t.Back).OrderByDescending(Rank).ToList();
            BackCardExStruct back = HallServer.New<BackCardExStruct>();
            back.iGiveBackPeople = (byte)t.Landlord;
            back.iBackCardCount = 3;
            Array.Copy(t.Back, back.iBackCard, 3);
            back.gameTask.byBackCardMutiple = t.BackMutiple;
            SendDesk(room, desk, ASS_BACK_CARD_EX, back);

            t.Flag = FLAG_DOUBLE;
            foreach (RoomServer.Session s in desk.Users.ToArray())
            {
                int seat = s.Seat;
                Send(room, s, ASS_ADD_DOUBLE, new AddDoubleStruct { bDeskStation = (byte)seat, iValue = 0 });
                Timeout(room, desk, seat, AddDoubleTime, () => AddDouble(room, desk, seat, 0), false);
            }
        }

        void AddDouble(RoomServer room, RoomServer.Desk desk, int seat, int value)
        {
            Table t = Get(desk);
            if (t.Flag != FLAG_DOUBLE || t.Double[seat] >= 0) return;
            t.Double[seat] = value;
            SendDesk(room, desk, ASS_ADD_DOUBLE_RESULT, new AddDoubleStruct { bDeskStation = (byte)seat, iValue = value });
            if (t.Double.Any(d => d < 0)) return;
            SendDesk(room, desk, ASS_ADD_DOUBLE_FINISH, new AddDoubleStruct { bDeskStation = (byte)t.Landlord, iValue = 0 });
            t.Flag = 0;
            t.Station = GameState.GS_PLAY_GAME;
            t.LastPlayer = t.Landlord;
            SendDesk(room, desk, ASS_GAME_PLAY, new BeginPlayStruct { iOutDeskStation = (byte)t.Landlord });
            Turn(room, desk, t.Landlord);
        }

        void ShowCard(RoomServer room, RoomServer.Desk desk, int seat, byte mutiple)
        {
            Table t = Get(desk);
            t.Ming[seat] = mutiple;
            ShowCardStruct show = HallServer.New<ShowCardStruct>();
            show.bDeskStation = (byte)seat;
            show.iCardCount = (byte)t.Hands[seat].Count;
            t.Hands[seat].CopyTo(show.iCardList);
            show.iValue = mutiple;
            SendDesk(room, desk, ASS_SHOW_CARD_RESULT, show);
        }

        void Turn(RoomServer room, RoomServer.Desk desk, int seat)
        {
            Table t = Get(desk);
            t.Turn = seat;
            Timeout(room, desk, seat, ThinkTime, () =>
            {
                // Answered for: the lowest card when leading, else a pass.
                List<byte> cards = t.Base.Count == 0 ? new List<byte> { t.Hands[seat].Last() } : new List<byte>();
                OutCard(room, desk, seat, cards);
            });
        }

        /// <summary>A play or a pass (no cards); two passes in a row give the last player a new round.</summary>
        void OutCard(RoomServer room, RoomServer.Desk desk, int seat, List<byte> cards)
        {
            Table t = Get(desk);
            if (cards.Count == 0 && t.Base.Count == 0) return;
            if (cards.Distinct().Count() != cards.Count || cards.Any(c => !t.Hands[seat].Contains(c))) return;
            t.Step++;
            foreach (byte c in cards) t.Hands[seat].Remove(c);
            t.DeskCards[seat] = cards;
            int next = Next(seat);
            OutCardMsg msg = HallServer.New<OutCardMsg>();
            msg.bDeskStation = (byte)seat;
            msg.iCardCount = (byte)cards.Count;
            cards.CopyTo(msg.iCardList);
            msg.iNextDeskStation = next;
            SendDesk(room, desk, ASS_OUT_CARD_RESULT, msg);
            if (cards.Count > 0)
            {
                t.Plays[seat]++;
                t.Base = cards;
                t.LastPlayer = seat;
                t.Passes = 0;
                if (IsBomb(cards) || IsRocket(cards))
                {
                    t.Bombs++;
                    t.BombsBy[seat]++;
                    SendDesk(room, desk, ASS_AWARD_POINT, new AwardPointStruct { bDeskStation = (byte)seat });
                }
                if (t.Hands[seat].Count == 0)
                {
                    End(room, desk, seat);
                    return;
                }
            }
            else if (++t.Passes == 2)
            {
                int step = t.Step;
                room.After(NewTurnSeconds, () =>
                {
                    if (t.Step != step || !desk.Playing) return;
                    NewTurn(room, desk);
                });
                return;
            }
            OutCardMsg nextMsg = HallServer.New<OutCardMsg>();
            nextMsg.iNextDeskStation = next;
            SendDesk(room, desk, ASS_OUT_CARD, nextMsg);
            Turn(room, desk, next);
        }

        void NewTurn(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            t.Base = new List<byte>();
            t.Passes = 0;
            foreach (List<byte> cards in t.DeskCards) cards.Clear();
            SendDesk(room, desk, ASS_ONE_TURN_OVER, null);
            SendDesk(room, desk, ASS_NEW_TURN, new NewTurnStruct { bDeskStation = (byte)t.LastPlayer });
            Turn(room, desk, t.LastPlayer);
        }

        /// <summary>The multiplier as the client adds it up (GameMutipleStruct), with the spring multiple.</summary>
        GameMutipleStruct Mutiple(Table t, int sprint)
        {
            GameMutipleStruct m = HallServer.New<GameMutipleStruct>();
            m.sBaseMutiple = 1;
            m.sBackCardMutiple = t.Landlord == 255 ? 1 : t.BackMutiple;
            m.sBombCount = t.Bombs;
            m.sSprintMutiple = sprint;
            m.sCardShapeMutiple = 100;
            for (int i = 0; i < 3; i++)
            {
                m.sAddGameMutiple[i] = (byte)Math.Max(0, t.Double[i]);
                m.sRobNtMutiple[i] = (byte)(t.Rob[i] == 3 ? 1 : 0);
                m.sMingPaiMutiple[i] = t.Ming[i];
            }
            return m;
        }

        /// <summary>
        /// The public multiple is base x back cards x 2^bombs x spring x 2^robs x the highest open hand;
        /// each farmer's points are that, doubled for the landlord's double and again for the farmer's.
        /// The landlord wins or loses the farmers' points together.
        /// </summary>
        public static long[] Points(GameMutipleStruct m, int landlord, int winner)
        {
            int mingMax = Math.Max(1, (int)m.sMingPaiMutiple.Max());
            long pub = (long)m.sBaseMutiple * m.sBackCardMutiple * (1L << m.sBombCount) * m.sSprintMutiple * m.sCardShapeMutiple / 100
                * (1L << m.sRobNtMutiple.Sum(r => r)) * mingMax;
            long[] points = new long[3];
            int sign = winner == landlord ? 1 : -1;
            for (int i = 0; i < 3; i++)
            {
                if (i == landlord) continue;
                long p = pub * (m.sAddGameMutiple[landlord] > 0 ? 2 : 1) * (m.sAddGameMutiple[i] > 0 ? 2 : 1);
                points[i] = -sign * p;
                points[landlord] += sign * p;
            }
            return points;
        }

        void End(RoomServer room, RoomServer.Desk desk, int winner)
        {
            Table t = Get(desk);
            bool landlordWins = winner == t.Landlord;
            bool spring = landlordWins ? Enumerable.Range(0, 3).Where(i => i != t.Landlord).All(i => t.Plays[i] == 0) : t.Plays[t.Landlord] == 1;
            GameEndStruct end = HallServer.New<GameEndStruct>();
            end.bFinishTask = 1;
            end.iUpGradeStation = (byte)t.Landlord;
            end.gameMutiple = Mutiple(t, spring ? 2 : 1);
            long[] points = Points(end.gameMutiple, t.Landlord, winner);
            Dictionary<int, long> money = new Dictionary<int, long>();
            for (int i = 0; i < 3; i++)
            {
                end.iUserCardCount[i] = (byte)t.Hands[i].Count;
                t.Hands[i].CopyTo(end.iUserCard, i * GameConst.PAI_COUNT);
                end.iTurePoint[i] = points[i];
                end.iChangeMoney[i] = points[i] * BasePoint;
                if (desk.Seats[i] != null) money[desk.Seats[i].UserID] = end.iChangeMoney[i];
                bool won = points[i] > 0;
                t.Wins[i] += won ? 1 : 0;
                t.Run[i] = won ? t.Run[i] + 1 : 0;
                t.BestRun[i] = Math.Max(t.BestRun[i], t.Run[i]);
                t.BestWin[i] = Math.Max(t.BestWin[i], end.iChangeMoney[i]);
                t.Total[i] += end.iChangeMoney[i];
            }
            t.Step++;
            t.Station = GameState.GS_WAIT_ARGEE;
            SendDesk(room, desk, ASS_CONTINUE_END, end);
            if (desk.PassWord != null && desk.Played + 1 >= desk.PlayCount)
            {
                CalculateBoard[] board = new CalculateBoard[3];
                long best = t.Total.Max();
                for (int i = 0; i < 3; i++)
                    board[i] = new CalculateBoard { bWinner = (byte)(t.Total[i] == best ? 1 : 0), iWinCount = t.Wins[i], iBombCount = t.BombsBy[i], iMaxContinueCount = t.BestRun[i], iMaxWinMoney = t.BestWin[i], i64WinMoney = t.Total[i] };
                SendDesk(room, desk, ASS_CALCULATE_BOARD, board);
            }
            room.EndGame(desk, money);
        }
        #endregion

        #region helpers
        /// <summary>Answers for a player who has not answered within the countdown and the grace (robots at once).</summary>
        void Timeout(RoomServer room, RoomServer.Desk desk, int seat, byte countdown, Action answer, bool stepped = true)
        {
            Table t = Get(desk);
            int step = t.Step, hand = t.Hand;
            RoomServer.Session s = desk.Seats[seat];
            float seconds = s != null && Robots.Contains(s.UserID) ? RobotSeconds : countdown + GraceSeconds;
            room.After(seconds, () =>
            {
                if (!desk.Playing || t.Hand != hand || (stepped && t.Step != step)) return;
                answer();
            });
        }

        void SendVipInfo(RoomServer room, RoomServer.Desk desk, RoomServer.Session user)
        {
            ClientPlat.VipDeskInfoResult info = HallServer.New<ClientPlat.VipDeskInfoResult>();
            info.byDeskIndex = (byte)desk.Index;
            info.iMasterID = desk.MasterID;
            sbyte[] pass = HNNetToolKit.Instance.StringToSbyteArray(desk.PassWord);
            Array.Copy(pass, info.szPassWord, pass.Length);
            info.iPlayCount = desk.PlayCount;
            room.Send(user, ClientPlat.MainId.MDM_GM_GAME_VIDEO, ClientPlat.Cmd.ASS_GR_REQ_VIDEO_INFO, 0, info);
            room.SendGame(user, ASS_REMAIN_JUSHU, BigEndian(desk.PlayCount - desk.Played - (desk.Playing ? 1 : 0)));
        }

        static byte[] BigEndian(int value) { return BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value)); }

        void Send(RoomServer room, RoomServer.Session s, uint ass, object body)
        {
            if (inGame.Contains(s.Connection)) room.SendGame(s, ass, body);
        }

        void SendDesk(RoomServer room, RoomServer.Desk desk, uint ass, object body)
        {
            foreach (RoomServer.Session s in desk.Users.ToArray()) Send(room, s, ass, body);
        }

        static T Read<T>(byte[] body) { return (T)HNNetToolKit.Instance.BytesToStruct(body, typeof(T)); }
        #endregion
    }
}
