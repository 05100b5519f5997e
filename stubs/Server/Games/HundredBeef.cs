// Stand-in for the 百人牛牛 (HundredBeef, NameID 11100500) game server: the room's game hook. Each desk
// runs rounds on a timer while someone sits: free (banker change), betting, dice and open cards (a
// seeded shuffle, five hands of five, the bull rules), result and settlement; banker apply/quit,
// the super user's per-area win/lose, the jackpot notice and the in-game bank (main id MDM_BANK).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ClientPlat;
using HundredBeef;
using Protocol;
using Tools;

namespace Server
{
    public class HundredBeefGame : IRoomGame, IRoomBank
    {
        /// <summary>Phase lengths in seconds; DicTime is the dice before the cards open.</summary>
        public float FreeTime = 5, XiaZhuTime = 10, DicTime = 2, KaiPaiTime = 6, ResultTime = 5;
        public long ShangZhuangLimit = 5000;
        /// <summary>A player's limit for a round; the money left must also cover the largest multiple.</summary>
        public long MaxNote = 1000000;
        public long RectNoteMax = 100000000;
        public long[] ChoumaValue = { 100, 1000, 10000, 100000, 1000000, 5000000 };
        /// <summary>Multiple of each shape, 没牛 to 牛牛; the largest is bMaxBase.</summary>
        public byte[] CardShapeBase = { 1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 3 };
        /// <summary>A winning area with at least this shape pays its betters the win again as a jackpot.</summary>
        public int AwardShape = (int)PaiShape.EBCT_TYPE_BULL_joker;
        public int Seed = 1;
        /// <summary>User ids flagged as super users.</summary>
        public readonly HashSet<int> SuperUsers = new HashSet<int> { HallServer.SuperUserID };

        class Table
        {
            public bool Running;
            public GameState State = GameState.GS_FREE;
            public DateTime PhaseEnd;
            public Random Random;
            public int Nt = -1;
            public int NtCount;
            public long NtWin;
            public bool NtQuit;
            public readonly List<int> WaitList = new List<int>();
            public int GameBeen, GameCount;
            public readonly Dictionary<RoomServer.Session, long[]> Bets = new Dictionary<RoomServer.Session, long[]>();
            public long[] AreaBets = new long[4];
            public int[] Control = new int[4];
            public byte[] Cards = new byte[25];
            public int[] Shapes = new int[5];
            public int[] Points = new int[4];
            public readonly Dictionary<RoomServer.Session, long> Fen = new Dictionary<RoomServer.Session, long>();
            public long ZhuangFen, XianFen;
            /// <summary>The last 72 rounds, the latest first: per area 1 win, -1 lose.</summary>
            public readonly List<sbyte[]> Road = new List<sbyte[]>();
        }

        readonly Dictionary<RoomServer.Desk, Table> tables = new Dictionary<RoomServer.Desk, Table>();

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

        static T Read<T>(byte[] data)
        {
            return (T)HNNetToolKit.Instance.BytesToStruct(data, typeof(T));
        }

        static int Sec(float seconds)
        {
            return (int)Math.Ceiling(seconds);
        }

        #region hook
        public byte Station(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            if (!t.Running)
            {
                // The first round begins after the game info and station have gone out.
                t.Running = true;
                room.After(0f, () => Free(room, desk));
            }
            return (byte)t.State;
        }

        /// <summary>The snapshot of the phase; a super user hears it after the station.</summary>
        public byte[] StationData(RoomServer room, RoomServer.Desk desk, RoomServer.Session user)
        {
            Table t = Get(desk);
            if (SuperUsers.Contains(user.UserID))
            {
                TagSuperUser super = new TagSuperUser { byStation = (byte)user.Seat, bIsSuper = 1 };
                room.After(0f, () => room.SendGame(user, (uint)GameCommonDefine.GAMEMESSAGE.SUB_GM_SUPER_USER_RESP, super));
            }
            switch (t.State)
            {
                case GameState.GS_BET: return Station<TagGameStation_Bet>(t, user);
                case GameState.GS_SEND_CARD: return Station<TagGameStation_OpenCard>(t, user);
                case GameState.GS_PLAY_GAME: return Station<TagGameStation_ShowResult>(t, user);
                default: return Station<TagGameStation_Base>(t, user);
            }
        }

        /// <summary>The four station structs share their field names: each gets those it has.</summary>
        byte[] Station<T>(Table t, RoomServer.Session user) where T : new()
        {
            object o = HallServer.New<T>();
            long fen;
            t.Fen.TryGetValue(user, out fen);
            Set(o, "byGameStaion", (byte)t.State);
            Set(o, "bMaxBase", CardShapeBase.Max());
            Set(o, "bCardShapeBase", CardShapeBase);
            Set(o, "iXiaZhuTime", Sec(XiaZhuTime));
            Set(o, "iKaiPaiTime", Sec(KaiPaiTime));
            Set(o, "iFreeTime", Sec(FreeTime));
            Set(o, "iRemaindTime", Math.Max(0, (int)Math.Ceiling((t.PhaseEnd - DateTime.Now).TotalSeconds)));
            Set(o, "iNowNtStation", t.Nt);
            Set(o, "iGameBeen", t.GameBeen);
            Set(o, "iZhuangBaShu", t.NtCount);
            Set(o, "iGameCount", t.GameCount);
            Set(o, "i64NtWin", t.NtWin);
            Set(o, "iResultInfo", Road(t));
            Set(o, "idzhuangstation", List(t));
            Set(o, "i64ShangZhuangLimit", ShangZhuangLimit);
            Set(o, "i64MaxNote", Remaining(t, user));
            Set(o, "i64RectNoteMax", new[] { RectNoteMax, RectNoteMax, RectNoteMax, RectNoteMax });
            Set(o, "i64ChoumaValue", ChoumaValue);
            Set(o, "iZhongZhu", t.AreaBets.Sum());
            Set(o, "iQuYuZhu", t.AreaBets);
            Set(o, "iQuYuZhuTrue", t.AreaBets);
            Set(o, "iMyZhu", BetsOf(t, user));
            Set(o, "byCard", t.Cards);
            Set(o, "byCardCount", new byte[] { 5, 5, 5, 5, 5 });
            Set(o, "iComputePoint", t.Points);
            Set(o, "iZhuangFen", t.ZhuangFen);
            Set(o, "iXianFen", t.XianFen);
            Set(o, "iUserFen", fen);
            return HNNetToolKit.Instance.StructToBytes(o);
        }

        static void Set(object o, string name, object value)
        {
            FieldInfo f = o.GetType().GetField(name);
            if (f != null) f.SetValue(o, value);
        }

        public void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body)
        {
            RoomServer.Desk desk = room.Desks[user.DeskNo];
            Table t = Get(desk);
            switch ((GameCommonDefine.GAMEMESSAGE)assID)
            {
                case GameCommonDefine.GAMEMESSAGE.SUB_C_PLACE_JETTON:
                    Bet(room, desk, t, user, Read<TagXiaZhu>(body));
                    break;
                case GameCommonDefine.GAMEMESSAGE.SUB_C_APPLY_NT:
                    ApplyNt(room, desk, t, user, Read<SHANG_ZHUANG>(body).shang == 1);
                    break;
                case GameCommonDefine.GAMEMESSAGE.SUB_GM_SUPER_USER_SET:
                    TagSuperSet set = Read<TagSuperSet>(body);
                    set.byStation = (byte)user.Seat;
                    set.bSuccesse = (byte)(SuperUsers.Contains(user.UserID) && t.State == GameState.GS_BET ? 1 : 0);
                    if (set.bSuccesse == 1) t.Control = set.iAreaContrl;
                    room.SendGame(user, (uint)GameCommonDefine.GAMEMESSAGE.SUB_GM_SUPER_USER_SET, set);
                    break;
            }
        }

        /// <summary>HundredBeef runs its own rounds; the room's agree/begin is not used.</summary>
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
            room.After(seconds, () =>
            {
                // Nobody left at the desk: the rounds stop until someone asks for the game again.
                if (!desk.Users.Any()) t.Running = false;
                else next();
            });
        }

        //空闲：换庄，清下注，等待开始
        void Free(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            RoomServer.Session nt = t.Nt < 0 ? null : desk.Seats[t.Nt];
            if (t.Nt >= 0 && (t.NtQuit || nt == null || nt.User.i64Money < ShangZhuangLimit)) t.Nt = -1;
            while (t.Nt < 0 && t.WaitList.Count > 0)
            {
                int seat = t.WaitList[0];
                t.WaitList.RemoveAt(0);
                RoomServer.Session s = desk.Seats[seat];
                if (s == null || s.User.i64Money < ShangZhuangLimit) continue;
                t.Nt = seat;
                t.NtCount = 0;
                t.NtWin = 0;
                t.NtQuit = false;
                t.GameBeen++;
                room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_CHANGE_BANKER, 0, BitConverter.GetBytes(t.Nt));
            }
            if (t.Nt < 0) t.NtCount = 0;
            t.Bets.Clear();
            t.AreaBets = new long[4];
            t.Control = new int[4];
            DENG_DAI dengDai = new DENG_DAI { dzhuangstation = List(t), iZhuangBaShu = t.NtCount, iZhuang = t.Nt, iNtWin = t.NtWin };
            room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_GAME_FREE, 0, dengDai);
            Phase(room, desk, GameState.GS_FREE, FreeTime, () => Begin(room, desk));
        }

        //开始下注
        void Begin(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            t.GameCount++;
            if (t.Nt >= 0) t.NtCount++;
            t.State = GameState.GS_BET;
            RoomServer.Session nt = t.Nt < 0 ? null : desk.Seats[t.Nt];
            foreach (RoomServer.Session s in desk.Users.ToArray())
            {
                BEGIN_DATA begin = HallServer.New<BEGIN_DATA>();
                begin.iNTdata = new long[] { t.Nt, nt == null ? 0 : nt.User.i64Money, t.NtWin, t.NtCount };
                begin.iShangZhuangLimit = ShangZhuangLimit;
                begin.iMaxZhu = Remaining(t, s);
                begin.i64ChoumaValue = ChoumaValue;
                begin.iNTlist = List(t);
                begin.iGameBeen = t.GameBeen;
                begin.iZhuangBaShu = t.NtCount;
                begin.iNowNtStation = t.Nt;
                begin.iGameCount = t.GameCount;
                begin.iXiaZhuTime = Sec(XiaZhuTime);
                begin.iKaiPaiTime = Sec(KaiPaiTime);
                begin.iFreeTime = Sec(FreeTime);
                room.SendGame(s, (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_GAME_BEGIN, begin);
            }
            Phase(room, desk, GameState.GS_BET, XiaZhuTime, () => Dice(room, desk));
        }

        //摇骰子定发牌位置，发牌
        void Dice(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_SEND_POSITION, 0, BitConverter.GetBytes(t.Random.Next(2, 13)));
            Deal(t);
            Phase(room, desk, GameState.GS_SEND_CARD, DicTime, () => Open(room, desk));
        }

        //开牌
        void Open(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            KAI_PAI kaiPai = new KAI_PAI { pai = t.Cards, paiShape = t.Shapes, iCardCount = new[] { 5, 5, 5, 5, 5 }, iComputePoint = t.Points };
            room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_GAME_END, 0, kaiPai);
            Phase(room, desk, GameState.GS_SEND_CARD, KaiPaiTime, () => Result(room, desk));
        }

        //结算：区域赢按区域牌型的倍数赔，输按庄家牌型的倍数收
        void Result(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            RoomServer.Session nt = t.Nt < 0 ? null : desk.Seats[t.Nt];
            t.Fen.Clear();
            t.XianFen = 0;
            List<AwardInfo> awards = new List<AwardInfo>();
            foreach (KeyValuePair<RoomServer.Session, long[]> bet in t.Bets)
            {
                long fen = 0, award = 0;
                for (int i = 0; i < 4; i++)
                {
                    fen += bet.Value[i] * t.Points[i];
                    if (t.Points[i] > 0 && t.Shapes[i + 1] >= AwardShape) award += bet.Value[i] * t.Points[i];
                }
                t.Fen[bet.Key] = fen;
                t.XianFen += fen;
                if (award > 0) awards.Add(new AwardInfo { iUser_Id = bet.Key.Seat, iAwardMoney = award });
            }
            t.ZhuangFen = -t.XianFen;
            if (nt != null)
            {
                t.Fen[nt] = t.ZhuangFen;
                t.NtWin += t.ZhuangFen;
            }
            sbyte[] road = new sbyte[4];
            for (int i = 0; i < 4; i++) road[i] = (sbyte)(t.Points[i] > 0 ? 1 : -1);
            t.Road.Insert(0, road);
            if (t.Road.Count > GameConst.gameSaveCount) t.Road.RemoveAt(t.Road.Count - 1);
            foreach (KeyValuePair<RoomServer.Session, long> fen in t.Fen) if (fen.Value != 0) room.AddMoney(fen.Key, fen.Value);
            if (t.Fen.Count > 0) room.RecordVipGame(desk, t.Fen.ToDictionary(f => f.Key.UserID, f => f.Value));

            byte[] noteInfo = new byte[288];
            for (int i = 0; i < 4; i++) noteInfo[i] = (byte)(t.Points[i] > 0 ? 1 : 0);
            foreach (RoomServer.Session s in desk.Users.ToArray())
            {
                long fen;
                t.Fen.TryGetValue(s, out fen);
                long[] mine = BetsOf(t, s);
                tagResult result = HallServer.New<tagResult>();
                result.byNoteInfo = noteInfo;
                result.iResultInfo = Road(t);
                result.iZhuangFen = t.ZhuangFen;
                result.iXianFen = t.XianFen;
                result.iUserFen = fen;
                result.iNtWin = t.NtWin;
                for (int i = 0; i < 4; i++) result.iGradeInfo[i] = mine[i] * t.Points[i];
                room.SendGame(s, (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_GAME_RESULT, result);
            }
            foreach (AwardInfo award in awards)
            {
                RoomServer.Session s = desk.Seats[award.iUser_Id];
                if (s != null) room.AddMoney(s, award.iAwardMoney);
                room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_PALY_AWARD, 0, award);
            }
            Phase(room, desk, GameState.GS_PLAY_GAME, ResultTime, () => Free(room, desk));
        }
        #endregion

        #region requests
        long[] BetsOf(Table t, RoomServer.Session s)
        {
            long[] bets;
            return t.Bets.TryGetValue(s, out bets) ? bets : new long[4];
        }

        /// <summary>What a player may still bet this round.</summary>
        long Remaining(Table t, RoomServer.Session s)
        {
            long limit = Math.Min(MaxNote, s.User.i64Money / CardShapeBase.Max());
            return Math.Max(0, limit - BetsOf(t, s).Sum());
        }

        //下注：超过上限的一注只告诉下注的人；下成的告诉桌上每个人，各带自己的剩余上限
        void Bet(RoomServer room, RoomServer.Desk desk, Table t, RoomServer.Session user, TagXiaZhu bet)
        {
            if (t.State != GameState.GS_BET || user.Seat == t.Nt || bet.iBetArea < 0 || bet.iBetArea > 3 || bet.iChouMaType < 0 || bet.iChouMaType >= ChoumaValue.Length) return;
            long money = ChoumaValue[bet.iChouMaType];
            TagXiaZhu xiaZhu = HallServer.New<TagXiaZhu>();
            xiaZhu.byStation = (byte)user.Seat;
            xiaZhu.bIsAi = bet.bIsAi;
            xiaZhu.iBetArea = bet.iBetArea;
            xiaZhu.iChouMaType = bet.iChouMaType;
            xiaZhu.iMoney = (int)money;
            if (money > Remaining(t, user) || t.AreaBets[bet.iBetArea] + money > RectNoteMax)
            {
                xiaZhu.bReachMax = 1;
                xiaZhu.iMaxZhu = Remaining(t, user);
                room.SendGame(user, (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_PLACE_JETTON, xiaZhu);
                return;
            }
            if (!t.Bets.ContainsKey(user)) t.Bets[user] = new long[4];
            long[] mine = t.Bets[user];
            mine[bet.iBetArea] += money;
            t.AreaBets[bet.iBetArea] += money;
            xiaZhu.iZhongZhu = t.AreaBets.Sum();
            xiaZhu.iUserXiaZhu = new[] { mine[0], mine[1], mine[2], mine[3], mine.Sum() };
            xiaZhu.iQuYuZhu = t.AreaBets;
            xiaZhu.iQuYuZhuTrue = t.AreaBets;
            foreach (RoomServer.Session s in desk.Users.ToArray())
            {
                xiaZhu.iMaxZhu = Remaining(t, s);
                room.SendGame(s, (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_PLACE_JETTON, xiaZhu);
            }
        }

        //上庄排队、下庄（庄家这一局结束后下庄）
        void ApplyNt(RoomServer room, RoomServer.Desk desk, Table t, RoomServer.Session user, bool shang)
        {
            bool success;
            if (shang)
            {
                success = user.User.i64Money >= ShangZhuangLimit && user.Seat != t.Nt && !t.WaitList.Contains(user.Seat);
                if (success) t.WaitList.Add(user.Seat);
            }
            else
            {
                success = user.Seat == t.Nt || t.WaitList.Remove(user.Seat);
                if (user.Seat == t.Nt) t.NtQuit = true;
            }
            SHANG_ZHUANG list = new SHANG_ZHUANG { station = user.Seat, shang = (byte)(shang ? 1 : 0), dzhuangstation = List(t), success = (byte)(success ? 1 : 0) };
            room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)GameCommonDefine.GAMEMESSAGE.SUB_S_USER_UP_LIST, 0, list);
        }

        /// <summary>The in-game bank: open, deposit (check in), withdraw (check out), each answered with both balances (unchanged when refused).</summary>
        public void OnBankMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body)
        {
            long count = 0;
            switch ((GameCommonDefine.MDM_GM_Bank)assID)
            {
                case GameCommonDefine.MDM_GM_Bank.ASS_GM_CHECK_IN:
                    count = Read<MSG_GR_CheckIn>(body).i64Count;
                    if (count <= 0 || count > user.User.i64Money) count = 0;
                    break;
                case GameCommonDefine.MDM_GM_Bank.ASS_GM_CHECK_OUT:
                    count = -Read<MSG_GR_CheckOut>(body).i64Count;
                    if (count >= 0 || -count > user.User.i64Bank) count = 0;
                    break;
                case GameCommonDefine.MDM_GM_Bank.ASS_GM_OPEN_BANK:
                    break;
                default:
                    return;
            }
            if (count != 0)
            {
                room.AddMoney(user, -count);
                user.User.i64Bank += count;
                user.Account.Bank = user.User.i64Bank;
            }
            MSG_GR_Check check = new MSG_GR_Check { dwUserID = user.UserID, moneyInRoom = user.User.i64Money, moneyInBank = user.User.i64Bank };
            room.Send(user, MainId.MDM_BANK, assID, 0, check);
        }
        #endregion

        #region cards
        /// <summary>Seats waiting to be banker, in order, -1 after the last.</summary>
        static short[] List(Table t)
        {
            short[] list = Enumerable.Repeat((short)-1, 362).ToArray();
            for (int i = 0; i < t.WaitList.Count; i++) list[i] = (short)t.WaitList[i];
            return list;
        }

        static sbyte[] Road(Table t)
        {
            sbyte[] info = new sbyte[288];
            for (int i = 0; i < t.Road.Count; i++) Array.Copy(t.Road[i], 0, info, i * 4, 4);
            return info;
        }

        /// <summary>Five hands of five from a shuffled deck (hand 0 the banker); a super user's control is met when it can be.</summary>
        void Deal(Table t)
        {
            for (int tries = 0; tries < 1000; tries++)
            {
                byte[] deck = new byte[52];
                for (int i = 0; i < 52; i++) deck[i] = (byte)((i / 13) << 4 | (i % 13 + 1));
                for (int i = 51; i > 0; i--)
                {
                    int j = t.Random.Next(i + 1);
                    byte x = deck[i]; deck[i] = deck[j]; deck[j] = x;
                }
                Array.Copy(deck, t.Cards, 25);
                for (int h = 0; h < 5; h++) t.Shapes[h] = Shape(t.Cards.Skip(h * 5).Take(5).ToArray());
                bool met = true;
                for (int i = 0; i < 4; i++)
                {
                    bool win = Wins(t, i + 1);
                    t.Points[i] = win ? CardShapeBase[t.Shapes[i + 1] - 1000] : -CardShapeBase[t.Shapes[0] - 1000];
                    if (t.Control[i] != 0 && win != t.Control[i] > 0) met = false;
                }
                if (met) return;
            }
        }

        /// <summary>牛: three cards (A 1, J Q K 10) summing to a multiple of ten, the other two's sum mod ten the point, 0 牛牛.</summary>
        public static int Shape(byte[] hand)
        {
            int[] p = hand.Select(c => Math.Min(c & 0x0F, 10)).ToArray();
            for (int i = 0; i < 5; i++)
                for (int j = i + 1; j < 5; j++)
                    for (int k = j + 1; k < 5; k++)
                        if ((p[i] + p[j] + p[k]) % 10 == 0)
                        {
                            int point = p.Sum() % 10;
                            return point == 0 ? (int)PaiShape.EBCT_TYPE_BULL_joker : (int)PaiShape.EBCT_TYPE_NO_POINT + point;
                        }
            return (int)PaiShape.EBCT_TYPE_NO_POINT;
        }

        /// <summary>A hand beats the banker with a higher shape, or the same shape and a higher top card (point, then suit).</summary>
        static bool Wins(Table t, int hand)
        {
            if (t.Shapes[hand] != t.Shapes[0]) return t.Shapes[hand] > t.Shapes[0];
            return Top(t.Cards, hand) > Top(t.Cards, 0);
        }

        static int Top(byte[] cards, int hand)
        {
            return cards.Skip(hand * 5).Take(5).Max(c => (c & 0x0F) * 4 + (c >> 4));
        }
        #endregion
    }
}
