// Stand-in only: the hall server. Handshake with a check code, heartbeat, register (normal and
// fast), login by name and MD5 password against an in-memory account table, agent check and bind,
// the game list, room lists with their population, and the population and system-notice pushes.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using ClientPlat;
using DataModel;
using ShareData;
using Sockets;
using Tools;

namespace Server
{
    public partial class Account
    {
        public int UserID;
        public string Name;
        public string NickName;
        public string MD5Pass;
        public long Money;
        public long Bank;
        public int Jewels;
        public string Agent;
        /// <summary>The social sign-in's union id (WeChat, QQ) of an account made by one.</summary>
        public string UnionID;
    }

    public class RoomEntry
    {
        public uint RoomID, KindID, NameID, People;
        public string Name;
        /// <summary>A VIP room: its desks are bought (create room) and joined by password.</summary>
        public bool IsBuyRoom;
        /// <summary>A match room: its rule (RULE_CONTEST) and contest.</summary>
        public uint Rule;
        public int ContestID;
        /// <summary>The money needed to enter; the room server's port when not the hall's room port + RoomID - 1.</summary>
        public uint LessPoint;
        public int Port;
    }

    public partial class HallServer : TcpStandIn
    {
        public const uint KindID = 1;
        public readonly List<Account> Accounts = new List<Account>();
        public readonly List<string> Agents = new List<string> { "agent01" };
        public readonly List<RoomEntry> Rooms = new List<RoomEntry>();
        /// <summary>A game the server lists that the client does not hold.</summary>
        public const uint UnknownGame = 99999999;
        /// <summary>The game whose second room is a VIP room and which has match rooms.</summary>
        public const uint VipGame = (uint)ClientPlat.GameList.百人牛牛;
        /// <summary>斗地主 also has a VIP room (its second) and a match room.</summary>
        public const uint VipGame2 = (uint)ClientPlat.GameList.斗地主;
        /// <summary>The account every room game treats as its super user (super1 / 123456).</summary>
        public const int SuperUserID = 1000;
        public int HeartbeatReplies;
        readonly int roomPort;
        readonly Random random = new Random();
        int nextUserID = 1000;

        public HallServer(int port, int roomPort, float heartbeatSeconds) : base(port)
        {
            this.roomPort = roomPort;
            AddAccount("player1", HNEnctryptTools.MD5Encrypt("123456")).Tickets = 200;
            Accounts.Add(new Account { UserID = SuperUserID, Name = "super1", NickName = "super1", MD5Pass = HNEnctryptTools.MD5Encrypt("123456"), Money = 10000 });
            uint roomID = 1;
            foreach (uint nameID in GameNames().Keys)
                for (int i = 1; i <= 2; i++)
                    Rooms.Add(new RoomEntry { RoomID = roomID++, KindID = KindID, NameID = nameID, People = (uint)(10 * i), Name = "房间" + i, IsBuyRoom = (nameID == VipGame || nameID == VipGame2) && i == 2 });
            // The same game's match rooms: a contest that begins when four have applied, and one timed for the next 20:00.
            Rooms.Add(new RoomEntry { RoomID = roomID, KindID = KindID, NameID = VipGame, Name = "比赛场", Rule = ShareData.HNRoomRuleUtis.RULE_CONTEST, ContestID = 1 });
            Contests.Add(new Contest { ContestID = 1, RoomID = (int)roomID++, NameID = VipGame, EntryFee = 100, RankAward = { [0] = 1000, [1] = 500, [2] = 200 } });
            Rooms.Add(new RoomEntry { RoomID = roomID, KindID = KindID, NameID = VipGame, Name = "定时赛", Rule = ShareData.HNRoomRuleUtis.RULE_TIMING_CONTEST, ContestID = 2 });
            DateTime eight = DateTime.Today.AddHours(20);
            Contests.Add(new Contest { ContestID = 2, RoomID = (int)roomID++, NameID = VipGame, EntryFee = 200, BeginTime = eight > DateTime.Now ? eight : eight.AddDays(1), RankAward = { [0] = 5000, [1] = 2000, [2] = 1000 } });
            // 斗地主's match room: a contest that begins when a desk of three have applied.
            Rooms.Add(new RoomEntry { RoomID = roomID, KindID = KindID, NameID = VipGame2, Name = "比赛场", Rule = ShareData.HNRoomRuleUtis.RULE_CONTEST, ContestID = 3 });
            Contests.Add(new Contest { ContestID = 3, RoomID = (int)roomID, NameID = VipGame2, EntryFee = 100, RankAward = { [0] = 1000, [1] = 500, [2] = 200 } });
            new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep((int)(heartbeatSeconds * 1000));
                    lock (state) foreach (Connection c in connections) if (c.CheckCode >= 0) c.Send(1, 1, 0);
                }
            }) { IsBackground = true }.Start();
        }

        public Account AddAccount(string name, string md5Pass)
        {
            Account a = new Account { UserID = ++nextUserID, Name = name, NickName = name, MD5Pass = md5Pass, Money = 10000 };
            Accounts.Add(a);
            return a;
        }

        static Dictionary<uint, string> GameNames()
        {
            Dictionary<uint, string> names = new Dictionary<uint, string>();
            foreach (GameList game in Enum.GetValues(typeof(GameList))) names[(uint)game] = game.ToString();
            names[UnknownGame] = "未上线游戏";
            return names;
        }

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
            if (p.MainID == 1 && p.AssID == 1) { HeartbeatReplies++; return; }
            switch (p.MainID)
            {
                case PLATFORM_TYPES.MAIN_GP_REGISTER: Register(c, Read<MSG_GP_S_Register>(p)); break;
                case PLATFORM_TYPES.MAIN_GP_LOGON: Login(c, Read<MSG_GP_S_LogonByNameStruct>(p)); break;
                case PLATFORM_TYPES.MAIN_AGENT: Agent(c, p, Read<MSG_GP_SC_Agent>(p)); break;
                // The SMS code is also asked for before login, by the register form.
                case 117: PersonalCentre(c, p, c.User as Account); break;
                case PLATFORM_TYPES.MAIN_GP_LIST:
                    if (p.AssID == PLATFORM_TYPES.ASS_GP_LIST_KIND) GameList(c);
                    else if (p.AssID == PLATFORM_TYPES.ASS_GP_LIST_SERVER) RoomList(c, Read<MSG_GP_SR_GetRoomStruct>(p));
                    break;
                default: Services(c, p); break;
            }
        }

        static T Read<T>(HNPackage p) { return (T)HNNetToolKit.Instance.BytesToStruct(p.GetData(), typeof(T)); }

        static string Text(sbyte[] field) { return HNNetToolKit.Instance.SbyteArrayToString(field); }

        /// <summary>A struct with every fixed-size array allocated.</summary>
        public static T New<T>() where T : new()
        {
            object o = new T();
            foreach (FieldInfo f in typeof(T).GetFields())
            {
                MarshalAsAttribute m = f.GetCustomAttribute<MarshalAsAttribute>();
                if (m != null && f.FieldType.IsArray && f.GetValue(o) == null) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), m.SizeConst));
            }
            return (T)o;
        }

        void Register(Connection c, MSG_GP_S_Register r)
        {
            string name = Text(r.szUserName);
            string pass = Text(r.szPass);
            string agent = Text(r.szAgentName);
            RegisterCode code;
            if (r.byFastRegister == (byte)RegisterType.FAST)
            {
                if (name.Length == 0) name = "guest" + (nextUserID + 1);
                if (pass.Length == 0) pass = HNEnctryptTools.MD5Encrypt(name + random.Next());
            }
            // A social sign-in (WeChat, QQ) names no account: its union id does, and a known one answers with that account.
            string union = Text(r.szUionID);
            Account social = r.byFastRegister == (byte)RegisterType.WEIXIN && union.Length > 0 ? Accounts.Find(a => a.UnionID == union) : null;
            if (r.byFastRegister == (byte)RegisterType.WEIXIN && union.Length > 0)
            {
                name = social?.Name ?? "wx" + (nextUserID + 1);
                pass = social?.MD5Pass ?? HNEnctryptTools.MD5Encrypt(union + random.Next());
            }
            if (name.Length == 0 || pass.Length == 0) code = RegisterCode.rs_hall_register_error;
            else if (social == null && Accounts.Exists(a => a.Name == name)) code = RegisterCode.rs_hall_register_name_exist;
            else if (agent.Length > 0 && !Agents.Contains(agent)) code = RegisterCode.res_hall_register_agency_error;
            else if (r.iTGUserID > 0 && !Accounts.Exists(a => a.UserID == r.iTGUserID)) code = RegisterCode.res_hall_register_promoter_error;
            else code = RegisterCode.rs_hall_register_ok;
            if (code != RegisterCode.rs_hall_register_ok) { c.Send(PLATFORM_TYPES.MAIN_GP_REGISTER, PLATFORM_TYPES.ASS_GP_REGISTER_ACCOUNTS, (uint)code); return; }
            if (social == null)
            {
                Account added = AddAccount(name, pass);
                added.Agent = agent.Length > 0 ? agent : null;
                added.Phone = Text(r.szMobileNo).Length > 0 ? Text(r.szMobileNo) : null;
                if (union.Length > 0) { added.UnionID = union; added.NickName = Text(r.szWeiXinName); }
            }
            Array.Clear(r.szUserName);
            Array.Clear(r.szPass);
            CenterServer.Copy(name, r.szUserName);
            CenterServer.Copy(pass, r.szPass);
            c.Send(PLATFORM_TYPES.MAIN_GP_REGISTER, PLATFORM_TYPES.ASS_GP_REGISTER_ACCOUNTS, (uint)code, r);
        }

        void Login(Connection c, MSG_GP_S_LogonByNameStruct r)
        {
            string name = Text(r.szName);
            Account a = Accounts.Find(x => x.Name == name);
            if (a == null) { c.Send(PLATFORM_TYPES.MAIN_GP_LOGON, PLATFORM_TYPES.ASS_GP_LOGON_ERROR, ProtocalID.ERR_GP_USER_NOT_EXIST); return; }
            if (a.MD5Pass != Text(r.szMD5Pass)) { c.Send(PLATFORM_TYPES.MAIN_GP_LOGON, PLATFORM_TYPES.ASS_GP_LOGON_ERROR, 3); return; }
            c.User = a;
            a.LoginTime = Now();
            MSG_GP_R_LogonResult res = New<MSG_GP_R_LogonResult>();
            res.dwUserID = a.UserID;
            CenterServer.Copy(a.Name, res.szName);
            CenterServer.Copy(a.NickName, res.nickName);
            CenterServer.Copy(a.MD5Pass, res.szMD5Pass);
            res.i64Money = a.Money;
            res.i64Bank = a.Bank;
            res.iJewels = a.Jewels;
            res.iLotteries = a.Tickets;
            res.bLogoID = (uint)a.LogoID;
            // The VIP room left on a disconnect is told once, at the next login.
            res.iCutRoomID = a.CutRoomID;
            a.CutRoomID = -1;
            CenterServer.Copy(a.Phone ?? "", res.szMobileNo);
            res.iBindMobile = a.Phone != null ? 1 : 0;
            c.Send(PLATFORM_TYPES.MAIN_GP_LOGON, PLATFORM_TYPES.ASS_GP_LOGON_SUCCESS, PLATFORM_TYPES.HC_GP_LOGON_SUCCESS, res);
        }

        /// <summary>Operation 1 checks an agent; 2 binds an account to one. Codes: 0 ok, 1 no agent, 2 no user, 3 bad operation.</summary>
        void Agent(Connection c, HNPackage p, MSG_GP_SC_Agent r)
        {
            string agent = Text(r.szAgentName);
            Account user = Accounts.Find(a => a.Name == Text(r.UserName));
            uint code;
            if (r.iOperaType != 1 && r.iOperaType != 2) code = 3;
            else if (!Agents.Contains(agent)) code = 1;
            else if (r.iOperaType == 2 && user == null) code = 2;
            else code = 0;
            if (code == 0 && r.iOperaType == 2) user.Agent = agent;
            c.Send(p.MainID, p.AssID, code, r);
        }

        void GameList(Connection c)
        {
            ComKindInfo kind = New<ComKindInfo>();
            kind.uKindID = KindID;
            CenterServer.Copy("棋牌游戏", kind.szKindName);
            c.Send(PLATFORM_TYPES.MAIN_GP_LIST, PLATFORM_TYPES.ASS_GP_LIST_KIND, 0, new[] { kind });
            List<ComNameInfo> names = new List<ComNameInfo>();
            foreach (KeyValuePair<uint, string> game in GameNames())
            {
                ComNameInfo n = New<ComNameInfo>();
                n.uKindID = KindID;
                n.uNameID = game.Key;
                CenterServer.Copy(game.Value, n.szGameName);
                CenterServer.Copy("1.0.0", n.szVersion);
                foreach (RoomEntry room in Rooms) if (room.NameID == game.Key) n.uOnLineCount += room.People;
                n.bIsBuyRoom = (byte)(Rooms.Exists(room => room.NameID == game.Key && room.IsBuyRoom) ? 1 : 0);
                names.Add(n);
            }
            c.Send(PLATFORM_TYPES.MAIN_GP_LIST, PLATFORM_TYPES.ASS_GP_LIST_NAME, ProtocalID.ERR_GP_LIST_FINISH, names.ToArray());
        }

        void RoomList(Connection c, MSG_GP_SR_GetRoomStruct r)
        {
            List<byte> data = new List<byte>(HNNetToolKit.Instance.StructToBytes(r));
            foreach (RoomEntry room in Rooms)
            {
                if (room.NameID != r.uNameID || room.KindID != r.uKindID) continue;
                data.AddRange(HNNetToolKit.Instance.StructToBytes(RoomInfo(room)));
            }
            c.Send(PLATFORM_TYPES.MAIN_GP_LIST, PLATFORM_TYPES.ASS_GP_LIST_SERVER, PLATFORM_TYPES.ASS_GP_LIST_SERVER_FINISH, data.ToArray());
        }

        /// <summary>A room as the room list gives it; each room's server listens at roomPort + RoomID - 1.</summary>
        public ComRoomInfo RoomInfo(RoomEntry room)
        {
            ComRoomInfo info = New<ComRoomInfo>();
            info.uKindID = room.KindID;
            info.uNameID = room.NameID;
            info.uRoomID = room.RoomID;
            info.uPeopleCount = room.People;
            // 斗地主 is three to a desk, and a hand begins only at a full desk.
            info.uDeskPeople = room.NameID == (uint)ClientPlat.GameList.斗地主 ? 3u : 4u;
            if (room.NameID == (uint)ClientPlat.GameList.斗地主) info.dwRoomRule = HNRoomRuleUtis.RULE_FULL_BEGIN;
            info.uDeskCount = 10;
            info.uMaxPeople = 40;
            info.uServicePort = (uint)(room.Port != 0 ? room.Port : roomPort + room.RoomID - 1);
            info.uLessPoint = room.LessPoint;
            CenterServer.Copy("127.0.0.1", info.szServiceIP);
            CenterServer.Copy(room.Name, info.szGameRoomName);
            info.bIsBuyRoom = (byte)(room.IsBuyRoom ? 1 : 0);
            info.dwRoomRule |= room.Rule;
            info.iContestID = room.ContestID;
            info.uUpPeople = room.ContestID > 0 ? info.uDeskPeople : 0;
            return info;
        }

        /// <summary>A room's population changes: pushed to every client.</summary>
        public void SetRoomPeople(uint roomID, uint people)
        {
            lock (state)
            {
                RoomEntry room = Rooms.Find(r => r.RoomID == roomID);
                room.People = people;
                DL_GP_RoomListPeoCountStruct msg = new DL_GP_RoomListPeoCountStruct { uID = roomID, uOnLineCount = people };
                foreach (Connection c in connections) c.Send(PLATFORM_TYPES.MAIN_GP_LIST, PLATFORM_TYPES.ASS_GP_LIST_CHANGE, 0, new[] { msg });
            }
        }

        /// <summary>A system notice to every client: the talk head, then the GBK text.</summary>
        public void SendNotice(string text)
        {
            lock (state)
            {
                byte[] bytes = HNNetToolKit.Instance.Gb2312.GetBytes(text);
                MSG_GR_RS_NormalTalk talk = new MSG_GR_RS_NormalTalk();
                talk.Init();
                talk.iLength = (short)bytes.Length;
                List<byte> data = new List<byte>(HNNetToolKit.Instance.StructToBytes(talk));
                data.AddRange(bytes);
                foreach (Connection c in connections) c.Send(PLATFORM_TYPES.MAINU_MANAGE_NOTICE, PLATFORM_TYPES.ASS_GR_SYS_GG_RS, 0, data.ToArray());
            }
        }
    }
}
