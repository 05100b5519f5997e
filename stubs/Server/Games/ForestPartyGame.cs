// Stand-in for the 森林舞会 (ForestPartyGame, 六狮王朝, NameID 41000100) game server: the room's game
// hook. Each desk runs rounds on a timer while someone sits: betting, the draw (a seeded random ring
// stop and pointer, or the super user's preset), settlement in chips, then the next round with new
// lamp colours and odds. Chips are bought with and sold for the room money.
using System;
using System.Collections.Generic;
using System.Linq;
using ClientPlat;
using ForestPartyGame;

namespace Server
{
    public class ForestPartyRoomGame : IRoomGame, IRoomLeave
    {
        /// <summary>Real seconds per round second: tests shorten the round.</summary>
        public float TimeScale = 1f;
        /// <summary>Phase lengths in round seconds; the play time follows the client's draw (see PlaySeconds).</summary>
        public int BetTime = 20, ResultTime = 5, BeginTime = 5, Grace = 3;
        /// <summary>The client's own phase times (ReceiveData): game type, spin, look at, move to the centre, lamp count.</summary>
        public const int ShowGameTypeTime = 2, RotationTime = 10, LookAtAnimalTime = 3, MoveToCenterTime = 2, ShowSendLightNumTime = 2;
        public int AreaLimit = 10000, Rate = 1;
        public int[] NoteValue = { 1, 10, 50, 100, 500 };
        public int Seed = 1;
        /// <summary>User ids flagged as super users.</summary>
        public readonly HashSet<int> SuperUsers = new HashSet<int> { HallServer.SuperUserID };
        public long Jackpot;
        public int Attenuation;

        /// <summary>Odds per area (rabbit, monkey, panda, lion; red, green, yellow each; then 庄, 和, 闲): the tables take turns, one a round.</summary>
        public static readonly int[][] Odds =
        {
            new[] { 12, 8, 6, 15, 10, 8, 25, 17, 12, 46, 30, 23, 2, 8, 2 },
            new[] { 10, 7, 5, 14, 9, 7, 23, 15, 11, 40, 27, 20, 2, 8, 2 },
        };

        class Table
        {
            public bool Running;
            public int Round;
            public SeverGameState State = SeverGameState.GS_WAIT_NEXT;
            public DateTime PhaseStart, PhaseEnd;
            public Random Random;
            public byte[] Animals = new byte[24];
            public byte[] Colors = new byte[24];
            public int[] Multiply;
            public readonly Dictionary<RoomServer.Session, int[]> Bets = new Dictionary<RoomServer.Session, int[]>();
            public readonly HashSet<RoomServer.Session> Submitted = new HashSet<RoomServer.Session>();
            /// <summary>User ids betting in this bet phase; those given its station again, whose restarted client first sends the bets it had.</summary>
            public readonly HashSet<int> Betting = new HashSet<int>(), Restarted = new HashSet<int>();
            public T_SC_Result Result;
            public int[] WinAreas;
            public readonly List<THistory> History = new List<THistory>();
            public C_S_SuperControlData? Preset;
        }

        readonly Dictionary<RoomServer.Desk, Table> tables = new Dictionary<RoomServer.Desk, Table>();
        /// <summary>Chips by user id, with the user's last session (sold back when the user leaves the desk, or at the next round when its connection dropped and it is not back).</summary>
        readonly Dictionary<int, long> chips = new Dictionary<int, long>();
        readonly Dictionary<int, RoomServer.Session> owners = new Dictionary<int, RoomServer.Session>();

        Table Get(RoomServer.Desk desk)
        {
            Table t;
            if (!tables.TryGetValue(desk, out t))
            {
                t = new Table { Random = new Random(Seed + desk.Index) };
                tables[desk] = t;
                // 6 of each animal and 8 of each colour around the ring
                t.Animals = Enumerable.Range(0, 24).Select(i => (byte)(i % 4 + 1)).OrderBy(x => t.Random.Next()).ToArray();
                t.Colors = Shuffle(t.Random);
                t.Multiply = Odds[0];
            }
            return t;
        }

        static byte[] Shuffle(Random random)
        {
            byte[] colors = { (byte)ColorType.red, (byte)ColorType.green, (byte)ColorType.yellow };
            return Enumerable.Range(0, 24).Select(i => colors[i % 3]).OrderBy(x => random.Next()).ToArray();
        }

        /// <summary>The desk's phase, as the station reports it.</summary>
        public SeverGameState State(RoomServer.Desk desk)
        {
            Table t;
            return tables.TryGetValue(desk, out t) ? t.State : SeverGameState.GS_WAIT_SETGAME;
        }

        long Chips(RoomServer.Session s)
        {
            long c;
            return chips.TryGetValue(s.UserID, out c) ? c : 0;
        }

        void SetChips(RoomServer.Session s, long value)
        {
            chips[s.UserID] = value;
            owners[s.UserID] = s;
        }

        #region hook
        public byte Station(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            if (!t.Running)
            {
                t.Running = true;
                StartBet(room, desk, false);
            }
            return (byte)t.State;
        }

        public byte[] StationData(RoomServer room, RoomServer.Desk desk, RoomServer.Session user)
        {
            Table t = Get(desk);
            // before the station (after the game info): the super flag, which the bet phase reads, and the user's chips and gold
            if (SuperUsers.Contains(user.UserID)) room.SendGame(user, (uint)MsgID.S_C_IS_SUPERCLIENT, new T_S_C_IsSuper { bFlag = 1 });
            room.SendGame(user, (uint)MsgID.S_C_EXCHANGE_RESULT, new T_CSC_Exchange_Result { CurruntChip = Chips(user), CurruntGold = user.User.i64Money });
            int remain = Math.Max(0, (int)Math.Ceiling((t.PhaseEnd - DateTime.Now).TotalSeconds / TimeScale));
            // bets and chips belong to the user: one back on a new connection takes them over
            RoomServer.Session old = t.Bets.Keys.FirstOrDefault(k => k.UserID == user.UserID && k != user);
            if (old != null)
            {
                t.Bets[user] = t.Bets[old];
                t.Bets.Remove(old);
            }
            if (owners.ContainsKey(user.UserID)) owners[user.UserID] = user;
            // a user who (re)joins before the draw bets again: the round waits for that package
            t.Submitted.RemoveWhere(u => u.UserID == user.UserID);
            if (t.State == SeverGameState.GS_BET && !t.Betting.Add(user.UserID)) t.Restarted.Add(user.UserID);
            switch (t.State)
            {
                case SeverGameState.GS_BET:
                    return Bytes(new T_SC_GameBetStation { baseinfo = Base(t, remain) });
                case SeverGameState.GS_COLLECTION_BET:
                    return Bytes(new T_SC_GameBetStation { baseinfo = Base(t, 0) });
                case SeverGameState.GS_PLAY_GAME:
                    T_SC_GameStationBase info = Base(t, remain);
                    if (t.Result.bySetpType == (byte)GameType.GS_CHILD_SEND_LAMP)
                    {
                        // the number spin, then one band a lamp: rotations left (this one included), time left in it
                        int elapsed = PlaySeconds(t.Result) - remain;
                        int spin = ShowGameTypeTime + RotationTime, lamp = ShowSendLightNumTime + RotationTime + BeginTime;
                        info.byRunRound = (byte)(elapsed < spin ? 255 : t.Result.bySelectNum - (elapsed - spin) / lamp);
                        info.byRunRestTime = (byte)(elapsed < spin ? spin - elapsed : lamp - (elapsed - spin) % lamp);
                    }
                    int[] mine;
                    if (!t.Bets.TryGetValue(user, out mine)) mine = new int[16];
                    return Bytes(new T_SC_GamePlayStation { baseinfo = info, result = t.Result, iOwnNotes = mine });
                default:
                    // waiting: the client bets until the next betting ends
                    return Bytes(Base(t, remain + BetTime));
            }
        }

        public void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body)
        {
            RoomServer.Desk desk = room.Desks[user.DeskNo];
            Table t = Get(desk);
            switch (assID)
            {
                case ProtocolDefine.ASS_XIAZHU:
                    Bet(room, desk, t, user, Read<T_CS_BetPackage>(body));
                    break;
                case ProtocolDefine.ASS_EXCHANGE:
                    Exchange(room, user, Read<T_CSC_Exchange>(body).iNote);
                    break;
                case ProtocolDefine.T_C_S_SUPERCONTROL:
                    // the panel (ChaoDuan) sends C_S_SuperControlData; any other size is refused with error 1
                    room.SendGame(user, (uint)MsgID.S_C_SUPER_SET, SuperSet(t, user, body));
                    break;
                case ProtocolDefine.C_S_SET_JACKPOTS:
                    C_S_Jackpots set = Read<C_S_Jackpots>(body);
                    bool ok = SuperUsers.Contains(user.UserID) && set.i64Jackpots >= 0 && set.iAttenuation >= 0;
                    if (ok)
                    {
                        Jackpot = set.i64Jackpots;
                        Attenuation = set.iAttenuation;
                    }
                    room.SendGame(user, (uint)MsgID.S_C_SET_JACKPOTS_RESULT, new S_C_JackpotsResult { bSuccess = (byte)(ok ? 1 : 0), iError = ok ? 0 : 4 });
                    break;
                case (uint)ProtocolDefine.C_S_GET_USER_BET_MONEY:
                    if (!SuperUsers.Contains(user.UserID)) break;
                    C_S_SuperGetAllUserMoney get = Read<C_S_SuperGetAllUserMoney>(body);
                    room.SendGame(user, (uint)MsgID.S_C_GET_USER_BET_MONEY_RESULT, new S_C_SuperGetAllUserMoneyResult { i64Money = OtherBets(t, get.byGetMode, get.byDeskStation) });
                    break;
                case ProtocolDefine.C_S_GET_ALL_INFOR:
                    C_S_GetAllInfor info = Read<C_S_GetAllInfor>(body);
                    if (!SuperUsers.Contains(user.UserID) || info.bOpenSuperFlag != 1) break;
                    room.SendGame(user, (uint)MsgID.S_C_GET_INFO_RESULT, new S_C_GetAllInforResult { i64Money = OtherBets(t, info.byGetMode, 255), i64Jackpots = Jackpot, iAttenuation = Attenuation });
                    break;
            }
        }

        /// <summary>A player leaving the desk gets its chips back as room money.</summary>
        public void OnLeave(RoomServer room, RoomServer.Desk desk, RoomServer.Session user)
        {
            if (Chips(user) <= 0) return;
            room.AddMoney(user, Chips(user) * Rate);
            SetChips(user, 0);
        }

        /// <summary>The game runs its own rounds; the room's agree/begin is not used.</summary>
        public void OnGameBegin(RoomServer room, RoomServer.Desk desk)
        {
        }
        #endregion

        #region round
        void Phase(RoomServer room, Table t, SeverGameState state, int seconds, Action next)
        {
            int round = t.Round;
            t.State = state;
            t.PhaseStart = DateTime.Now;
            t.PhaseEnd = t.PhaseStart.AddSeconds(seconds * TimeScale);
            room.After(seconds * TimeScale, () => { if (t.Round == round && t.State == state) next(); });
        }

        //新的一局：掉线未回的玩家筹码换回金币，换倍率，通知下注
        void StartBet(RoomServer room, RoomServer.Desk desk, bool notify)
        {
            Table t = Get(desk);
            foreach (int id in chips.Keys.ToArray())
            {
                RoomServer.Session s = owners[id];
                if (chips[id] > 0 && !room.Desks.Any(d => d.Users.Any(u => u.UserID == id)))
                {
                    room.AddMoney(s, chips[id] * Rate);
                    chips[id] = 0;
                }
            }
            if (!desk.Users.Any())
            {
                t.Running = false;
                return;
            }
            t.Round++;
            t.Bets.Clear();
            t.Submitted.Clear();
            t.Betting.Clear();
            t.Restarted.Clear();
            if (notify) t.Betting.UnionWith(desk.Users.Select(u => u.UserID));
            int[] multiply = Odds[(t.Round - 1) % Odds.Length];
            if (notify && multiply != t.Multiply) room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)MsgID.C_S_Rate, 0, new S_C_The_Multiply { iMultiply = multiply });
            t.Multiply = multiply;
            if (notify) room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)MsgID.S_C_DROP_BET_MONEY_MSG, 0, new T_SC_NoticBetMsg { byDesk = (byte)desk.Index });
            Phase(room, t, SeverGameState.GS_BET, BetTime, () => Collect(room, desk));
        }

        //下注结束：等每个玩家提交下注，最多 Grace 秒
        void Collect(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            if (desk.Users.All(u => t.Submitted.Contains(u)))
            {
                Draw(room, desk);
                return;
            }
            Phase(room, t, SeverGameState.GS_COLLECTION_BET, Grace, () => Draw(room, desk));
        }

        //开奖
        void Draw(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            t.Result = Result(t, out t.WinAreas);
            t.Preset = null;
            room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, (uint)MsgID.S_C_GAMR_RESULT, 0, t.Result);
            Phase(room, t, SeverGameState.GS_PLAY_GAME, PlaySeconds(t.Result), () => Settle(room, desk));
        }

        //结算：按赔率返还筹码，彩金分给中奖的玩家，记录，下一局的灯和动物
        void Settle(RoomServer room, RoomServer.Desk desk)
        {
            Table t = Get(desk);
            T_SC_Result r = t.Result;
            Dictionary<RoomServer.Session, long> wins = t.Bets.ToDictionary(b => b.Key, b => Payout(b.Value, t.WinAreas, t.Multiply, r.byMultiple));
            if (r.bySetpType == (byte)GameType.GS_CHILD_HANDSEL)
            {
                long winning = t.Bets.Sum(b => (long)b.Value[t.WinAreas[0]]);
                foreach (KeyValuePair<RoomServer.Session, int[]> b in t.Bets.Where(b => b.Value[t.WinAreas[0]] > 0).ToArray())
                {
                    wins[b.Key] += Jackpot * b.Value[t.WinAreas[0]] / winning;
                }
                if (winning > 0) Jackpot = 0;
            }
            Jackpot = Math.Max(0, Jackpot - Attenuation);
            int rotations = r.bySetpType == (byte)GameType.GS_CHILD_SEND_LAMP ? r.bySelectNum : 1;
            for (int i = 0; i < rotations; i++)
            {
                t.History.Insert(0, new THistory { byHistoryPic = (byte)Toolkit.Instance.ToAreaCode((Animal)r.byResultAnimal[i], (ColorType)r.byResultColor[i]), byMultiple = r.byMultiple, byChildStep = r.bySetpType, byBankerEquAndFreeHome = r.byBankerEquAndFreeHome });
            }
            if (t.History.Count > 10) t.History.RemoveRange(10, t.History.Count - 10);
            int k = r.byStopRunAinamalNum[rotations - 1];
            t.Animals = Enumerable.Range(0, 24).Select(p => AnimalAt(t, p, k)).ToArray();
            t.Colors = Shuffle(t.Random);
            foreach (KeyValuePair<RoomServer.Session, long> win in wins) SetChips(win.Key, Chips(win.Key) + win.Value);
            foreach (RoomServer.Session s in desk.Users.ToArray())
            {
                int[] bets;
                long win;
                t.Bets.TryGetValue(s, out bets);
                wins.TryGetValue(s, out win);
                T_SC_GameFinishResult finish = new T_SC_GameFinishResult { byColor = t.Colors, byAnimal = t.Animals, Point = r.byFinger[rotations - 1], i64dWinMoney = win, i64dNoteMoney = bets == null ? 0 : bets.Sum(), iOwerNote = Chips(s), iOwerMoney = s.User.i64Money };
                room.SendGame(s, (uint)MsgID.S_C_GAME_FINISH_RESULT, finish);
            }
            Phase(room, t, SeverGameState.GS_WAIT_NEXT, ResultTime, () => StartBet(room, desk, true));
        }

        /// <summary>The client's draw: game type, then the spin, the look, the move and the animation; lamps: the number spin, then a band a lamp.</summary>
        public int PlaySeconds(T_SC_Result r)
        {
            if (r.bySetpType == (byte)GameType.GS_CHILD_SEND_LAMP)
            {
                return ShowGameTypeTime + RotationTime + r.bySelectNum * (ShowSendLightNumTime + RotationTime + BeginTime);
            }
            return ShowGameTypeTime + RotationTime + LookAtAnimalTime + MoveToCenterTime + BeginTime;
        }
        #endregion

        #region requests
        //下注：下注时间内，每个区域不超过限注，合计不超过筹码；再次提交（重新进入后）替换之前的下注
        void Bet(RoomServer room, RoomServer.Desk desk, Table t, RoomServer.Session s, T_CS_BetPackage package)
        {
            if (t.State != SeverGameState.GS_BET && t.State != SeverGameState.GS_COLLECTION_BET)
            {
                // after the draw: refused, nothing placed
                room.SendGame(s, (uint)MsgID.S_C_BET_MONEY_RESULT, new T_SC_BetPackageResult { iBetArea = new int[16], iOwerRestBet = (int)Chips(s) });
                return;
            }
            // a restarted client's first package is not its last: the round keeps its timer
            if (!t.Restarted.Remove(s.UserID)) t.Submitted.Add(s);
            int[] old;
            if (t.Bets.TryGetValue(s, out old))
            {
                SetChips(s, Chips(s) + old.Sum());
                t.Bets.Remove(s);
            }
            int[] bets = package.iBetArea;
            bool ok = bets.All(b => b >= 0 && b <= AreaLimit) && bets.Sum(b => (long)b) <= Chips(s);
            if (ok && bets.Sum() > 0)
            {
                t.Bets[s] = bets;
                SetChips(s, Chips(s) - bets.Sum());
            }
            room.SendGame(s, (uint)MsgID.S_C_BET_MONEY_RESULT, new T_SC_BetPackageResult { iBetArea = ok ? bets : new int[16], iOwerRestBet = (int)Chips(s) });
            if (t.State == SeverGameState.GS_COLLECTION_BET && desk.Users.All(u => t.Submitted.Contains(u))) Draw(room, desk);
        }

        //兑换：正数金币换筹码，负数筹码换金币
        void Exchange(RoomServer room, RoomServer.Session s, long note)
        {
            if (note > 0 && s.User.i64Money >= note * Rate)
            {
                room.AddMoney(s, -note * Rate);
                SetChips(s, Chips(s) + note);
            }
            else if (note < 0 && Chips(s) >= -note)
            {
                SetChips(s, Chips(s) + note);
                room.AddMoney(s, -note * Rate);
            }
            room.SendGame(s, (uint)MsgID.S_C_EXCHANGE_RESULT, new T_CSC_Exchange_Result { CurruntChip = Chips(s), CurruntGold = s.User.i64Money });
        }

        /// <summary>The super user's preset for the next draw; errors as the client lists them (1 size, 3 not betting, 4 not super, 5 step, 6-11 per step).</summary>
        S_C_SuperControlRes SuperSet(Table t, RoomServer.Session s, byte[] body)
        {
            byte error = 0;
            C_S_SuperControlData set = new C_S_SuperControlData();
            if (body.Length != Tools.HNNetToolKit.Instance.ObjectSize(typeof(C_S_SuperControlData))) error = 1;
            else
            {
                set = Read<C_S_SuperControlData>(body);
                if (t.State != SeverGameState.GS_BET && t.State != SeverGameState.GS_COLLECTION_BET) error = 3;
                else if (!SuperUsers.Contains(s.UserID)) error = 4;
                else if (set.byChildStep < 1 || set.byChildStep > 6) error = 5;
                else if (set.byChildStep == (byte)GameType.GS_CHILD_NORMAL && set.bySelectAnimalOrColor > 11) error = 6;
                else if (set.byChildStep == (byte)GameType.GS_CHILD_BIG_THREE && (set.bySelectAnimalOrColor < 1 || set.bySelectAnimalOrColor > 4)) error = 7;
                else if (set.byChildStep == (byte)GameType.GS_CHILD_BIG_FOUR && (set.bySelectAnimalOrColor < 1 || set.bySelectAnimalOrColor > 3)) error = 8;
                else if (set.byChildStep == (byte)GameType.GS_CHILD_LINGHTNING) error = 9;
                else if (set.byChildStep == (byte)GameType.GS_CHILD_SEND_LAMP && !set.byArea.Any(a => a < 12)) error = 10;
                else if (set.byChildStep == (byte)GameType.GS_CHILD_HANDSEL) error = 11;
            }
            if (error == 0) t.Preset = set;
            return new S_C_SuperControlRes { bSuccess = (byte)(error == 0 ? 1 : 0), byError = error };
        }

        /// <summary>The players' bets by area: mode 0 virtual users (none here), 1 real and 2 all (the same here), 3 the one seat.</summary>
        long[] OtherBets(Table t, byte mode, byte seat)
        {
            long[] money = new long[15];
            foreach (KeyValuePair<RoomServer.Session, int[]> b in t.Bets)
            {
                if (mode == 0 || (mode == 3 && b.Key.Seat != seat)) continue;
                for (int i = 0; i < 15; i++) money[i] += b.Value[i];
            }
            return money;
        }
        #endregion

        #region rules
        /// <summary>The animal at a ring position when the ring stops at k: the one laid at (p - k).</summary>
        static byte AnimalAt(Table t, int p, int k)
        {
            return t.Animals[(p - k + 24) % 24];
        }

        static int Area(Table t, int p, int k)
        {
            return Toolkit.Instance.ToAreaCode((Animal)AnimalAt(t, p, k), (ColorType)t.Colors[p]);
        }

        /// <summary>
        /// The draw: the game type (or the preset), 庄/和/闲, and for each spin a ring stop k and a pointer
        /// position p whose animal and lamp give the winning area. Win areas: one animal-colour area; a
        /// big three all colours of the animal; a big four all animals of the colour; a lamp round one
        /// area a spin; then the 庄/和/闲 area (12 + 0/1/2).
        /// </summary>
        T_SC_Result Result(Table t, out int[] winAreas)
        {
            Random random = t.Random;
            C_S_SuperControlData? preset = t.Preset;
            GameType type;
            if (preset.HasValue) type = (GameType)preset.Value.byChildStep;
            else
            {
                int roll = random.Next(100);
                type = roll < 70 ? GameType.GS_CHILD_NORMAL : roll < 75 ? GameType.GS_CHILD_BIG_THREE : roll < 80 ? GameType.GS_CHILD_BIG_FOUR
                    : roll < 88 ? GameType.GS_CHILD_LINGHTNING : roll < 92 ? GameType.GS_CHILD_HANDSEL : GameType.GS_CHILD_SEND_LAMP;
            }
            byte bank = preset.HasValue && preset.Value.byBank < 3 ? preset.Value.byBank : (byte)random.Next(3);
            List<int> targets = new List<int>();
            if (type == GameType.GS_CHILD_SEND_LAMP)
            {
                if (preset.HasValue) targets.AddRange(preset.Value.byArea.Where(a => a < 12).Select(a => (int)a));
                else for (int i = random.Next(2, 5); i > 0; i--) targets.Add(-1);
            }
            else targets.Add(preset.HasValue ? preset.Value.bySelectAnimalOrColor : -1);

            T_SC_Result r = New<T_SC_Result>();
            r.bySetpType = (byte)type;
            r.byBankerEquAndFreeHome = bank;
            r.bySelectNum = (byte)targets.Count;
            r.byMultiple = (byte)(type == GameType.GS_CHILD_LINGHTNING ? random.Next(2, 4) : 1);
            List<int> wins = new List<int>();
            for (int i = 0; i < targets.Count; i++)
            {
                int target = targets[i];
                List<int[]> stops = new List<int[]>();
                for (int p = 0; p < 24; p++)
                    for (int k = 0; k < 24; k++)
                    {
                        bool fits = target < 0
                            || (type == GameType.GS_CHILD_BIG_THREE ? AnimalAt(t, p, k) == target
                            : type == GameType.GS_CHILD_BIG_FOUR ? t.Colors[p] == target
                            : Area(t, p, k) == target);
                        if (fits) stops.Add(new[] { p, k });
                    }
                int[] stop = stops[random.Next(stops.Count)];
                r.byFinger[i] = (byte)stop[0];
                r.byStopRunAinamalNum[i] = (byte)stop[1];
                r.byResultAnimal[i] = AnimalAt(t, stop[0], stop[1]);
                r.byResultColor[i] = t.Colors[stop[0]];
                int area = Area(t, stop[0], stop[1]);
                if (type == GameType.GS_CHILD_BIG_THREE) wins.AddRange(new[] { 0, 1, 2 }.Select(c => area / 3 * 3 + c));
                else if (type == GameType.GS_CHILD_BIG_FOUR) wins.AddRange(new[] { 0, 1, 2, 3 }.Select(a => a * 3 + area % 3));
                else wins.Add(area);
            }
            wins.Add(12 + bank);
            winAreas = wins.ToArray();
            for (int i = 0; i < r.bywinArea.Length; i++) r.bywinArea[i] = (byte)(i < wins.Count ? wins[i] : 255);
            r.ByWinAreaNum = (byte)Math.Min(wins.Count, r.bywinArea.Length);
            r.byResultNum = (byte)(type == GameType.GS_CHILD_HANDSEL ? t.Bets.Count(b => b.Value[wins[0]] > 0) : 0);
            r.byplaytime = PlaySeconds(r);
            r.byHistoryLen = (byte)t.History.Count;
            for (int i = 0; i < t.History.Count; i++) r.tHistory[i] = t.History[i];
            return r;
        }

        /// <summary>Returned chips: each win area pays its bet times the odds (a lightning round times byMultiple too).</summary>
        public static long Payout(int[] bets, int[] winAreas, int[] multiply, byte multiple)
        {
            long win = 0;
            foreach (int area in winAreas)
            {
                win += (long)bets[area] * multiply[area] * (area < 12 ? multiple : 1);
            }
            return win;
        }
        #endregion

        #region helpers
        T_SC_GameStationBase Base(Table t, int rest)
        {
            T_SC_GameStationBase info = New<T_SC_GameStationBase>();
            info.byVersion = 1;
            info.byBeginTime = (byte)BeginTime;
            info.byBetTime = (byte)BetTime;
            info.byWaitTime = (byte)Grace;
            info.byPlayTime = (byte)(ShowGameTypeTime + RotationTime + LookAtAnimalTime + MoveToCenterTime + BeginTime);
            info.byResultTime = (byte)ResultTime;
            info.byRestTime = rest;
            info.byColor = t.Colors;
            info.byAnimal = t.Animals;
            info.HistoryLength = (byte)t.History.Count;
            info.iAreaNoteLimit = AreaLimit;
            info.iRateMoney = Rate;
            info.iRateBet = 1;
            info.iMultiplying = t.Multiply;
            info.iNoteValue = NoteValue;
            for (int i = 0; i < t.History.Count; i++) info.tHistory[i] = t.History[i];
            info.byRunRound = 255;
            return info;
        }

        /// <summary>A struct with every fixed-size array allocated at its size.</summary>
        static T New<T>() where T : struct
        {
            object o = new T();
            foreach (System.Reflection.FieldInfo f in typeof(T).GetFields())
            {
                System.Runtime.InteropServices.MarshalAsAttribute m = (System.Runtime.InteropServices.MarshalAsAttribute)Attribute.GetCustomAttribute(f, typeof(System.Runtime.InteropServices.MarshalAsAttribute));
                if (f.FieldType.IsArray && m != null) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), m.SizeConst));
            }
            return (T)o;
        }

        static byte[] Bytes(object s) { return Tools.HNNetToolKit.Instance.StructToBytes(s); }

        static T Read<T>(byte[] data) { return (T)Tools.HNNetToolKit.Instance.BytesToStruct(data, typeof(T)); }
        #endregion
    }
}
