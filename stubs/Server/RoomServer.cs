// Stand-in for the game room server: room login, users and desks, sit/up, agree, game rounds
// (through a per-game hook), chat, voice, money, contests and VIP desks, on 127.0.0.1; it tells the
// hall its population as users come and go.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ClientPlat;
using DataModel;
using ShareData;
using Sockets;
using Tools;

namespace Server
{
    /// <summary>A room's game: game info, station bytes, game messages and the round.</summary>
    public interface IRoomGame
    {
        /// <summary>The game station sent in the game info.</summary>
        byte Station(RoomServer room, RoomServer.Desk desk);
        /// <summary>The station bytes sent after the game info.</summary>
        byte[] StationData(RoomServer room, RoomServer.Desk desk, RoomServer.Session user);
        /// <summary>A game message (main id 180) from a player.</summary>
        void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body);
        /// <summary>A round begins at the desk; the game ends it with room.EndGame.</summary>
        void OnGameBegin(RoomServer room, RoomServer.Desk desk);
    }

    /// <summary>A game with its own in-game bank: the bank messages (main id MDM_BANK) of a player at a desk.</summary>
    public interface IRoomBank
    {
        void OnBankMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body);
    }

    /// <summary>A game told when a player leaves its desk by its own request (not when its connection drops).</summary>
    public interface IRoomLeave
    {
        void OnLeave(RoomServer room, RoomServer.Desk desk, RoomServer.Session user);
    }

    /// <summary>A game whose desk takes a newcomer while a round runs (its station brings the newcomer in).</summary>
    public interface IRoomOpenDesk
    {
    }

    /// <summary>The game of a room without a game hook: a round that lasts RoundSeconds and moves no money.</summary>
    public class PlainRoomGame : IRoomGame
    {
        public const byte GS_WAIT = 0;
        public const byte GS_PLAY = 20;
        public float RoundSeconds = 1f;

        public byte Station(RoomServer room, RoomServer.Desk desk)
        {
            return desk.Playing ? GS_PLAY : GS_WAIT;
        }

        public byte[] StationData(RoomServer room, RoomServer.Desk desk, RoomServer.Session user)
        {
            return new byte[0];
        }

        public void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body)
        {
        }

        public void OnGameBegin(RoomServer room, RoomServer.Desk desk)
        {
            room.After(RoundSeconds, () => room.EndGame(desk, new Dictionary<int, long>()));
        }
    }

    public class RoomServer : TcpStandIn
    {
        public class Session
        {
            public Connection Connection;
            public Account Account;
            public UserInfoStruct User;
            public bool Logged;
            public int UserID { get { return User.dwUserID; } }
            public int DeskNo = 255;
            public int Seat = 255;
            public bool Agree;
            public bool ContestApplied;
        }

        public class Desk
        {
            public int Index;
            public Session[] Seats;
            public bool Playing;
            /// <summary>VIP desk: master, password, rounds bought and played, the dissolve vote.</summary>
            public int MasterID;
            public string PassWord;
            public int PlayCount;
            public int Played;
            public Dictionary<int, bool> Votes;
            public IEnumerable<Session> Users { get { return Seats.Where(s => s != null); } }
        }

        public const uint HC_LOGON_PASS_ERROR = 3;
        public const uint HC_LOGON_MONEY_LESS = 21;
        public const byte USER_LOOK_STATE = (byte)UserState.USER_LOOK_STATE;
        public const byte USER_SITTING = (byte)UserState.USER_SITTING;
        public const byte USER_ARGEE = (byte)UserState.USER_ARGEE;
        public const byte USER_PLAY_GAME = (byte)UserState.USER_PLAY_GAME;

        /// <summary>Contest awards by rank (money).</summary>
        public static readonly int[] ContestAwards = { 1000, 500, 200 };

        public readonly ComRoomInfo Room;
        public readonly Desk[] Desks;
        public IRoomGame Game = new PlainRoomGame();
        readonly HallServer hall;
        readonly List<Session> sessions = new List<Session>();
        readonly List<Session> queue = new List<Session>();
        readonly Random random = new Random();

        /// <summary>A room of the hall's room list; users log in with the hall's accounts.</summary>
        public RoomServer(ComRoomInfo room, HallServer hall, int port) : base(port)
        {
            Room = room;
            this.hall = hall;
            Desks = new Desk[room.uDeskCount];
            for (int i = 0; i < Desks.Length; i++)
            {
                Desks[i] = new Desk { Index = i, Seats = new Session[room.uDeskPeople] };
            }
        }

        /// <summary>Runs an action on the room after some seconds.</summary>
        public void After(float seconds, Action action)
        {
            // A Task.Delay stays scheduled on its own; an unreferenced Timer may be collected before it fires.
            System.Threading.Tasks.Task.Delay((int)(seconds * 1000)).ContinueWith(_ => { lock (state) action(); });
        }

        #region transport
        /// <summary>Handshake: the check code is sent as code * 23 + SecretKey.</summary>
        protected override void OnConnected(Connection c)
        {
            c.CheckCode = random.Next(1, 100000);
            MSG_S_ConnectSuccess msg = new MSG_S_ConnectSuccess { i64CheckCode = c.CheckCode * 23 + PlatFormConfig.Instance.SecretKey };
            c.Send(1, 3, 0, msg);
        }

        protected override void OnPackage(Connection c, HNPackage p)
        {
            // A package without the connection's check code is not from this client: dropped.
            if (p.Reserve != (uint)c.CheckCode) return;
            if (p.MainID == 1 && p.AssID == 1) return;
            Handle(c, p);
        }

        protected override void OnClosed(Connection c)
        {
            Session s = c.User as Session;
            if (s != null && s.Connection == c) Leave(s);
            People();
        }

        /// <summary>The room's population (its logged users) goes to the hall, which pushes it to the clients.</summary>
        void People()
        {
            if (hall.Rooms.Exists(r => r.RoomID == Room.uRoomID)) hall.SetRoomPeople(Room.uRoomID, (uint)sessions.Count(x => x.Logged));
        }

        public void Send(Session s, uint main, uint ass, uint handle, object body)
        {
            s.Connection.Send(main, ass, handle, body);
        }

        /// <summary>Sends to every logged user of the room.</summary>
        public void SendAll(uint main, uint ass, uint handle, object body)
        {
            foreach (Session s in sessions.Where(x => x.Logged).ToArray()) Send(s, main, ass, handle, body);
        }

        /// <summary>Sends to every user at a desk.</summary>
        public void SendDesk(Desk desk, uint main, uint ass, uint handle, object body)
        {
            foreach (Session s in desk.Users.ToArray()) Send(s, main, ass, handle, body);
        }

        static T Read<T>(byte[] data)
        {
            return (T)HNNetToolKit.Instance.BytesToStruct(data, typeof(T));
        }
        #endregion

        void Handle(Connection c, HNPackage p)
        {
            uint main = p.MainID, ass = p.AssID;
            byte[] data = p.GetData();
            if (main == RoomSocket.MDM_GR_LOGON && ass == RoomSocket.ASS_GR_LOGON_BY_ID)
            {
                Logon(c, Read<MSG_GR_S_RoomLogon>(data));
                return;
            }
            Session s = c.User as Session;
            if (s == null || !s.Logged) return;
            Desk desk = s.DeskNo < Desks.Length ? Desks[s.DeskNo] : null;
            if (main == MainId.ASS_GR_USER_ACTION)
            {
                if (ass == Cmd.ASS_GR_USER_SIT) { MSG_GR_S_UserSit sit = Read<MSG_GR_S_UserSit>(data); Sit(s, sit.bDeskIndex, sit.bDeskStation, HNNetToolKit.Instance.SbyteArrayToString(sit.szPassword), Cmd.ASS_GR_USER_SIT); }
                else if (ass == Cmd.ASS_GR_USER_QUICK_SIT) QuickSit(s);
                else if (ass == 11u) QueueSit(s);
                else if (ass == Cmd.ASS_GR_USER_UP) LeaveDesk(s, desk, false);
                else if (ass == Cmd.ASS_GR_CONTEST_APPLY) ContestApply(s, Read<MSG_GR_ContestApply>(data));
            }
            else if (main == MainId.MDM_GR_ROOM && ass == Cmd.ASS_GR_ROOM_CHAT)
            {
                SendAll(MainId.MDM_GR_ROOM, Cmd.ASS_GR_ROOM_CHAT, 0, data);
            }
            else if (main == MainId.MDM_GM_GAME_FRAME && desk != null)
            {
                if (ass == Cmd.ASS_GM_GAME_INFO) GameInfo(s, desk);
                else if (ass == Cmd.ASS_GM_NORMAL_TALK) SendDesk(desk, MainId.MDM_GM_GAME_FRAME, Cmd.ASS_GM_NORMAL_TALK, 0, data);
                else if (ass == Cmd.ASS_GM_FORCE_QUIT) LeaveDesk(s, desk, true);
            }
            else if (main == MainId.MDM_GM_GAME_NOTIFY && desk != null)
            {
                if (ass == Cmd.ASS_GM_AGREE_GAME)
                {
                    // An agree may carry the game's own body (an open-hand start): the game sees it first.
                    if (data.Length > 0) Game.OnGameMessage(this, s, ass, data);
                    Agree(s, desk);
                }
                else if (ass == Cmd.ASS_SC_VOICE) SendDesk(desk, MainId.MDM_GM_GAME_NOTIFY, Cmd.ASS_SC_VOICE, 0, data);
                else Game.OnGameMessage(this, s, ass, data);
            }
            else if (main == MainId.MDM_BANK && desk != null && Game is IRoomBank)
            {
                ((IRoomBank)Game).OnBankMessage(this, s, ass, data);
            }
            else if (main == MainId.MDM_GM_GAME_VIDEO)
            {
                VipDesk(s, ass, data);
            }
        }

        #region logon, users
        void Logon(Connection c, MSG_GR_S_RoomLogon logon)
        {
            string md5 = HNNetToolKit.Instance.SbyteArrayToString(logon.szMD5Pass);
            Account account = hall.Accounts.Find(a => a.UserID == logon.dwUserID && a.MD5Pass == md5);
            if (account == null || logon.uNameID != Room.uNameID)
            {
                c.Send(RoomSocket.MDM_GR_LOGON, RoomSocket.ASS_GR_LOGON_ERROR, HC_LOGON_PASS_ERROR);
                return;
            }
            if (account.Money < Room.uLessPoint)
            {
                c.Send(RoomSocket.MDM_GR_LOGON, RoomSocket.ASS_GR_LOGON_ERROR, HC_LOGON_MONEY_LESS);
                return;
            }
            // A user who comes back (cut in a round, or logged in twice) takes over the old record and seat.
            Session s = sessions.FirstOrDefault(x => x.UserID == account.UserID);
            if (s != null)
            {
                if (s.Connection != c) s.Connection.Close();
            }
            else
            {
                s = new Session { Account = account, User = HallServer.New<UserInfoStruct>() };
                s.User.dwUserID = account.UserID;
                CenterServer.Copy(account.Name, s.User.szName);
                CenterServer.Copy(account.NickName, s.User.nickName);
                s.User.i64Money = account.Money;
                s.User.i64Bank = account.Bank;
                s.User.bDeskNO = 255;
                s.User.bDeskStation = 255;
                s.User.bUserState = USER_LOOK_STATE;
                sessions.Add(s);
            }
            s.Connection = c;
            c.User = s;
            s.Logged = true;

            MSG_GR_R_LogonResult result = new MSG_GR_R_LogonResult();
            result.dwRoomRule = (int)Room.dwRoomRule;
            result.uLessPoint = Room.uLessPoint;
            result.uMaxPoint = Room.uMaxPoint;
            result.pUserInfoStruct = s.User;
            result.iContestID = Room.iContestID;
            result.iBasePoint = Room.iBasePoint;
            Send(s, RoomSocket.MDM_GR_LOGON, RoomSocket.ASS_GR_LOGON_SUCCESS, 0, result);

            List<byte> users = new List<byte>();
            foreach (Session x in sessions.Where(x => x.Logged)) users.AddRange(HNNetToolKit.Instance.StructToBytes(x.User));
            Send(s, 101u, 1u, 0, users.ToArray());
            Send(s, 101u, 3u, (uint)Desks.Length, DeskStatus());
            Send(s, RoomSocket.MDM_GR_LOGON, RoomSocket.ASS_GR_SEND_FINISH, 0, null);

            MSG_GR_R_UserCome come = new MSG_GR_R_UserCome();
            come.pUserInfoStruct = s.User;
            foreach (Session x in sessions.Where(x => x.Logged && x != s).ToArray()) Send(x, MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_COME, 0, come);
            People();
        }

        byte[] DeskStatus()
        {
            return Desks.Select(d => (byte)(d.Playing ? E_DeskStation.DESK_PLAYING : d.PassWord != null ? E_DeskStation.DESK_LOCK : E_DeskStation.DESK_NORMAL)).ToArray();
        }

        /// <summary>A connection ends: a player in a round is cut, others stand up and leave.</summary>
        void Leave(Session s)
        {
            if (!s.Logged) return;
            s.Logged = false;
            queue.Remove(s);
            if (s.DeskNo < Desks.Length && Desks[s.DeskNo].PassWord != null) s.Account.CutRoomID = (int)Room.uRoomID;
            if (s.DeskNo < Desks.Length && Desks[s.DeskNo].Playing)
            {
                // The seat and record stay with the user until the round ends.
                MSG_GR_R_UserCut cut = new MSG_GR_R_UserCut();
                cut.dwUserID = s.UserID;
                cut.bDeskNO = (byte)s.DeskNo;
                cut.bDeskStation = (byte)s.Seat;
                SendAll(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_CUT, 0, cut);
                return;
            }
            StandUp(s, true);
            sessions.Remove(s);
            MSG_GR_R_UserLeft left = new MSG_GR_R_UserLeft();
            left.dwUserID = s.UserID;
            SendAll(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_LEFT, 0, left);
        }

        /// <summary>Kicks a user out of the room (the server's own decision).</summary>
        public void Kick(int userID)
        {
            lock (state)
            {
                Session s = sessions.FirstOrDefault(x => x.Logged && x.UserID == userID);
                if (s == null) return;
                MSG_GR_S_CutUser cut = new MSG_GR_S_CutUser();
                cut.dwTargetID = userID;
                SendAll(MainId.MDM_GR_ROOM, Cmd.ASS_GR_CUT_USER, 0, cut);
                s.Connection.Close();
            }
        }
        #endregion

        /// <summary>Raises a user from the desk (the server's own decision, as for a player it sends away).</summary>
        public void StandUp(int userID)
        {
            lock (state)
            {
                Session s = sessions.FirstOrDefault(x => x.Logged && x.UserID == userID);
                if (s != null) StandUp(s, true);
            }
        }

        #region sit, up, queue
        void Sit(Session s, int deskNo, int seat, string password, uint sitAss)
        {
            if (deskNo >= Desks.Length || seat >= Room.uDeskPeople)
            {
                SitError(s, (uint)UserSitError.ERR_GR_NOT_FIX_STATION);
                return;
            }
            Desk desk = Desks[deskNo];
            if (desk.Seats[seat] == s)
            {
                // The user's own seat (a sit again after a drop): it sits in the state it had.
                SendSit(s, Cmd.ASS_GR_USER_SIT, (uint)UserSitError.ERR_GR_SIT_SUCCESS);
                return;
            }
            if (desk.Playing && !(Game is IRoomOpenDesk))
            {
                SitError(s, (uint)UserSitError.ERR_GR_BEGIN_GAME);
                return;
            }
            if (desk.Seats[seat] != null && desk.Seats[seat] != s)
            {
                SitError(s, (uint)UserSitError.ERR_GR_ALREAD_USER);
                return;
            }
            // A desk the hall sold (buy desk) is this room's VIP desk from its first sit on.
            VipDesk sold = desk.PassWord == null ? hall.VipDesks.Find(v => v.RoomID == Room.uRoomID && v.DeskID == deskNo) : null;
            if (sold != null)
            {
                desk.MasterID = sold.Owner;
                desk.PassWord = sold.Password;
                desk.PlayCount = hall.VipGameCounts[Math.Max(0, Array.IndexOf(hall.VipJewels, sold.Jewels))];
            }
            if (desk.PassWord != null && desk.PassWord != password)
            {
                SitError(s, (uint)UserSitError.ERR_GR_PASS_ERROR);
                return;
            }
            if (s.User.i64Money < Room.uLessPoint)
            {
                SitError(s, (uint)UserSitError.ERR_GR_MONEY_LIMIT);
                return;
            }
            if (s.DeskNo < Desks.Length && (s.DeskNo != deskNo || s.Seat != seat)) StandUp(s, false);
            Seat(s, desk, seat);
            SendSit(s, Cmd.ASS_GR_USER_SIT, (uint)UserSitError.ERR_GR_SIT_SUCCESS);
        }

        void Seat(Session s, Desk desk, int seat)
        {
            desk.Seats[seat] = s;
            s.DeskNo = desk.Index;
            s.Seat = seat;
            s.Agree = false;
            s.User.bDeskNO = (byte)desk.Index;
            s.User.bDeskStation = (byte)seat;
            s.User.bUserState = USER_SITTING;
        }

        void SendSit(Session s, uint ass, uint handle)
        {
            MSG_GR_R_UserSit sit = new MSG_GR_R_UserSit();
            sit.dwUserID = s.UserID;
            sit.bDeskIndex = (byte)s.DeskNo;
            sit.bDeskStation = (byte)s.Seat;
            sit.bUserState = s.User.bUserState;
            SendAll(MainId.ASS_GR_USER_ACTION, ass, handle, sit);
        }

        void SitError(Session s, uint code)
        {
            Send(s, MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_ERROR_NO, code, null);
        }

        /// <summary>Quick sit: the first free seat at a desk that is not playing, fullest desk first.</summary>
        void QuickSit(Session s)
        {
            Desk desk = Desks.Where(d => !d.Playing && d.PassWord == null && d.Seats.Any(x => x == null))
                .OrderByDescending(d => d.Users.Count()).FirstOrDefault();
            if (desk == null)
            {
                SitError(s, (uint)UserSitError.ERR_GR_FAST_SIT);
                return;
            }
            if (s.DeskNo < Desks.Length) StandUp(s, false);
            Seat(s, desk, Array.IndexOf(desk.Seats, null));
            SendSit(s, Cmd.ASS_GR_USER_SIT, (uint)UserSitError.ERR_GR_SIT_SUCCESS);
        }

        /// <summary>Queue: once a desk's worth of users wait, they sit together at an empty desk.</summary>
        void QueueSit(Session s)
        {
            if (!queue.Contains(s)) queue.Add(s);
            TrySeatQueue(queue, false);
        }

        void TrySeatQueue(List<Session> waiting, bool contest)
        {
            int people = (int)Room.uDeskPeople;
            while (waiting.Count >= people)
            {
                Desk desk = Desks.FirstOrDefault(d => d.PassWord == null && !d.Users.Any());
                if (desk == null) return;
                List<Session> group = waiting.Take(people).ToList();
                waiting.RemoveRange(0, people);
                List<int> ints = new List<int> { desk.Index };
                for (int i = 0; i < group.Count; i++)
                {
                    if (group[i].DeskNo < Desks.Length) StandUp(group[i], false);
                    Seat(group[i], desk, i);
                    ints.Add(group[i].UserID);
                    ints.Add(contest ? i + 1 : 0);
                    ints.Add(contest ? waiting.Count + group.Count : 0);
                }
                byte[] bytes = ints.SelectMany(BitConverter.GetBytes).ToArray();
                SendAll(MainId.ASS_GR_USER_ACTION, 13u, 0, bytes);
            }
        }

        /// <summary>A player's own stand-up: the game hears of it once the seat is left.</summary>
        void LeaveDesk(Session s, Desk desk, bool force)
        {
            StandUp(s, force);
            if (desk != null && s.DeskNo >= Desks.Length && Game is IRoomLeave) ((IRoomLeave)Game).OnLeave(this, desk, s);
        }

        void StandUp(Session s, bool force)
        {
            if (s.DeskNo >= Desks.Length) return;
            Desk desk = Desks[s.DeskNo];
            if (desk.Playing && !force)
            {
                Send(s, MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_UP_ERROR, 0, null);
                return;
            }
            s.User.bUserState = USER_LOOK_STATE;
            SendSit(s, Cmd.ASS_GR_USER_UP, (uint)UserSitError.ERR_GR_SIT_SUCCESS);
            desk.Seats[s.Seat] = null;
            s.DeskNo = s.Seat = 255;
            s.User.bDeskNO = s.User.bDeskStation = 255;
            s.Agree = false;
            if (desk.Votes != null) VoteDone(desk);
        }
        #endregion

        #region game
        void Agree(Session s, Desk desk)
        {
            if (desk.Playing) return;
            s.Agree = true;
            s.User.bUserState = USER_ARGEE;
            MSG_GR_R_UserAgree agree = new MSG_GR_R_UserAgree();
            agree.bDeskNO = (byte)desk.Index;
            agree.bDeskStation = (byte)s.Seat;
            agree.bAgreeGame = 1;
            SendAll(MainId.MDM_GR_ROOM, Cmd.ASS_GR_AGREE_GAME, 0, agree);
            // A round begins when at least two sit and all of them agree (a full desk in a full-begin room).
            int sitting = desk.Users.Count();
            bool enough = HNRoomRuleUtis.IsFullBegin(Room.dwRoomRule) ? sitting == desk.Seats.Length : sitting >= Math.Min(2, desk.Seats.Length);
            if (enough && desk.Users.All(u => u.Agree)) BeginGame(desk);
        }

        public void BeginGame(Desk desk)
        {
            desk.Playing = true;
            foreach (Session u in desk.Users) u.User.bUserState = USER_PLAY_GAME;
            SendAll(MainId.MDM_GR_ROOM, Cmd.ASS_GR_GAME_BEGIN, (uint)desk.Index, null);
            Game.OnGameBegin(this, desk);
        }

        /// <summary>Ends a round: money changes per user id, points, the desk is free again.</summary>
        public void EndGame(Desk desk, Dictionary<int, long> money)
        {
            if (!desk.Playing) return;
            desk.Playing = false;
            SendAll(MainId.MDM_GR_ROOM, Cmd.ASS_GR_GAME_END, (uint)desk.Index, null);
            foreach (Session u in desk.Users.ToArray())
            {
                long delta;
                money.TryGetValue(u.UserID, out delta);
                u.User.i64Money += delta;
                u.User.i64GamePoint += delta;
                if (delta > 0) u.User.uWinCount++; else if (delta < 0) u.User.uLostCount++; else u.User.uMidCount++;
                MSG_GR_R_UserPoint point = new MSG_GR_R_UserPoint();
                point.dwUserID = u.UserID;
                point.dwPoint = delta;
                point.dwMoney = delta;
                point.bWinCount = (byte)(delta > 0 ? 1 : 0);
                point.bLostCount = (byte)(delta < 0 ? 1 : 0);
                point.bMidCount = (byte)(delta == 0 ? 1 : 0);
                SendAll(MainId.MDM_GR_ROOM, Cmd.ASS_GR_USER_POINT, 0, point);
                u.Agree = false;
                u.User.bUserState = USER_SITTING;
                u.Account.Money = u.User.i64Money;
                if (!u.Logged)
                {
                    // A user cut during the round leaves now.
                    u.Logged = true;
                    Leave(u);
                }
            }
            if (HNRoomRuleUtis.IsMatchRoom(Room.dwRoomRule)) ContestRound(desk, money);
            RecordVipGame(desk, money);
            if (desk.PassWord != null && ++desk.Played >= desk.PlayCount) Dissolve(desk, desk.MasterID, true);
        }

        /// <summary>A game ended at a desk (money changes per user id): a sold VIP desk's game goes into its players' play records.</summary>
        public void RecordVipGame(Desk desk, Dictionary<int, long> money)
        {
            VipDesk sold = desk.PassWord != null ? hall.VipDesks.Find(v => v.RoomID == Room.uRoomID && v.DeskID == desk.Index) : null;
            if (sold != null) hall.FinishVipGame(sold, sold.Players.Select(id => money.TryGetValue(id, out long delta) ? (int)delta : 0).ToArray());
        }

        void GameInfo(Session s, Desk desk)
        {
            MSG_GM_S_GameInfo info = new MSG_GM_S_GameInfo();
            info.bGameStation = Game.Station(this, desk);
            info.bWatchOther = (byte)(HNRoomRuleUtis.IsWatchEnable(Room.dwRoomRule) ? 1 : 0);
            info.bWaitTime = 15;
            string text = HNNetToolKit.Instance.SbyteArrayToString(Room.szGameRoomName);
            byte[] head = HNNetToolKit.Instance.StructToBytes(info);
            Send(s, MainId.MDM_GM_GAME_FRAME, Cmd.ASS_GM_GAME_INFO, 0, head.Concat(HNNetToolKit.Instance.Gb2312.GetBytes(text)).ToArray());
            Send(s, MainId.MDM_GM_GAME_FRAME, Cmd.ASS_GM_GAME_STATION, 0, Game.StationData(this, desk, s));
        }

        /// <summary>Sends a game message (main id 180) to one user.</summary>
        public void SendGame(Session s, uint ass, object body)
        {
            Send(s, MainId.MDM_GM_GAME_NOTIFY, ass, 0, body);
        }

        /// <summary>Adds money to a user (a deposit, an award) and tells the room.</summary>
        public void AddMoney(Session s, long money)
        {
            s.User.i64Money += money;
            s.Account.Money = s.User.i64Money;
            MSG_GR_R_InstantUpdate update = new MSG_GR_R_InstantUpdate();
            update.dwUserID = s.UserID;
            update.dwMoney = money;
            SendAll(MainId.MDM_GR_ROOM, Cmd.ASS_GR_UPDATE_MONEY, 0, update);
        }
        #endregion

        #region contest
        void ContestApply(Session s, MSG_GR_ContestApply apply)
        {
            MSG_GR_ContestApplyResult result = new MSG_GR_ContestApplyResult();
            List<Session> applied = sessions.Where(x => x.Logged && x.ContestApplied).ToList();
            bool begun = Desks.Any(d => d.Playing);
            // One table of codes for both, as the hall's match room reads them (HNMatchRoom): 1 applied,
            // 2 withdrawn, 3 already applied, 4 begun, 5 not applied, 6 begun (withdraw), 8 too little money.
            if (apply.iTypeID == 0)
            {
                if (begun) result.iApplyResult = 4;
                else if (s.ContestApplied) result.iApplyResult = 3;
                else if (s.User.i64Money < Room.uLessPoint) result.iApplyResult = 8;
                else
                {
                    s.ContestApplied = true;
                    applied.Add(s);
                    result.iApplyResult = 1;
                }
            }
            else
            {
                if (!s.ContestApplied) result.iApplyResult = 5;
                else if (begun) result.iApplyResult = 6;
                else
                {
                    s.ContestApplied = false;
                    applied.Remove(s);
                    result.iApplyResult = 2;
                }
            }
            Send(s, MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_CONTEST_APPLY, 0, result);

            // The contest begins when the room's start count has applied: one round at a desk.
            // Every change of the applicants is pushed to the room.
            int upPeople = (int)Math.Max(Room.uUpPeople, Room.uDeskPeople);
            MSG_GR_I_ContestInfo info = new MSG_GR_I_ContestInfo();
            info.iContestBegin = applied.Count < upPeople ? 0 : 1;
            info.iContestNum = applied.Count;
            SendAll(MainId.MDM_GR_ROOM, Cmd.ASS_GR_CONTEST_INFO, 0, info);
            if (applied.Count < upPeople) return;
            foreach (Session x in applied) x.User.i64ContestScore = 0;
            TrySeatQueue(applied, true);
            foreach (Desk d in Desks.Where(d => d.Users.Any() && d.Users.All(u => u.ContestApplied)).ToArray())
            {
                foreach (Session u in d.Users) u.Agree = true;
                BeginGame(d);
            }
        }

        /// <summary>After the round: ranks by score, then the awards and the end of the contest.</summary>
        void ContestRound(Desk desk, Dictionary<int, long> money)
        {
            List<Session> players = desk.Users.Where(u => u.ContestApplied).ToList();
            foreach (Session u in players)
            {
                long delta;
                money.TryGetValue(u.UserID, out delta);
                u.User.i64ContestScore += delta;
            }
            List<Session> ranked = players.OrderByDescending(u => u.User.i64ContestScore).ToList();
            for (int i = 0; i < ranked.Count; i++)
            {
                Session u = ranked[i];
                int award = i < ContestAwards.Length ? ContestAwards[i] : 0;
                MSG_GR_ContestChange change = new MSG_GR_ContestChange();
                change.dwUserID = u.UserID;
                change.iContestCount = 0;
                change.i64ContestScore = u.User.i64ContestScore;
                change.iRankNum = i + 1;
                change.iRemainPeople = ranked.Count;
                change.szAward = new sbyte[change.szAward.Length];
                sbyte[] text = HNNetToolKit.Instance.StringToSbyteArray(award + "金币");
                Array.Copy(text, change.szAward, text.Length);
                SendDesk(desk, MainId.MDM_GR_ROOM, Cmd.ASS_GR_CONTEST_CHANGE, 0, change);
            }
            for (int i = 0; i < ranked.Count; i++)
            {
                Session u = ranked[i];
                MSG_GR_ContestAward award = new MSG_GR_ContestAward();
                award.dwUserID = u.UserID;
                award.iAward = i < ContestAwards.Length ? ContestAwards[i] : 0;
                award.iAwardType = 0;
                u.User.i64Money += award.iAward;
                u.Account.Money = u.User.i64Money;
                u.ContestApplied = false;
                // Each player hears of its own award only (a game's match view takes it as its own).
                Send(u, MainId.MDM_GR_ROOM, Cmd.ASS_GR_CONTEST_OVER, 0, award);
            }
            foreach (Session u in players) StandUp(u, true);
        }
        #endregion

        #region vip desk
        /// <summary>Makes a free desk a VIP desk for the master (the hall's buy-desk request); returns the desk, or null.</summary>
        public Desk CreateVipDesk(int masterID, string password, int playCount)
        {
            lock (state)
            {
                Desk desk = Desks.FirstOrDefault(d => d.PassWord == null && !d.Users.Any());
                if (desk == null) return null;
                desk.MasterID = masterID;
                desk.PassWord = password;
                desk.PlayCount = playCount;
                desk.Played = 0;
                return desk;
            }
        }

        void VipDesk(Session s, uint ass, byte[] data)
        {
            if (ass == Cmd.ASS_GR_REQ_VIDEO_INFO)
            {
                VipDeskInfo query = Read<VipDeskInfo>(data);
                Desk desk = query.byDeskIndex < Desks.Length ? Desks[query.byDeskIndex] : null;
                if (desk == null || desk.PassWord == null) return;
                VipDeskInfoResult info = new VipDeskInfoResult();
                info.byDeskIndex = (byte)desk.Index;
                info.iMasterID = desk.MasterID;
                info.szPassWord = new sbyte[20];
                sbyte[] pass = HNNetToolKit.Instance.StringToSbyteArray(desk.PassWord);
                Array.Copy(pass, info.szPassWord, pass.Length);
                info.iPlayCount = desk.PlayCount;
                Send(s, MainId.MDM_GM_GAME_VIDEO, Cmd.ASS_GR_REQ_VIDEO_INFO, 0, info);
                return;
            }
            if (s.DeskNo >= Desks.Length || Desks[s.DeskNo].PassWord == null) return;
            Desk vip = Desks[s.DeskNo];
            if (ass == Cmd.ASS_GR_REQ_VIDEO_FINISH)
            {
                // Before the first round the master dissolves at once; otherwise the desk votes.
                if (vip.Played == 0 && !vip.Playing && s.UserID == vip.MasterID)
                {
                    Dissolve(vip, s.UserID, true);
                    return;
                }
                if (vip.Votes != null) return;
                vip.Votes = new Dictionary<int, bool> { { s.UserID, true } };
                VipDeskDismissNotify notify = new VipDeskDismissNotify();
                notify.iUserID = s.UserID;
                SendDesk(vip, MainId.MDM_GM_GAME_VIDEO, Cmd.ASS_GR_CHECK_VIDEO_FINISH, 0, notify);
                VoteDone(vip);
            }
            else if (ass == Cmd.ASS_REQ_FINISH_AGIEE && vip.Votes != null)
            {
                VipDeskDismissAgree agree = Read<VipDeskDismissAgree>(data);
                vip.Votes[s.UserID] = agree.bAgree == 1;
                VipDeskDismissAgreeRes res = new VipDeskDismissAgreeRes();
                res.iUserID = s.UserID;
                res.bAgree = agree.bAgree;
                SendDesk(vip, MainId.MDM_GM_GAME_VIDEO, Cmd.ASS_GR_RESULT_VIDEO_FINISH_AGREE, 0, res);
                VoteDone(vip);
            }
        }

        /// <summary>A refusal ends the vote; everyone at the desk agreeing dissolves it.</summary>
        void VoteDone(Desk desk)
        {
            if (desk.Votes.Values.Any(v => !v))
            {
                desk.Votes = null;
                Dissolve(desk, desk.MasterID, false);
            }
            else if (desk.Users.All(u => desk.Votes.ContainsKey(u.UserID)))
            {
                desk.Votes = null;
                Dissolve(desk, desk.MasterID, true);
            }
        }

        void Dissolve(Desk desk, int userID, bool success)
        {
            VipDeskRunOut result = new VipDeskRunOut();
            result.bSuccess = (byte)(success ? 1 : 0);
            result.byDeskIndex = (byte)desk.Index;
            result.iUserID = userID;
            SendDesk(desk, MainId.MDM_GM_GAME_VIDEO, Cmd.ASS_GR_REQ_VIDEO_FINISH, 0, result);
            if (!success) return;
            if (desk.Playing) EndGame(desk, new Dictionary<int, long>());
            hall.DropVipDesk((int)Room.uRoomID, desk.Index);
            desk.PassWord = null;
            desk.Played = 0;
            desk.Votes = null;
            foreach (Session u in desk.Users.ToArray()) StandUp(u, true);
        }
        #endregion
    }
}
