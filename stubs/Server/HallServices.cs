// Stand-in only: the hall server's services after login: daily sign-in, the money rank, match
// info, VIP desks (config, create, join, reconnect info, money<->jewel, play records), the bank,
// online award, box rewards, first-recharge and VIP daily awards, props and the big trumpet, and
// the personal centre. Every reply is computed from the request and the state below.
using System;
using System.Collections.Generic;
using System.Linq;
using ClientPlat;
using DataModel;
using Sockets;
using Tools;

namespace Server
{
    public partial class Account
    {
        public string BankPass;
        public string Phone;
        public int LogoID;
        public DateTime LoginTime;
        public DateTime LastSign;
        public int SignDays;
        public DateTime OnlineClaimed;
        public bool FirstRegClaimed, BindPhoneClaimed;
        public DateTime SharedClaimed;
        /// <summary>Set only by a test's own call: billing answers unpaid.</summary>
        public long Paid;
        public bool RechargeClaimed;
        public DateTime VipUntil;
        public DateTime VipClaimed;
        /// <summary>The VIP room whose desk the user's connection dropped from, or -1.</summary>
        public int CutRoomID = -1;
        public readonly Dictionary<int, int> Props = new Dictionary<int, int>();

        public string BankPassword => BankPass ?? MD5Pass;
    }

    public class Contest
    {
        public int ContestID, RoomID, EntryFee, Champions, BestRank;
        public uint NameID;
        public DateTime BeginTime;
        public int[] RankAward = new int[3], AwardType = new int[3];
        public readonly HashSet<int> Joined = new HashSet<int>();
    }

    public class VipDesk
    {
        public int Owner, RoomID, DeskID, Jewels;
        public uint NameID;
        public string Password;
        public readonly List<int> Players = new List<int>();
    }

    public class PlayRecord
    {
        public uint NameID;
        public string Password;
        public int[] Users, Scores;
        public DateTime Time;
    }

    public class PropEntry
    {
        public int ID, Price, VipPrice;
        public string Name;
    }

    public partial class HallServer
    {
        public Func<DateTime> Now = () => DateTime.Now;
        public const int SignMoney = 100, OnlineSeconds = 600, OnlineMoney = 200, FirstRegMoney = 2000, BindPhoneMoney = 1000,
            ShareMoney = 300, VipDailyMoney = 500, JewelPrice = 100;
        public readonly int[] VipGameCounts = { 8, 16, 24, 0, 0 }, VipJewels = { 1, 2, 3, 0, 0 };
        public readonly List<Contest> Contests = new List<Contest>();
        public readonly List<VipDesk> VipDesks = new List<VipDesk>();
        public readonly List<PlayRecord> Records = new List<PlayRecord>();
        public readonly List<NET_HALL_BANK_TRANSLOG_RESULT> TransferLogs = new List<NET_HALL_BANK_TRANSLOG_RESULT>();
        public readonly Dictionary<string, string> SmsCodes = new Dictionary<string, string>();
        public readonly List<PropEntry> PropShop = new List<PropEntry>
        {
            new PropEntry { ID = (int)PropType.SmallTrumpet, Name = "小喇叭", Price = 100, VipPrice = 80 },
            new PropEntry { ID = (int)PropType.BigTrumpet, Name = "大喇叭", Price = 500, VipPrice = 400 },
        };

        /// <summary>A VIP desk's game ended: the play goes into its players' records.</summary>
        public void FinishVipGame(VipDesk desk, params int[] scores)
        {
            lock (state) Records.Add(new PlayRecord { NameID = desk.NameID, Password = desk.Password, Users = desk.Players.ToArray(), Scores = scores, Time = Now() });
        }

        /// <summary>A VIP desk was dissolved (or played its last round): the hall forgets it.</summary>
        public void DropVipDesk(int roomID, int deskID)
        {
            lock (state) VipDesks.RemoveAll(d => d.RoomID == roomID && d.DeskID == deskID);
        }

        void Services(Connection c, HNPackage p)
        {
            Account me = c.User as Account;
            if (me == null) return;
            switch (p.MainID)
            {
                case ProtocalID.MDM_GP_SIGN: Sign(c, p, me); break;
                case 133: Rank(c, p, Read<MSG_GP_PaiHangBang_In>(p)); break;
                case ProtocalID.MDM_GP_GET_CONTEST_ROOMID:
                case ProtocalID.MDM_GP_GET_TIMINGMATCH_TIME: Match(c, p, me, Read<MSG_GP_GetContestRoomID>(p)); break;
                case ProtocalID.MDM_GP_DESK_VIP: VipDeskService(c, p, me); break;
                case 139: CutRoomInfo(c, p, me, Read<MSG_GP_S_GET_CUTNETROOMINFO>(p)); break;
                case ProtocalID.MDM_GP_BANK: Bank(c, p, me); break;
                case 135: OnlineAward(c, p, me); break;
                case 144:
                case 143: Missions(c, p, me); break;
                case 132: VipAward(c, p, me); break;
                case 140: Props(c, p, me); break;
                case 115:
                case 112:
                case 117:
                case 113: PersonalCentre(c, p, me); break;
            }
        }

        void Sign(Connection c, HNPackage p, Account me)
        {
            DateTime today = Now().Date;
            bool signed = me.LastSign.Date == today;
            int days = me.LastSign.Date == today.AddDays(-1) || signed ? me.SignDays : 0;
            int money = SignMoney * Math.Min(days + 1, 7);
            if (p.AssID == ProtocalID.ASS_GP_SIGN_CHECK)
            {
                c.Send(p.MainID, p.AssID, 0, new MSG_GP_S_SIGN_CHECK_RESULT { iRs = signed ? 1 : 0, iGetMoney = signed ? 0 : money, byCountDay = (byte)days });
                return;
            }
            if (!signed)
            {
                me.LastSign = today;
                me.SignDays = days + 1;
                me.Money += money;
            }
            c.Send(p.MainID, p.AssID, 0, new MSG_GP_S_SIGN_DO_RESULT { iRs = signed ? 0 : 1, iGetMoney = signed ? 0 : money });
        }

        void Rank(Connection c, HNPackage p, MSG_GP_PaiHangBang_In r)
        {
            MSG_GP_MoneyPaiHangBang_Result res = New<MSG_GP_MoneyPaiHangBang_Result>();
            List<Account> richest = Accounts.OrderByDescending(a => a.Money + a.Bank).Take(Math.Min(r.count, res.items.Length)).ToList();
            for (int i = 0; i < res.items.Length; i++)
            {
                res.items[i] = New<MSG_GP_MoneyPaiHangBang_Item>();
                if (i >= richest.Count) continue;
                CenterServer.Copy(richest[i].NickName, res.items[i].nickName);
                res.items[i].i64Money = richest[i].Money + richest[i].Bank;
            }
            c.Send(p.MainID, p.AssID, 1, res);
        }

        void Match(Connection c, HNPackage p, Account me, MSG_GP_GetContestRoomID r)
        {
            Contest contest = Contests.Find(x => x.ContestID == r.iContestID && x.NameID == r.iGameID);
            if (p.MainID == ProtocalID.MDM_GP_GET_TIMINGMATCH_TIME)
            {
                long begin = contest == null ? 0 : new DateTimeOffset(contest.BeginTime).ToUnixTimeSeconds();
                c.Send(p.MainID, p.AssID, 0, new MSG_GP_GETMatchBeginTime { iGameID = r.iGameID, iContestID = r.iContestID, I64BeginTime = begin });
                return;
            }
            DL_GetContestRoomID res = New<DL_GetContestRoomID>();
            res.iGameID = r.iGameID;
            res.iContestID = r.iContestID;
            if (contest != null)
            {
                res.iRoomID = contest.RoomID;
                // The applicants so far, as the hall's match room shows them ("已有N名玩家报名").
                res.iConstestNum = contest.Joined.Count;
                res.iChampionCount = contest.Champions;
                res.iBestRank = contest.BestRank;
                res.iJoinCount = contest.Joined.Count;
                res.iEntryFee = contest.EntryFee;
                Array.Copy(contest.RankAward, res.iRankAward, 3);
                Array.Copy(contest.AwardType, res.iAwardType, 3);
            }
            c.Send(p.MainID, p.AssID, 0, res);
        }

        ComRoomInfo RoomInfoOf(RoomEntry room)
        {
            ComRoomInfo info = New<ComRoomInfo>();
            info.uKindID = room.KindID;
            info.uNameID = room.NameID;
            info.uRoomID = room.RoomID;
            info.uPeopleCount = room.People;
            info.uDeskPeople = 4;
            info.uDeskCount = 10;
            info.uServicePort = (uint)roomPort;
            info.bIsBuyRoom = 1;
            CenterServer.Copy("127.0.0.1", info.szServiceIP);
            CenterServer.Copy(room.Name, info.szGameRoomName);
            return info;
        }

        void VipDeskService(Connection c, HNPackage p, Account me)
        {
            switch (p.AssID)
            {
                case ProtocalID.ASS_GP_DESK_VIP_CONFIG:
                    MSG_GP_S_VIP_DESK_CONFIG_RES config = new MSG_GP_S_VIP_DESK_CONFIG_RES
                    { iUserID = Read<MSG_GP_S_VIP_DESK_CONFIG>(p).iUserID, iGameCount = VipGameCounts, iJewels = VipJewels };
                    c.Send(p.MainID, ProtocalID.ASS_GP_DESK_VIP_CONFIG_RES, 0, config);
                    break;
                case ProtocalID.ASS_GP_BUY_DESK:
                    c.Send(p.MainID, ProtocalID.ASS_GP_BUY_DESK_RES, 0, BuyDesk(me, Read<MSG_GP_S_BUY_DESK>(p)));
                    break;
                case ProtocalID.ASS_GP_ENTER_DESK:
                    MSG_GP_S_ENTER_VIPDESK enter = Read<MSG_GP_S_ENTER_VIPDESK>(p);
                    string password = Text(enter.szInputPassWord);
                    VipDesk desk = VipDesks.Find(d => d.Password == password);
                    if (desk != null && !desk.Players.Contains(me.UserID)) desk.Players.Add(me.UserID);
                    c.Send(p.MainID, ProtocalID.ASS_GP_ENTER_DESK_RES, 0, new MSG_GP_S_ENTER_VIPDESK_RES { iResult = desk == null ? 0 : 1, iRoomID = desk?.RoomID ?? 0, iDeskID = desk?.DeskID ?? 0 });
                    break;
                case ProtocalID.ASS_GP_MONEYTOJEWEL:
                    long jewels = Read<MSG_GP_S_MONEY_TO_JEWEL>(p).i64Money / JewelPrice;
                    bool ok = jewels > 0 && me.Money >= jewels * JewelPrice;
                    if (ok) { me.Money -= jewels * JewelPrice; me.Jewels += (int)jewels; }
                    c.Send(p.MainID, p.AssID, 0, new MSG_GP_S_MONEY_To_JEWEL_RES { iResult = ok ? 1 : 3, i64Money = me.Money, iJewels = me.Jewels });
                    break;
                case ProtocalID.ASS_GP_JEWELTOMONEY:
                    long sold = Read<MSG_GP_S_MONEY_TO_JEWEL>(p).i64Money;
                    if (sold > 0 && me.Jewels >= sold) { me.Jewels -= (int)sold; me.Money += sold * JewelPrice; }
                    c.Send(p.MainID, p.AssID, 0, new MSG_GP_S_JEWEL_TO_MONEY_RES { i64MoneyEx = me.Money, i64Jewels = me.Jewels });
                    break;
                case ProtocalID.ASS_GP_GETRECORDSHEET:
                    foreach (PlayRecord r in Records.Where(x => x.Users.Contains(me.UserID)))
                    {
                        MSG_GP_S_GetRecordSheetResult res = New<MSG_GP_S_GetRecordSheetResult>();
                        res.iNameID = (int)r.NameID;
                        CenterServer.Copy(r.Password, res.szDeskPassWord);
                        for (int i = 0; i < r.Users.Length && i < 4; i++)
                        {
                            sbyte[] name = HNNetToolKit.Instance.StringToSbyteArray(Accounts.Find(a => a.UserID == r.Users[i]).NickName);
                            Array.Copy(name, 0, res.szNickName, i * 50, Math.Min(name.Length, 49));
                            res.iScore[i] = r.Scores[i];
                        }
                        // The client reads the time as a Windows file time (DateTime.FromFileTimeUtc).
                        res.i64PlayTime = r.Time.ToFileTimeUtc();
                        c.Send(p.MainID, p.AssID, 0, res);
                    }
                    break;
            }
        }

        MSG_GP_S_BUY_DESK_RES BuyDesk(Account me, MSG_GP_S_BUY_DESK r)
        {
            MSG_GP_S_BUY_DESK_RES res = New<MSG_GP_S_BUY_DESK_RES>();
            res.iUserID = me.UserID;
            string gameName = Text(r.szGameName);
            KeyValuePair<uint, string> game = GameNames().FirstOrDefault(g => g.Value == gameName);
            RoomEntry room = Rooms.Find(x => x.NameID == game.Key && x.IsBuyRoom) ?? Rooms.Find(x => x.NameID == game.Key);
            VipDesk desk = VipDesks.Find(d => d.Owner == me.UserID);
            if (desk != null) res.iResult = (int)BuyVipDeskCode.AlreadyCreate;
            else if (room == null || r.iJewels <= 0 || Array.IndexOf(VipJewels, r.iJewels) < 0) res.iResult = (int)BuyVipDeskCode.NoMoreDesk;
            else if (me.Jewels < r.iJewels) res.iResult = (int)BuyVipDeskCode.NotEnoughGold;
            else
            {
                string password;
                do password = random.Next(100000, 1000000).ToString(); while (VipDesks.Exists(d => d.Password == password));
                desk = new VipDesk { Owner = me.UserID, NameID = room.NameID, RoomID = (int)room.RoomID, Jewels = r.iJewels, Password = password,
                    DeskID = Enumerable.Range(0, VipDesks.Count + 1).First(i => !VipDesks.Exists(d => d.RoomID == room.RoomID && d.DeskID == i)) };
                desk.Players.Add(me.UserID);
                VipDesks.Add(desk);
                me.Jewels -= r.iJewels;
                res.iResult = (int)BuyVipDeskCode.Success;
                // The owner passes the password on to the players it invites (here the console shows it).
                Console.WriteLine("VIP desk of " + me.Name + ": room " + desk.RoomID + " desk " + desk.DeskID + ", password " + password);
            }
            if (desk == null) return res;
            res.iRoomID = desk.RoomID;
            res.iDeskID = desk.DeskID;
            res.iJewels = desk.Jewels;
            res.iGameNameID = (int)desk.NameID;
            res.iPassWordLen = desk.Password.Length;
            CenterServer.Copy(desk.Password, res.szPassWord);
            return res;
        }

        void CutRoomInfo(Connection c, HNPackage p, Account me, MSG_GP_S_GET_CUTNETROOMINFO r)
        {
            VipDesk desk = VipDesks.Find(d => d.RoomID == r.iRoomID && d.Players.Contains(me.UserID));
            MSG_GP_S_GET_CUTNETROOMINFO_RES res = New<MSG_GP_S_GET_CUTNETROOMINFO_RES>();
            res.tCutNetRoomInfo = New<ComRoomInfo>();
            if (desk != null)
            {
                res.bSuccess = 1;
                CenterServer.Copy(desk.Password, res.szPassWord);
                res.tCutNetRoomInfo = RoomInfoOf(Rooms.Find(x => x.RoomID == desk.RoomID));
            }
            c.Send(p.MainID, p.AssID, 0, res);
        }

        void Bank(Connection c, HNPackage p, Account me)
        {
            switch (p.AssID)
            {
                case ProtocalID.ASS_GP_BANK_OPEN:
                    TMSG_GP_BankInfo info = New<TMSG_GP_BankInfo>();
                    info.nVer = 1;
                    info.i64Bank = me.Bank;
                    info.i64Wallet = me.Money;
                    CenterServer.Copy(me.BankPassword, info.szTwoPassword);
                    c.Send(p.MainID, p.AssID, ProtocalID.HC_GP_BANK_OPEN_SUC, info);
                    break;
                case ProtocalID.ASS_GP_BANK_CHECK:
                    bank_op_normal op = Read<bank_op_normal>(p);
                    RecvBankType code = RecvBankType.Success;
                    if (Text(op._szMD5Pass) != me.BankPassword) code = RecvBankType.WordError;
                    else if (op._money <= 0 || (op._operate_type == 2 ? me.Money : me.Bank) < op._money) code = RecvBankType.NotEnough;
                    else if (op._operate_type == 2) { me.Money -= op._money; me.Bank += op._money; }
                    else { me.Bank -= op._money; me.Money += op._money; }
                    c.Send(p.MainID, p.AssID, (uint)code, op);
                    break;
                case ProtocalID.ASS_GP_BANK_TRANSFER:
                    MSG_GR_S_TransferMoney t = Read<MSG_GR_S_TransferMoney>(p);
                    string destName = Text(t.szDestNickName);
                    Account dest = Accounts.Find(a => t.bUseDestID == 1 ? a.UserID == t.destUserID : a.NickName == destName);
                    TransferCode tc = TransferCode.Success;
                    if (Text(t.szMD5Pass) != me.BankPassword) tc = TransferCode.PassWordError;
                    else if (dest == null || dest == me) tc = TransferCode.UserNotFound;
                    else if (me.Bank < t.i64Money) { tc = TransferCode.BankMoneyNotEnough; t.i64ActualTransfer = me.Bank; }
                    else
                    {
                        me.Bank -= t.i64Money;
                        dest.Bank += t.i64Money;
                        t.i64ActualTransfer = t.i64Money;
                        t.destUserID = dest.UserID;
                        Array.Clear(t.szDestNickName);
                        CenterServer.Copy(dest.NickName, t.szDestNickName);
                        TransferLogs.Add(new NET_HALL_BANK_TRANSLOG_RESULT { _user_id = me.UserID, _dest_user_id = dest.UserID, _money = t.i64Money, _time = new DateTimeOffset(Now()).ToUnixTimeSeconds() });
                    }
                    c.Send(p.MainID, p.AssID, (uint)tc, t);
                    break;
                case ProtocalID.ASS_GP_BANK_TRANS_RECORD:
                    c.Send(p.MainID, p.AssID, (uint)RecvBankType.OldObject, TransferLogs.Where(l => l._user_id == me.UserID || l._dest_user_id == me.UserID).ToArray());
                    break;
                case ProtocalID.ASS_GP_BANK_CHPWD:
                    TMSG_GP_BankChPwd ch = Read<TMSG_GP_BankChPwd>(p);
                    bool right = Text(ch._MD5Pass_old) == me.BankPassword;
                    if (right) me.BankPass = Text(ch._MD5Pass_new);
                    c.Send(p.MainID, p.AssID, (uint)(right ? ModifyBankPsdCode.Success : ModifyBankPsdCode.Error));
                    break;
            }
        }

        /// <summary>Every OnlineSeconds online since login or the last claim give OnlineMoney.</summary>
        void OnlineAward(Connection c, HNPackage p, Account me)
        {
            DateTime since = me.OnlineClaimed > me.LoginTime ? me.OnlineClaimed : me.LoginTime;
            int left = Math.Max(0, OnlineSeconds - (int)(Now() - since).TotalSeconds);
            if (p.AssID == 1) { c.Send(p.MainID, p.AssID, 0, new MSG_GP_ONLINE_AWARD_CHECK_RESULT { iLeftTime = left, iOnLineTimeMoney = OnlineMoney }); return; }
            // An early claim is answered with the time still to wait.
            MSG_GP_S_ONLINE_AWARD_DO_RESULT res = new MSG_GP_S_ONLINE_AWARD_DO_RESULT { iNextTime = left, iNextMoney = OnlineMoney };
            if (left == 0)
            {
                me.OnlineClaimed = Now();
                me.Money += OnlineMoney;
                res = new MSG_GP_S_ONLINE_AWARD_DO_RESULT { iCurrentGetMoney = OnlineMoney, iNextTime = OnlineSeconds, iNextMoney = OnlineMoney };
            }
            c.Send(p.MainID, p.AssID, 0, res);
        }

        /// <summary>Box rewards (144, shared on 143/1-2) and the first-recharge award (143/0, 143/1 without a body).</summary>
        void Missions(Connection c, HNPackage p, Account me)
        {
            bool shareOpen = me.SharedClaimed.Date != Now().Date;
            bool bindOpen = me.Phone != null && !me.BindPhoneClaimed;
            if (p.MainID == 143)
            {
                long award = me.Paid / 10;
                bool open = me.Paid > 0 && !me.RechargeClaimed;
                if (p.AssID == 1 && open) { me.RechargeClaimed = true; me.Money += award; }
                c.Send(p.MainID, p.AssID, 0, new MSG_GP_Pay_Award_Res { uRes = open ? 1u : 0u, iGetMoney = open ? award : 0 });
                return;
            }
            if (p.AssID == 0)
            {
                c.Send(144, 2, 0, new MSG_GP_S_OTHER_AWARD_CHECK_RES { dwUserID = (uint)me.UserID, bEnable = (byte)(me.FirstRegClaimed ? 0 : 1), i64Money = FirstRegMoney, otherAWard = OtherType.FIRST_REGISTER });
                c.Send(144, 3, 0, new MSG_GP_S_OTHER_AWARD_CHECK_RES { dwUserID = (uint)me.UserID, bEnable = (byte)(bindOpen ? 1 : 0), i64Money = BindPhoneMoney, otherAWard = OtherType.BIND_PHONE });
                c.Send(143, 1, 0, new MSG_GP_S_SHARED_AWARD_CHECK_RESULT { bEnable = (byte)(shareOpen ? 1 : 0), i64Money = ShareMoney });
                return;
            }
            MSG_GP_S_MISSION_DO r = Read<MSG_GP_S_MISSION_DO>(p);
            if (r.eMissionType == MissionType.SHARED_AWARD)
            {
                if (shareOpen) { me.SharedClaimed = Now(); me.Money += ShareMoney; }
                c.Send(143, 2, 0, new MSG_GP_S_SHARED_AWARD_DO_RESULT { dwUserID = (uint)me.UserID, bSucc = (byte)(shareOpen ? 1 : 0) });
                return;
            }
            // The amount the client last saw names the award it claims.
            bool done = false;
            if (r.dwGold == FirstRegMoney && !me.FirstRegClaimed) { me.FirstRegClaimed = done = true; me.Money += FirstRegMoney; }
            else if (r.dwGold == BindPhoneMoney && bindOpen) { me.BindPhoneClaimed = done = true; me.Money += BindPhoneMoney; }
            c.Send(144, 4, 0, new MSG_GP_S_OTHER_AWARD_DO_RESULT { dwUserID = (uint)me.UserID, bSucc = (byte)(done ? 1 : 0) });
        }

        /// <summary>iRs: 0 not a VIP, 1 the award is there (or was just given), 2 already taken today.</summary>
        void VipAward(Connection c, HNPackage p, Account me)
        {
            int rs = me.VipUntil <= Now() ? 0 : me.VipClaimed.Date == Now().Date ? 2 : 1;
            if (p.AssID == 2 && rs == 1) { me.VipClaimed = Now(); me.Money += VipDailyMoney; }
            c.Send(p.MainID, p.AssID, 0, new TAwardInfoByDay { iRs = rs, iArawdMoney = rs == 1 ? VipDailyMoney : 0 });
        }

        MSG_PROP_S_GETPROP PropOf(Account me, PropEntry e)
        {
            MSG_PROP_S_GETPROP prop = New<MSG_PROP_S_GETPROP>();
            prop.byUserID = me.UserID;
            prop.byPropID = e.ID;
            prop.iHoldCount = me.Props.GetValueOrDefault(e.ID);
            prop.iPrice = e.Price;
            prop.iVipPrice = e.VipPrice;
            CenterServer.Copy(e.Name, prop.szPropName);
            return prop;
        }

        /// <summary>Props are paid from the bank at the price the client sends (80 bought, 20 not enough money).</summary>
        void Props(Connection c, HNPackage p, Account me)
        {
            if (p.AssID == 1) { foreach (PropEntry e in PropShop) c.Send(p.MainID, p.AssID, 0, PropOf(me, e)); return; }
            if (p.AssID == 7)
            {
                _TAG_BOARDCAST b = Read<_TAG_BOARDCAST>(p);
                if (me.Props.GetValueOrDefault(b.nPropID) <= 0) { c.Send(p.MainID, p.AssID, 0, b); return; }
                me.Props[b.nPropID]--;
                foreach (Connection other in connections) other.Send(p.MainID, p.AssID, 80, b);
                return;
            }
            _TAG_PROP_BUY buy = Read<_TAG_PROP_BUY>(p);
            PropEntry entry = PropShop.Find(e => e.ID == buy.nPropID);
            if (entry == null) { c.Send(p.MainID, p.AssID, 0); return; }
            int held = me.Props.GetValueOrDefault(entry.ID);
            // Buy-and-use uses a held prop, else buys one at the shop's price and uses it at once.
            long cost = buy.bUse == 0 ? buy.iPropPayMoney : held > 0 ? 0 : entry.Price;
            if (me.Bank < cost) { c.Send(p.MainID, p.AssID, 20); return; }
            me.Bank -= cost;
            me.Props[entry.ID] = buy.bUse == 0 ? held + buy.nPropBuyCount : Math.Max(held - 1, 0);
            c.Send(p.MainID, p.AssID, 80, PropOf(me, entry));
        }

        void PersonalCentre(Connection c, HNPackage p, Account me)
        {
            switch (p.MainID * 100 + p.AssID)
            {
                case 11503:
                    MSG_GP_S_ChPassword ch = Read<MSG_GP_S_ChPassword>(p);
                    bool right = Text(ch.szMD5OldPass) == me.MD5Pass;
                    if (right) me.MD5Pass = Text(ch.szMD5NewPass);
                    c.Send(115, right ? 5u : 6u, 0);
                    break;
                case 11510:
                    MSG_GP_NickNameID_t q = Read<MSG_GP_NickNameID_t>(p);
                    string nick = Text(q._nickname);
                    Account found = Accounts.Find(a => q._nType == 1 ? a.NickName == nick : a.UserID == q._user_id);
                    if (q._nType == 1) q._user_id = found?.UserID ?? 0;
                    else CenterServer.Copy(found?.NickName ?? "", q._nickname);
                    c.Send(p.MainID, p.AssID, 0, q);
                    break;
                case 11201:
                    // The client sends 1 to bind and 0 to unbind; a phone another account has bound is refused (result 0).
                    MSG_GP_S_BindMobile bind = Read<MSG_GP_S_BindMobile>(p);
                    bool taken = bind.dwCommanType == 1 && Accounts.Exists(a => a != me && a.Phone == Text(bind.szMobileNo));
                    if (!taken) me.Phone = bind.dwCommanType == 1 ? Text(bind.szMobileNo) : null;
                    c.Send(p.MainID, p.AssID, 0, new MSG_GP_R_BindMobile { dwUserID = (uint)me.UserID, dwCommanType = bind.dwCommanType, dwCommanResult = taken ? 0u : 1u });
                    break;
                case 11701:
                    MSG_GP_SmsVCode sms = Read<MSG_GP_SmsVCode>(p);
                    string code = random.Next(100000, 1000000).ToString();
                    SmsCodes[Text(sms.szMobileNo)] = code;
                    // The text goes to the phone (here the console); the reply carries its MD5, which the client checks the typed code against.
                    Console.WriteLine("SMS to " + Text(sms.szMobileNo) + ": " + code);
                    CenterServer.Copy(HNEnctryptTools.MD5Encrypt(code), sms.szVCode);
                    c.Send(p.MainID, p.AssID, 0, sms);
                    break;
                case 11301:
                    me.LogoID = (int)Read<MSG_GP_S_SET_LOGO>(p).iLogoID;
                    break;
            }
        }
    }
}
