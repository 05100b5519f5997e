// Stand-in for the fish games' part of a room server (Fisherman, WuKongWithSeaEx and BelveNia are
// copies of one design that differ in names, kinds and a few layouts; each game's file says how).
// While someone sits at a desk, a plain round runs on a timer: fish on their traces, now and then a
// scene switch with a formation and its end. Players' shots cost their bullet multiple; a hit fish
// is caught on a seeded draw and pays fish multiple x bullet multiple (bomb fish sweep the fish the
// shooter lists); energy-cannon and freeze timeouts; the super user's stock, win/lose controls,
// special fish and online-user list. The messages are the game's own structs, made by name.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ClientPlat;
using Tools;

namespace Server
{
    public abstract class FishGame : IRoomGame
    {
        protected class Fish
        {
            public int Id, Kind, ExKind;
            public DateTime Until;
        }

        protected class Table
        {
            public bool Running, InArray;
            /// <summary>Counts the runs, so the timers of a run that ended stop.</summary>
            public int Run;
            public int SceneStyle, Formation = -1;
            /// <summary>The living fish by id (tests look at it from their own thread).</summary>
            public readonly ConcurrentDictionary<int, Fish> Fish = new ConcurrentDictionary<int, Fish>();
            /// <summary>Bullets fired and not yet spent, per user: bullet id to multiple.</summary>
            public readonly Dictionary<int, Dictionary<int, int>> Bullets = new Dictionary<int, Dictionary<int, int>>();
            /// <summary>Bomb fish caught and waiting for the shooter's sweep list: fish id to (user, multiple).</summary>
            public readonly Dictionary<int, (int user, int multiple)> Sweeps = new Dictionary<int, (int, int)>();
        }

        public class Special
        {
            public int UserID;
            public byte Kind;
            public int Left, Rate;
        }

        readonly string ns;
        readonly ConcurrentDictionary<int, Table> tables = new ConcurrentDictionary<int, Table>();
        Random random;
        int nextFishId = 1;

        public int Seed = 1;
        public int MinMultiple = 10, MaxMultiple = 1000;
        /// <summary>Seconds between batches of fish, and fish a batch.</summary>
        public float TraceSeconds = 2f;
        public int TraceCount = 3;
        /// <summary>Seconds a fish lives on its trace, and the speed the station gives every kind.</summary>
        public float FishSeconds = 40f;
        public int FishSpeed = 3;
        /// <summary>Seconds from the start (and from a formation's end) to the next scene switch (0: none), and a formation's length.</summary>
        public float SceneSeconds = 90f;
        public float ArraySeconds = 30f;
        /// <summary>The chance that a hit catches its fish, and that a catch powers the cannon.</summary>
        public double CatchChance = 0.3;
        public double IonChance = 0.05;
        public float IonSeconds = 10f, LockSeconds = 10f;
        /// <summary>When set, traces carry this kind only (a test's choice).</summary>
        public int? OnlyKind;
        public long Stock = 100000;
        public long StockStep = 10000;
        public readonly HashSet<int> SuperUsers = new HashSet<int> { HallServer.SuperUserID };
        public bool ControlSwitch, SpecialSwitch;
        public readonly List<(int user, bool win, int rate, long limit)> Controls = new List<(int, bool, int, long)>();
        public readonly List<Special> Specials = new List<Special>();

        protected FishGame(string ns)
        {
            this.ns = ns;
        }

        #region the game's differences
        /// <summary>Fish kinds of the game (the size of the per-kind arrays used).</summary>
        protected abstract int KindCount { get; }
        /// <summary>Kinds whose catch is a sweep (108, the shooter's list, 109 and the banner).</summary>
        protected abstract int[] SweepKinds { get; }
        /// <summary>The kind whose sweep bursts a ring of new fish (102).</summary>
        protected abstract int GroupKind { get; }
        /// <summary>The kind whose catch stops all fish until the lock timeout (107).</summary>
        protected abstract int FreezeKind { get; }
        /// <summary>A catch's multiple of the bullet for a fish of the kind.</summary>
        protected abstract int Multiple(int kind);
        /// <summary>Fills the per-kind multiples of the station's configuration.</summary>
        protected abstract void SetMultiples(Msg config);
        /// <summary>A fish kind for a trace: mostly the small ones.</summary>
        protected virtual int TraceKind(Random r)
        {
            return r.Next(10) < 8 ? r.Next(16) : r.Next(KindCount);
        }
        /// <summary>Whether a bomb pays its own score when caught (108) rather than with the sweep (109).</summary>
        protected virtual bool PaysBombAtNotice { get { return false; } }
        /// <summary>Sends the super user's control, special and online-user lists (the game's layouts and ids).</summary>
        protected abstract void SendSuperLists(RoomServer room, RoomServer.Session user);
        #endregion

        #region structs by name
        /// <summary>
        /// A message of the game's struct type as its bytes: fields are read and written at their
        /// marshalled offsets (reflection on packed structs' misaligned fields is not safe on every CPU).
        /// </summary>
        protected class Msg
        {
            public readonly Type Type;
            public readonly byte[] Bytes;

            public Msg(Type type, byte[] bytes = null)
            {
                Type = type;
                Bytes = bytes ?? new byte[Marshal.SizeOf(type)];
            }
        }

        protected Type T(string name)
        {
            return typeof(ShareData.IUserInfo).Assembly.GetType(ns + "." + name, true);
        }

        protected uint Id(string name)
        {
            return (uint)T("ProtocolID").GetField(name).GetValue(null);
        }

        protected Msg New(string name, params (string field, object value)[] values)
        {
            Msg m = new Msg(T(name));
            foreach ((string field, object value) v in values) Set(m, v.field, v.value);
            return m;
        }

        /// <summary>Writes a field: a number, an inner message, or an array of them (up to the field's length).</summary>
        protected static void Set(Msg m, string field, object value)
        {
            FieldInfo f = m.Type.GetField(field);
            int offset = (int)Marshal.OffsetOf(m.Type, field);
            if (!f.FieldType.IsArray)
            {
                Write(m.Bytes, offset, f.FieldType, value);
                return;
            }
            Type e = f.FieldType.GetElementType();
            int size = Marshal.SizeOf(e), length = f.GetCustomAttribute<MarshalAsAttribute>().SizeConst;
            Array items = (Array)value;
            for (int i = 0; i < items.Length && i < length; i++) Write(m.Bytes, offset + i * size, e, items.GetValue(i));
        }

        static void Write(byte[] bytes, int offset, Type t, object value)
        {
            if (value is Msg inner)
            {
                Array.Copy(inner.Bytes, 0, bytes, offset, inner.Bytes.Length);
                return;
            }
            byte[] b;
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Byte: b = new[] { Convert.ToByte(value) }; break;
                case TypeCode.SByte: b = new[] { (byte)Convert.ToSByte(value) }; break;
                case TypeCode.Int16: b = BitConverter.GetBytes(Convert.ToInt16(value)); break;
                case TypeCode.Int32: b = BitConverter.GetBytes(Convert.ToInt32(value)); break;
                case TypeCode.Int64: b = BitConverter.GetBytes(Convert.ToInt64(value)); break;
                case TypeCode.Single: b = BitConverter.GetBytes(Convert.ToSingle(value)); break;
                default: throw new NotSupportedException(t.Name);
            }
            Array.Copy(b, 0, bytes, offset, b.Length);
        }

        /// <summary>Reads a number field, or a whole array of numbers.</summary>
        protected static object Get(Msg m, string field)
        {
            FieldInfo f = m.Type.GetField(field);
            int offset = (int)Marshal.OffsetOf(m.Type, field);
            if (!f.FieldType.IsArray) return Read(m.Bytes, offset, f.FieldType);
            Type e = f.FieldType.GetElementType();
            int size = Marshal.SizeOf(e), length = f.GetCustomAttribute<MarshalAsAttribute>().SizeConst;
            Array items = Array.CreateInstance(e, length);
            for (int i = 0; i < length; i++) items.SetValue(Read(m.Bytes, offset + i * size, e), i);
            return items;
        }

        static object Read(byte[] bytes, int offset, Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Byte: return bytes[offset];
                case TypeCode.SByte: return (sbyte)bytes[offset];
                case TypeCode.Int16: return BitConverter.ToInt16(bytes, offset);
                case TypeCode.Int32: return BitConverter.ToInt32(bytes, offset);
                case TypeCode.Int64: return BitConverter.ToInt64(bytes, offset);
                case TypeCode.Single: return BitConverter.ToSingle(bytes, offset);
                default: throw new NotSupportedException(t.Name);
            }
        }

        protected static int Int(Msg m, string field)
        {
            return Convert.ToInt32(Get(m, field));
        }

        /// <summary>A request's body as the game's struct (a short body is read as zeros).</summary>
        Msg Read(string name, byte[] data)
        {
            Msg m = new Msg(T(name));
            if (data != null) Array.Copy(data, m.Bytes, Math.Min(data.Length, m.Bytes.Length));
            return m;
        }

        protected static sbyte[] Text(string text)
        {
            return HNNetToolKit.Instance.StringToSbyteArray(text);
        }

        protected void Send(RoomServer room, RoomServer.Session user, string id, Msg m)
        {
            room.SendGame(user, Id(id), m?.Bytes);
        }

        protected void SendDesk(RoomServer room, RoomServer.Desk desk, string id, Msg m)
        {
            room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, Id(id), 0, m?.Bytes);
        }
        #endregion

        /// <summary>The fish living at a desk, by id (for a look from outside).</summary>
        public int[] FishIds(int desk)
        {
            return TableOf(desk).Fish.Keys.ToArray();
        }

        Table TableOf(RoomServer.Desk desk)
        {
            return TableOf(desk.Index);
        }

        Table TableOf(int desk)
        {
            return tables.GetOrAdd(desk, _ => new Table());
        }

        public byte Station(RoomServer room, RoomServer.Desk desk)
        {
            return 0; // GS_WAIT_SETGAME: the station carries the game's configuration
        }

        public byte[] StationData(RoomServer room, RoomServer.Desk desk, RoomServer.Session user)
        {
            random ??= new Random(Seed);
            Table table = TableOf(desk);
            Msg status = New("CMD_S_GameStatus", ("Scene_Style_Kind_", table.SceneStyle));
            long[] scores = new long[8];
            foreach (RoomServer.Session s in desk.Users) scores[s.Seat] = s.User.i64Money;
            Set(status, "fish_score", scores);
            Msg config = New("CMD_S_GameConfig", ("min_bullet_multiple", MinMultiple), ("max_bullet_multiple", MaxMultiple),
                ("exchange_ratio_userscore", 1), ("exchange_ratio_fishscore", 1));
            SetMultiples(config);
            Set(config, "fish_speed", Enumerable.Repeat(FishSpeed, KindCount).ToArray());
            Set(config, "bullet_speed", Enumerable.Repeat(10, 8).ToArray());
            Msg station = New("GameStation", ("GameStatus", status), ("gameConfig", config));
            // After the station: whether this user is a super user.
            Later(room, 0.05f, () => Send(room, user, "S_C_SUPER_CONFIG_SIG", New("S_C_SUPER_CONFIG", ("bSuperUser", SuperUsers.Contains(user.UserID) ? 1 : 0))));
            if (!table.Running)
            {
                table.Running = true;
                int run = ++table.Run;
                Later(room, TraceSeconds, () => Traces(room, desk, run));
                if (SceneSeconds > 0) Later(room, SceneSeconds, () => SwitchScene(room, desk, run));
            }
            return station.Bytes;
        }

        public void OnGameBegin(RoomServer room, RoomServer.Desk desk)
        {
            // Fish rooms have no rounds to begin: the fish run while someone sits.
            room.EndGame(desk, new Dictionary<int, long>());
        }

        #region the round
        /// <summary>A batch of fish on random traces across the 1400x900 sea, every TraceSeconds while someone sits.</summary>
        void Traces(RoomServer room, RoomServer.Desk desk, int run)
        {
            Table table = TableOf(desk);
            if (table.Run != run) return;
            if (!desk.Users.Any())
            {
                table.Running = false;
                table.Fish.Clear();
                return;
            }
            Later(room, TraceSeconds, () => Traces(room, desk, run));
            if (table.InArray) return;
            foreach (int id in table.Fish.Values.Where(f => f.Until < DateTime.Now).Select(f => f.Id).ToArray()) table.Fish.TryRemove(id, out _);
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < TraceCount; i++)
            {
                int kind = OnlyKind ?? TraceKind(random);
                Fish fish = Add(table, kind, random.Next(10));
                // From one side to the other through a point near the middle.
                bool left = random.Next(2) == 0;
                float y0 = random.Next(100, 800), y1 = random.Next(100, 800);
                float[,] p = { { left ? -100 : 1500, y0 }, { random.Next(500, 900), random.Next(300, 600) }, { left ? 1500 : -100, y1 } };
                Msg[] points = new Msg[5];
                for (int j = 0; j < 5; j++) points[j] = New("FPoint", ("x", p[Math.Min(j, 2), 0]), ("y", p[Math.Min(j, 2), 1]));
                Msg trace = New("FishTrace", ("init_count", 3), ("fish_kind", fish.Kind), ("fish_id", fish.Id), ("trace_type", 1),
                    ("fish_kind_ex", new[] { fish.ExKind, fish.ExKind, fish.ExKind, fish.ExKind, fish.ExKind }));
                Set(trace, "init_pos", points);
                bytes.AddRange(trace.Bytes);
            }
            room.SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, Id("SUB_S_FISH_TRACE"), 0, bytes.ToArray());
        }

        /// <summary>Runs an action on the room after some seconds; a failure is written out and ends only that action.</summary>
        static void Later(RoomServer room, float seconds, Action action)
        {
            room.After(seconds, () =>
            {
                try { action(); }
                catch (Exception e) { Console.Error.WriteLine("fish game: " + e); }
            });
        }

        Fish Add(Table table, int kind, int exKind)
        {
            Fish fish = new Fish { Id = nextFishId++, Kind = kind, ExKind = exKind, Until = DateTime.Now.AddSeconds(FishSeconds) };
            table.Fish[fish.Id] = fish;
            return fish;
        }

        /// <summary>A new background and the next of the five formations; the formation ends after ArraySeconds.</summary>
        void SwitchScene(RoomServer room, RoomServer.Desk desk, int run)
        {
            Table table = TableOf(desk);
            if (table.Run != run || !table.Running) return;
            table.InArray = true;
            table.Fish.Clear();
            table.SceneStyle = (table.SceneStyle + 1) % 5;
            // The five formations in turn, from a drawn one.
            int formation = table.Formation = table.Formation < 0 ? random.Next(5) : (table.Formation + 1) % 5;
            int count = 245;
            int[] ids = new int[count], kinds = new int[count];
            for (int i = 0; i < count; i++)
            {
                // Small fish first, the big ones of the formation last.
                Fish fish = Add(table, i < count - 15 ? random.Next(3) : 10 + random.Next(8), 0);
                fish.Until = DateTime.Now.AddSeconds(ArraySeconds);
                ids[i] = fish.Id;
                kinds[i] = fish.Kind;
            }
            Msg scene = New("CMD_S_SwitchScene", ("scene_kind", formation), ("Scene_Style_", table.SceneStyle), ("fish_count", count),
                ("fish_id", ids), ("fish_kind", kinds));
            SendDesk(room, desk, "SUB_S_SWITCH_SCENE", scene);
            Later(room, ArraySeconds, () =>
            {
                if (table.Run != run) return;
                table.InArray = false;
                table.Fish.Clear();
                SendDesk(room, desk, "SUB_S_SCENE_END", null);
                if (SceneSeconds > 0) Later(room, SceneSeconds, () => SwitchScene(room, desk, run));
            });
        }
        #endregion

        #region players' requests
        public void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body)
        {
            RoomServer.Desk desk = room.Desks[user.DeskNo];
            Table table = TableOf(desk);
            if (assID == Id("SUB_C_USER_FIRE")) Fire(room, desk, table, user, Read("CMD_C_UserFire", body));
            else if (assID == Id("SUB_C_CATCH_FISH")) Catch(room, desk, table, user, Read("CMD_C_CatchFish", body));
            else if (assID == Id("SUB_C_CATCH_SWEEP_FISH")) Sweep(room, desk, table, user, Read("CMD_C_CatchSweepFish", body));
            else if (!SuperUsers.Contains(user.UserID)) return;
            else if (assID == Id("SUB_C_STOCK_OPERATE")) StockOperate(room, user, Convert.ToByte(Get(Read("CMD_C_StockOperate", body), "operate_code")));
            else if (assID == Id("C_S_UPDATE_SUPER_INFO_SIG")) SuperInfo(room, user);
            else if (assID == Id("C_S_ADD_CONTROL_INFO_SIG")) AddControl(room, user, Read("ControlInfo", body));
            else if (assID == Id("C_S_DELETE_CONTROL_INFO_SIG")) { int id = Int(Read("C_S_DELETE_CONTROL_INFO", body), "user_id_"); Controls.RemoveAll(c => c.user == id); SendSuperLists(room, user); }
            else if (assID == Id("C_S_ADD_SPECIAL_SIG")) AddSpecial(room, user, Read("C_S_ADD_SPECIAL", body));
            else if (assID == Id("C_S_DELETE_SPECIAL_SIG")) { Msg d = Read("C_S_DELETE_SPECIAL", body); Specials.RemoveAll(s => s.UserID == Int(d, "user_id_") && s.Kind == Int(d, "fish_kind_")); SendSuperLists(room, user); }
            else if (assID == Id("C_S_SWITCH_CONTROL_SIG")) ControlSwitch = body[0] != 0;
            else if (assID == Id("C_S_SWITCH_SPECIAL_SIG")) SpecialSwitch = body[0] != 0;
        }

        /// <summary>A shot costs its multiple; without the money (or outside the multiples) it is refused. Everyone at the desk sees it.</summary>
        void Fire(RoomServer room, RoomServer.Desk desk, Table table, RoomServer.Session user, Msg fire)
        {
            int multiple = Int(fire, "bullet_mulriple");
            if (multiple < MinMultiple || multiple > MaxMultiple || user.User.i64Money < multiple) return;
            Pay(user, -multiple);
            Stock += multiple;
            if (!table.Bullets.ContainsKey(user.UserID)) table.Bullets[user.UserID] = new Dictionary<int, int>();
            table.Bullets[user.UserID][Int(fire, "bullet_id")] = multiple;
            Msg echo = New("CMD_S_UserFire", ("bullet_kind", Get(fire, "bullet_kind")), ("bullet_id", Get(fire, "bullet_id")), ("chair_id", user.Seat),
                ("angle", Get(fire, "angle")), ("bullet_mulriple", multiple), ("lock_fishid", Get(fire, "lock_fishid")), ("fish_score", user.User.i64Money));
            SendDesk(room, desk, "SUB_S_USER_FIRE", echo);
        }

        /// <summary>A bullet fired and not spent hits a living fish: the draw decides the catch.</summary>
        void Catch(RoomServer room, RoomServer.Desk desk, Table table, RoomServer.Session user, Msg hit)
        {
            Dictionary<int, int> bullets;
            int multiple;
            Fish fish;
            if (!table.Bullets.TryGetValue(user.UserID, out bullets) || !bullets.TryGetValue(Int(hit, "bullet_id"), out multiple)) return;
            bullets.Remove(Int(hit, "bullet_id"));
            if (!table.Fish.TryGetValue(Int(hit, "fish_id"), out fish) || random.NextDouble() >= Chance(user.UserID, fish.Kind)) return;
            if (SweepKinds.Contains(fish.Kind))
            {
                table.Sweeps[fish.Id] = (user.UserID, multiple);
                long bomb = PaysBombAtNotice ? (long)Multiple(fish.Kind) * multiple : 0;
                Pay(user, bomb);
                Stock -= bomb;
                SendDesk(room, desk, "SUB_S_CATCH_SWEEP_FISH", SweepNotice(user, fish, bomb));
                return;
            }
            table.Fish.TryRemove(fish.Id, out _);
            long score = (long)Multiple(fish.Kind) * multiple;
            Pay(user, score);
            Stock -= score;
            // The energy cannon is the catcher's: only the catcher's copy says so (the clients power their own cannon).
            bool ion = random.NextDouble() < IonChance;
            foreach (RoomServer.Session s in desk.Users.ToArray())
                Send(room, s, "SUB_S_CATCH_FISH", New("CMD_S_CatchFish", ("chair_id", user.Seat), ("fish_id", fish.Id), ("fish_kind", fish.Kind),
                    ("bullet_ion", ion && s == user ? 1 : 0), ("fish_score", score), ("i64UserFishScore_", user.User.i64Money)));
            if (ion) Later(room, IonSeconds, () => Send(room, user, "SUB_S_BULLET_ION_TIMEOUT", null));
            if (fish.Kind == FreezeKind) Later(room, LockSeconds, () => SendDesk(room, desk, "SUB_S_LOCK_TIMEOUT", null));
        }

        /// <summary>The chance of a catch: a user's special fish or win/lose control (while switched on) set it, else CatchChance.</summary>
        double Chance(int userID, int kind)
        {
            Special special = SpecialSwitch ? Specials.Find(s => s.UserID == userID && s.Kind == kind && s.Left > 0) : null;
            if (special != null)
            {
                special.Left--;
                return special.Rate / 100.0;
            }
            if (ControlSwitch && Controls.Exists(c => c.user == userID)) return Controls.Find(c => c.user == userID).rate / 100.0;
            return CatchChance;
        }

        /// <summary>The bomb fish caught (108): the game's layout.</summary>
        protected virtual Msg SweepNotice(RoomServer.Session user, Fish fish, long bombScore)
        {
            return New("CMD_S_CatchSweepFish", ("chair_id", user.Seat), ("fish_id", fish.Id));
        }

        /// <summary>The shooter's list of fish the bomb takes: each pays its multiple, the bomb its own; the desk sees the result and the room the banner.</summary>
        void Sweep(RoomServer room, RoomServer.Desk desk, Table table, RoomServer.Session user, Msg sweep)
        {
            (int user, int multiple) pending;
            Fish bomb;
            int bombId = Int(sweep, "fish_id");
            if (!table.Sweeps.TryGetValue(bombId, out pending) || pending.user != user.UserID || !table.Fish.TryGetValue(bombId, out bomb)) return;
            table.Sweeps.Remove(bombId);
            table.Fish.TryRemove(bombId, out _);
            int[] listed = (int[])Get(sweep, "catch_fish_id");
            List<int> ids = new List<int>();
            List<int> scores = new List<int>();
            for (int i = 0; i < Int(sweep, "catch_fish_count") && i < listed.Length && ids.Count < 200; i++)
            {
                Fish fish;
                if (!table.Fish.TryGetValue(listed[i], out fish)) continue;
                table.Fish.TryRemove(fish.Id, out _);
                ids.Add(fish.Id);
                scores.Add(Multiple(fish.Kind) * pending.multiple);
            }
            long sum = (PaysBombAtNotice ? 0 : (long)Multiple(bomb.Kind) * pending.multiple) + scores.Sum(x => (long)x);
            Pay(user, sum);
            Stock -= sum;
            Msg result = New("CMD_S_CatchSweepFishResult", ("chair_id", user.Seat), ("fish_id", bombId), ("catch_fish_count", ids.Count),
                ("catch_fish_id", ids.ToArray()), ("fish_score", scores.ToArray()), ("fish_score_Sum", sum), ("i64UserFishScore_", user.User.i64Money));
            SendDesk(room, desk, "SUB_S_CATCH_SWEEP_FISH_RESULT", result);
            Msg banner = New("CMD_S_CatchSweepFishResultEx", ("szRoomName", Text(Tools.HNNetToolKit.Instance.SbyteArrayToString(room.Room.szGameRoomName))),
                ("exchange_ratio_userscore", 1), ("exchange_ratio_fishscore", 1), ("deskNO", desk.Index), ("nickName", user.User.nickName),
                ("fish_kind", bomb.Kind), ("fishScore", sum), ("fishName", Text("鱼" + bomb.Kind)));
            foreach (RoomServer.Desk d in room.Desks) SendDesk(room, d, "SUB_S_CATCH_SWEEP_FISH_RESULT_EX", banner);
            if (bomb.Kind == GroupKind) Group(room, desk, table);
        }

        /// <summary>A ring of new fish bursts where the bomb was (the clients know the point).</summary>
        void Group(RoomServer room, RoomServer.Desk desk, Table table)
        {
            int count = 12;
            int[] ids = new int[count], kinds = new int[count];
            for (int i = 0; i < count; i++)
            {
                Fish fish = Add(table, random.Next(8), 0);
                ids[i] = fish.Id;
                kinds[i] = fish.Kind;
            }
            Msg group = New("CMD_S_GroupFishTrace", ("byIndex", 0), ("fish_count", count), ("fish_kind", kinds), ("fish_id", ids));
            SendDesk(room, desk, "SUB_S_FISH_GROUP_TRACE", group);
        }

        void Pay(RoomServer.Session user, long money)
        {
            user.User.i64Money += money;
            user.Account.Money = user.User.i64Money;
        }
        #endregion

        #region super user
        /// <summary>0 shows the house stock, 1 clears it, 2 adds StockStep.</summary>
        void StockOperate(RoomServer room, RoomServer.Session user, byte code)
        {
            if (code == 1) Stock = 0;
            else if (code == 2) Stock += StockStep;
            Send(room, user, "SUB_S_STOCK_OPERATE_RESULT", New("CMD_S_StockOperateResult", ("operate_code", code), ("stock_score", Stock)));
        }

        void SuperInfo(RoomServer room, RoomServer.Session user)
        {
            SendSuperLists(room, user);
            Send(room, user, "S_C_SWITCH_INFO_SIG", New("S_C_SWITCH_INFO", ("special_switch_", SpecialSwitch ? 1 : 0), ("control_switch_", ControlSwitch ? 1 : 0)));
            Send(room, user, "S_C_UPDATE_FISH_NAME_SIG", New("S_C_FISH_NAME", ("byFishKind", 18)));
        }

        void AddControl(RoomServer room, RoomServer.Session user, Msg info)
        {
            int id = Int(info, "user_id_");
            Controls.RemoveAll(c => c.user == id);
            Controls.Add((id, Int(info, "win_or_lose_") != 0, Int(info, "catch_rate_"), Convert.ToInt64(Get(info, "limit_score_"))));
            SendSuperLists(room, user);
        }

        void AddSpecial(RoomServer room, RoomServer.Session user, Msg info)
        {
            Special special = new Special { UserID = Int(info, "user_id_"), Kind = Convert.ToByte(Get(info, "fish_kind_")), Left = Int(info, "left_num_"), Rate = Int(info, "catch_rate_") };
            Specials.RemoveAll(s => s.UserID == special.UserID && s.Kind == special.Kind);
            if (Specials.Count(s => s.UserID == special.UserID) < 4) Specials.Add(special);
            SendSuperLists(room, user);
        }

        protected Msg ControlInfo((int user, bool win, int rate, long limit) c)
        {
            return New("ControlInfo", ("win_or_lose_", c.win ? 1 : 0), ("user_id_", c.user), ("catch_rate_", c.rate), ("limit_score_", c.limit));
        }

        /// <summary>A user's special fish (four slots) under the game's name of the array.</summary>
        protected Msg SpecialUser(int userID, string arrayName)
        {
            Msg su = New("SpecialUser", ("user_id_", userID));
            Set(su, arrayName, Specials.Where(x => x.UserID == userID).Select(s => New("SpecialFish", ("fish_kind_", s.Kind), ("left_num_", s.Left), ("catch_rate_", s.Rate))).ToArray());
            return su;
        }

        protected Msg OnLineUser(RoomServer.Session s)
        {
            return New("OnLineUserInfo", ("userID", s.UserID), ("nickName", s.User.nickName), ("deskNo", s.DeskNo), ("i64UserMoney", s.User.i64Money));
        }

        /// <summary>Users sitting in the room.</summary>
        protected static IEnumerable<RoomServer.Session> Online(RoomServer room)
        {
            return room.Desks.SelectMany(d => d.Users);
        }
        #endregion
    }
}
