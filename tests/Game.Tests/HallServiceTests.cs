/*
 * Checks the hall services that follow login by calling the client's PlatFormSocket and logic
 * singletons directly, without any UI. Each test logs in to a HallServer through a CenterServer,
 * sends one request, and waits through Expect or Listen for the event that EventCenter raises when
 * the reply arrives. The result is then compared with both the event's fields and the account
 * state kept in the HallServer. The constructor's Reset has to run before each login, because the
 * logic singletons stay bound to the socket they were created with. Dispose frees the socket
 * before it disposes the servers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ClientPlat;
using DataModel;
using EventHandleModel;
using HallEvent;
using Server;
using ShareData;
using Tools;
using Xunit;

namespace Game.Tests
{
	/// <summary>The hall services after login, through the ClientPlat calls and the stand-in hall and web servers.</summary>
	public class HallServiceTests : GameTest, IDisposable
	{
		/// <summary>
		/// Port 0 lets each server take a free port; CenterServer is built from the hall's and web
		/// server's real ports.
		/// </summary>
		readonly HallServer hall = new HallServer(0, 0, 60f);
		readonly WebServer web = new WebServer(0);
		readonly CenterServer center;
		readonly Account me, other;

		public HallServiceTests()
		{
			// Any socket left by an earlier test is dropped, so PlatFormSocket.Instance below
			// makes a new one.
			PlatFormSocket.Free();
			center = new CenterServer(0, hall.Port, web.Port);
			PlatFormConfig.Instance.CenterPort = center.Port;
			// Reset runs after the center port is set and before any login, so the new singletons
			// attach to this test's socket.
			Reset();
			me = hall.Accounts[0];
			// player2 has the MD5 of "pw2" as its password, and serves as the second party for
			// transfers, lookups and the VIP desk.
			other = hall.AddAccount("player2", HNEnctryptTools.MD5Encrypt("pw2"));
		}

		public void Dispose()
		{
			PlatFormSocket.Free();
			hall.Dispose();
			center.Dispose();
			web.Dispose();
		}

		/// <summary>The logic singletons listen on the hall socket they were made with: new ones for a new socket.</summary>
		static void Reset()
		{
			((HNSingleton<PersonalCenter>)PersonalCenter.Instance).DestroySelf();
			((HNSingleton<BankLogic>)BankLogic.Instance).DestroySelf();
			MissionLogic.Instance.DestroySelf();
			OnlineAwardLogic.Instance.DestroySelf();
			FeatureConfig.Instance.DestroySelf();
			PropManager.Instance.DestroySelf();
			((HNSingleton<UserInfoModule>)UserInfoModule.Instance).DestroySelf();
		}

		static void Wait(Func<bool> condition)
		{
			// The 2 ms sleep lets socket replies arrive between checks; the time limit is left to
			// RunUntil.
			RunUntil(() => { Thread.Sleep(2); return condition(); });
		}

		/// <summary>Listens for the first event of that id from now on.</summary>
		static Func<T> Listen<T>(HNHallEventID id) where T : class, IEvent
		{
			T got = null;
			// The listener is never removed, and got ?? keeps only the first event, so later
			// events of the same id are ignored.
			EventCenter.Instance.AddEventListener(id, e => got = got ?? (T)e);
			return () => got;
		}

		static T Expect<T>(HNHallEventID id, Action action) where T : class, IEvent
		{
			T got = null;
			// Here too only the first event is kept, so replies to earlier requests of the same id
			// cannot overwrite it.
			EventHandle handle = e => got = got ?? (T)e;
			// The listener is added before the action runs, so a reply that arrives at once is not
			// missed.
			EventCenter.Instance.AddEventListener(id, handle);
			action();
			Wait(() => got != null);
			// The listener is removed, so the next Expect for the same id starts clean.
			EventCenter.Instance.RemoveEventListener(id, handle);
			return got;
		}

		static PlatFormSocket Plat => PlatFormSocket.Instance;
		static IUserInfo User => PersonalData.Instance.UserInfo;

		void Login()
		{
			// The center connection has to succeed before the hall login, which sends the account
			// name and the MD5 of its password.
			Assert.True(Expect<HNHallLoginSeverEvent>(HNHallEventID.Hall_LoginSever_Event, Plat.StartConnectCenterSever).LoginState);
			Assert.True(Expect<HNLoginHallNoticeEvent>(HNHallEventID.Hall_LoginHall_Event, () => Plat.Login("player1", HNEnctryptTools.MD5Encrypt("123456"))).IsSuccess);
		}

		[Fact]
		public void DailySignInPaysOnceADayAndGrowsWithTheStreak()
		{
			Login();
			// The first check of the day shows the account as unsigned, and its pay as
			// HallServer.SignMoney.
			HallSignCheckResultEvent check = Expect<HallSignCheckResultEvent>(HNHallEventID.Hall_SignCheckResult_Event, Plat.CheckSignData);
			Assert.False(check.isSigned);
			Assert.Equal(HallServer.SignMoney, check.iGetMoney);
			HNHallSignResultEvent sign = Expect<HNHallSignResultEvent>(HNHallEventID.Hall_SignResult_Event, Plat.Sign);
			Assert.Equal(1, sign.iRs);
			Assert.Equal(10000 + HallServer.SignMoney, me.Money);
			// A second sign-in on the same day returns 0 and pays nothing.
			Assert.Equal(0, Expect<HNHallSignResultEvent>(HNHallEventID.Hall_SignResult_Event, Plat.Sign).iRs);
			Assert.True(Expect<HallSignCheckResultEvent>(HNHallEventID.Hall_SignCheckResult_Event, Plat.CheckSignData).isSigned);
			// The hall's clock is moved one day on, which opens the next day of the streak.
			hall.Now = () => DateTime.Now.AddDays(1);
			check = Expect<HallSignCheckResultEvent>(HNHallEventID.Hall_SignCheckResult_Event, Plat.CheckSignData);
			Assert.Equal(1, check.byCountDay);
			// On the second day of the streak the pay is twice the first: 2 × SignMoney.
			Assert.Equal(2 * HallServer.SignMoney, check.iGetMoney);
		}

		[Fact]
		public void RankListHasTheTwentyRichest()
		{
			// rich0 to rich24 have 0 to 24000 in the bank.
			for (int i = 0; i < 25; i++) hall.AddAccount("rich" + i, "x").Bank = i * 1000;
			Login();
			HNRankInfoEvent rank = Expect<HNRankInfoEvent>(HNHallEventID.RankInfo_Event, Plat.RequestRankListInfo);
			Assert.True(rank.IsSuccess);
			Assert.Equal(20, rank.RankItems.Count);
			Assert.Equal("rich24", rank.RankItems[0].NickName);
			// The ranking adds money to the bank: rich24 has 24000 in the bank plus 10000, which
			// gives 34000.
			Assert.Equal(34000, rank.RankItems[0].GoldNum);
			// Twenty entries run from rich24 down to rich5, since 24 − 19 = 5.
			Assert.Equal("rich5", rank.RankItems[19].NickName);
			// player1's 10000 is below rich5's 15000, so player1 is not in the list.
			Assert.DoesNotContain(rank.RankItems, item => item.NickName == "player1");
		}

		[Fact]
		public void MatchInitAndTimingMatchBeginTime()
		{
			DateTime begin = DateTime.Now.Date.AddHours(20);
			// The contest begins at 20:00 today, and player2 has already joined it.
			Contest contest = new Contest { ContestID = 7, NameID = (uint)GameList.百家乐, RoomID = 3, EntryFee = 50, BeginTime = begin, RankAward = new[] { 1000, 500, 200 } };
			contest.Joined.Add(other.UserID);
			hall.Contests.Add(contest);
			// The room info is built by hand and not from the room list, and it carries the
			// contest id and the timed-contest rule that the requests send.
			ComRoomInfo com = HallServer.New<ComRoomInfo>();
			com.uNameID = contest.NameID;
			com.uRoomID = 3;
			com.iContestID = 7;
			com.uUpPeople = 30;
			com.dwRoomRule = HNRoomRuleUtis.RULE_TIMING_CONTEST;
			IRoomInfo room = new RoomInfo(com);
			Login();
			HNRoomMatchInitEvent init = Expect<HNRoomMatchInitEvent>(HNHallEventID.Room_MatchInit_Event, () => Plat.RequestMatchInit(room));
			Assert.Equal(3, init.iRoomID);
			Assert.Equal(50, init.iEntryFee);
			Assert.Equal(1, init.iConstestNum);
			// The join count comes from the one player already in Joined.
			Assert.Equal(1, init.iJoinCount);
			Assert.Equal(new[] { 1000, 500, 200 }, init.iRankAward);
			HNRoomTimingMatchBeginTimeResEvent time = Expect<HNRoomTimingMatchBeginTimeResEvent>(HNHallEventID.Room_TimingMatchBeginTimeRes_Event, () => Plat.RequestTimingMatchBeginTime(room));
			Assert.Equal(7, time.MatchId);
			Assert.Equal(begin, time.BeginTime);
		}

		[Fact]
		public void VipDeskConfigCreateJoinReconnectExchangeAndRecords()
		{
			me.Jewels = 5;
			Login();
			Expect<HNHallRequestGameListFinishedEvent>(HNHallEventID.Hall_RequestGameListFinished_Event, Plat.RequestGameListInfo);
			Plat.RequestRoomConfig();
			Wait(() => GameInfoModule.Instance.VipRoomGameCountConfig.Count == 3);
			// The room config gives the cost of each game count: a 16-game desk costs 2 jewels.
			Assert.Equal(2, GameInfoModule.Instance.GetGameCountCost(16));

			HNHallCreateRoomResEvent created = Expect<HNHallCreateRoomResEvent>(HNHallEventID.HallCreateRoom_Event, () => Plat.RequestCreateRoom(2, (uint)GameList.百家乐));
			Assert.Equal(BuyVipDeskCode.Success, created.RespondCode);
			Assert.Equal(6, created.PassWord.Length);
			// Creating the desk takes 2 of the 5 jewels, both in the client's user info and on the
			// HallServer account.
			Assert.Equal(3, User.Jewels);
			Assert.Equal(3, me.Jewels);
			// A second create gives back the same desk and takes no jewels again.
			HNHallCreateRoomResEvent again = Expect<HNHallCreateRoomResEvent>(HNHallEventID.HallCreateRoom_Event, () => Plat.RequestCreateRoom(2, (uint)GameList.百家乐));
			Assert.Equal(BuyVipDeskCode.AlreadyCreate, again.RespondCode);
			Assert.Equal(created.PassWord, again.PassWord);
			Assert.Equal(3, User.Jewels);

			// Joining by the password returns the room of the created desk.
			HNHallJoinRoomResEvent join = Expect<HNHallJoinRoomResEvent>(HNHallEventID.HallJoinRoom_Event, () => Plat.RequestJoinRoom(created.PassWord));
			Assert.True(join.IsSuccess);
			Assert.Equal(created.RoomId, join.RoomId);
			// A password that matches no desk gets the error tip.
			Assert.Equal("没有这个房间", Expect<HNHallJoinRoomResEvent>(HNHallEventID.HallJoinRoom_Event, () => Plat.RequestJoinRoom("000000")).ErrorTip);

			HNHallCutVipRoomEvent cut = Expect<HNHallCutVipRoomEvent>(HNHallEventID.HallCutRoom_Event, () => Plat.RequestCutVipRoomInfo(created.RoomId));
			Assert.Equal(created.PassWord, cut.VipRoomPassWord);
			Assert.Equal((uint)created.RoomId, cut.room.RoomID);
			Assert.Same(cut.room, RoomInfoModule.Instance.FindRoomByRoomID((uint)created.RoomId));

			// SendData is called with main id 136: sub id 6 turns money into jewels, sub id 7
			// turns jewels into money.
			MoneyToJewelEvent bought = Expect<MoneyToJewelEvent>(HNHallEventID.MoneyToJewel_Event, () => Plat.SendData(136u, 6u, new MSG_GP_S_MONEY_TO_JEWEL { iUserID = User.UserID, i64Money = 1000 }));
			Assert.Equal(1, bought.MoneyRes.iResult);
			// 1000 money buys 10 jewels, so 3 + 10 = 13 jewels and 10000 − 1000 = 9000 money.
			Assert.Equal(13, bought.MoneyRes.iJewels);
			Assert.Equal(9000, bought.MoneyRes.i64Money);
			// 100000 is more than the account holds, so result 3 comes back.
			Assert.Equal(3, Expect<MoneyToJewelEvent>(HNHallEventID.MoneyToJewel_Event, () => Plat.SendData(136u, 6u, new MSG_GP_S_MONEY_TO_JEWEL { i64Money = 100000 })).MoneyRes.iResult);
			// Five jewels sell for 500: 13 − 5 = 8 jewels and 9000 + 500 = 9500 money.
			JewelToMoneyEvent sold = Expect<JewelToMoneyEvent>(HNHallEventID.JewelToMoney_Event, () => Plat.SendData(136u, 7u, new MSG_GP_S_MONEY_TO_JEWEL { i64Money = 5 }));
			Assert.Equal(8, sold.MoneyRes.i64Jewels);
			Assert.Equal(9500, sold.MoneyRes.i64MoneyEx);

			VipDesk desk = hall.VipDesks[0];
			desk.Players.Add(other.UserID);
			// The desk's game ends on its room server (where the sold desk took its password at the first sit).
			using (RoomServer room = new RoomServer(hall.RoomInfo(hall.Rooms.Find(r => r.RoomID == created.RoomId)), hall, 0))
			{
				RoomServer.Desk played = room.Desks[desk.DeskID];
				played.PassWord = desk.Password;
				room.BeginGame(played);
				// Scores are given by user id: +30 for me and −30 for player2.
				room.EndGame(played, new Dictionary<int, long> { { me.UserID, 30 }, { other.UserID, -30 } });
			}
			HNRecordEvent record = Expect<HNRecordEvent>(HNHallEventID.Hall_RecordResult_Event, RecordControl.Instance.RequestRecordData);
			Assert.Equal(created.PassWord, HNNetToolKit.Instance.SbyteArrayToString(record.result.szDeskPassWord));
			// The score array has four seats; the seats with no player stay 0.
			Assert.Equal(new[] { 30, -30, 0, 0 }, record.result.iScore);
			// The nicknames are packed into 50-byte slots, so the second player's name is at bytes
			// 50 to 99.
			Assert.Equal("player2", HNNetToolKit.Instance.SbyteArrayToString(record.result.szNickName[50..100]));
		}

		[Fact]
		public void BankOpenStoreWithdrawTransferAndPassword()
		{
			me.Bank = 5000;
			me.BankPass = HNEnctryptTools.MD5Encrypt("bankpw");
			Login();
			BankLogic bank = BankLogic.Instance;
			// Opening the bank reports the account's 5000 bank balance to the client.
			Assert.True(Expect<HNBankOpenEvent>(HNHallEventID.Bank_Open_Event, bank.RequestOpenBank).Result);
			Assert.Equal(5000, User.BankMoney);

			Assert.Equal("存款成功", Expect<HNBankSoreAndDrawResultEvent>(HNHallEventID.Bank_StoreAndDrawResult_Event, () => bank.RequestStoreMoney(1000)).Tip);
			Assert.Equal(6000, User.BankMoney);
			// Storing moves money from the wallet to the bank: 5000 + 1000 in the bank, 10000 −
			// 1000 in the wallet.
			Assert.Equal(9000, User.Money);
			Assert.Equal("取款成功", Expect<HNBankSoreAndDrawResultEvent>(HNHallEventID.Bank_StoreAndDrawResult_Event, () => bank.RequestGetMoney(500, "bankpw")).Tip);
			Assert.Equal(5500, me.Bank);
			Assert.Equal(9500, User.Money);
			Assert.Equal("错误密码", Expect<HNBankSoreAndDrawResultEvent>(HNHallEventID.Bank_StoreAndDrawResult_Event, () => bank.RequestGetMoney(500, "bad")).Tip);
			// 99999 is more than the 5500 in the bank.
			Assert.Equal("余额不足", Expect<HNBankSoreAndDrawResultEvent>(HNHallEventID.Bank_StoreAndDrawResult_Event, () => bank.RequestGetMoney(99999, "bankpw")).Tip);

			// An empty name with true transfers by user id; the other call below passes a name
			// with false.
			HNBankTransferResultEvent byId = Expect<HNBankTransferResultEvent>(HNHallEventID.Brank_TransferResult_Event, () => bank.RequestTransfer("", other.UserID, true, "bankpw", 300));
			Assert.True(byId.Result);
			Assert.Contains("player2", byId.Tip);
			Assert.True(Expect<HNBankTransferResultEvent>(HNHallEventID.Brank_TransferResult_Event, () => bank.RequestTransfer("player2", 0, false, "bankpw", 200)).Result);
			// The two transfers, 300 + 200, reach player2, and my bank drops from 5500 to 5000.
			Assert.Equal(500, other.Bank);
			Assert.Equal(5000, User.BankMoney);
			Assert.Equal("您输入的密码没有通过验证，请重新输入密码！", Expect<HNBankTransferResultEvent>(HNHallEventID.Brank_TransferResult_Event, () => bank.RequestTransfer("player2", 0, false, "bad", 200)).Tip);
			Assert.Equal("转帐目标不存在,请查实帐号再试!", Expect<HNBankTransferResultEvent>(HNHallEventID.Brank_TransferResult_Event, () => bank.RequestTransfer("ghost", 0, false, "bankpw", 200)).Tip);
			Assert.Equal("转帐不成功！您银行中只有5000金币，不够支付本次转帐9000金币。", Expect<HNBankTransferResultEvent>(HNHallEventID.Brank_TransferResult_Event, () => bank.RequestTransfer("player2", 0, false, "bankpw", 9000)).Tip);
			// Only the two successful transfers are logged; the three failures add nothing.
			Assert.Equal(2, hall.TransferLogs.Count);

			Assert.Equal("修改银行密码失败，旧银行不正确！", Expect<HNBankModifyPsdEvent>(HNHallEventID.Bank_MondifyPSD_Event, () => bank.RequestModifyPsd("bad", "new")).Tip);
			Assert.True(Expect<HNBankModifyPsdEvent>(HNHallEventID.Bank_MondifyPSD_Event, () => bank.RequestModifyPsd("bankpw", "new")).Result);
			Assert.Equal(HNEnctryptTools.MD5Encrypt("new"), me.BankPass);
		}

		[Fact]
		public void OnlineAwardCountsDownThenPays()
		{
			DateTime now = DateTime.Now;
			// The hall's clock reads the local variable through the closure, so assigning now
			// below moves the server's time.
			hall.Now = () => now;
			Login();
			HNHallOnLineAwardCheckResultEvent check = Expect<HNHallOnLineAwardCheckResultEvent>(HNHallEventID.Hall_OnLineAwardCheckResult_Event, OnlineAwardLogic.Instance.RequestOnlineInfo);
			Assert.Equal(HallServer.OnlineSeconds, check.LeftTime);
			Assert.Equal(HallServer.OnlineMoney, check.AwardMoney);
			// Asking before the time is up pays 0.
			HNHallOnLineAwardDoResultEvent early = Expect<HNHallOnLineAwardDoResultEvent>(HNHallEventID.Hall_OnLineAwardDoResult_Event, OnlineAwardLogic.Instance.GetAward);
			Assert.Equal(0, early.CurrentGetMoney);
			// The clock is moved forward by exactly the award interval, which makes the next claim
			// pay.
			now = now.AddSeconds(HallServer.OnlineSeconds);
			HNHallOnLineAwardDoResultEvent paid = Expect<HNHallOnLineAwardDoResultEvent>(HNHallEventID.Hall_OnLineAwardDoResult_Event, OnlineAwardLogic.Instance.GetAward);
			Assert.Equal(HallServer.OnlineMoney, paid.CurrentGetMoney);
			// After a payment the countdown starts again from the full interval.
			Assert.Equal(HallServer.OnlineSeconds, paid.NextTime);
			Assert.Equal(10000 + HallServer.OnlineMoney, me.Money);
		}

		[Fact]
		public void MissionBoxRewardsAreCheckedAndClaimedOnce()
		{
			me.Phone = "13800000000";
			Login();
			MissionLogic missions = MissionLogic.Instance;
			// All three listeners are set before RequestInfo, because a single request answers
			// with three separate events.
			Func<HNHallFirstRegAwardResultEven> firstReg = Listen<HNHallFirstRegAwardResultEven>(HNHallEventID.FirstRegResult_Event_Hall_Award);
			Func<HNHallBPAwardResultEven> bindPhone = Listen<HNHallBPAwardResultEven>(HNHallEventID.BPResult_Event_Hall_Award);
			Func<HNHallSharedAwardResultEven> shared = Listen<HNHallSharedAwardResultEven>(HNHallEventID.SharedResult_Event_Hall_Award);
			missions.RequestInfo();
			Wait(() => firstReg() != null && bindPhone() != null && shared() != null);
			Assert.Equal(1, firstReg().bEnable);
			Assert.Equal(HallServer.BindPhoneMoney, bindPhone().i64Money);
			Assert.Equal(1, shared().SharedAward.bEnable);

			// The first claim uses the default other-award type, and the second names the
			// bind-phone award; the phone set above makes the second one claimable.
			Assert.Equal(1, Expect<OtherAwardCompletedEvent>(HNHallEventID.OtherAwardComplete_Event_Hall_Award, () => missions.GetAward(MissionType.OTHER_AWARD)).bSucc);
			Assert.Equal(1, Expect<OtherAwardCompletedEvent>(HNHallEventID.OtherAwardComplete_Event_Hall_Award, () => missions.GetAward(MissionType.OTHER_AWARD, OtherType.BIND_PHONE)).bSucc);
			ShareAwardCompletedEvent share = Expect<ShareAwardCompletedEvent>(HNHallEventID.SharedAwardComplete_Event_Hall_Award, () => missions.GetAward(MissionType.SHARED_AWARD));
			Assert.Equal(1, share.bSucc);
			Assert.Equal((uint)me.UserID, share.Userid);
			Assert.Equal(10000 + HallServer.FirstRegMoney + HallServer.BindPhoneMoney + HallServer.ShareMoney, me.Money);
			// A claim that has already been paid returns 0.
			Assert.Equal(0, Expect<OtherAwardCompletedEvent>(HNHallEventID.OtherAwardComplete_Event_Hall_Award, () => missions.GetAward(MissionType.OTHER_AWARD)).bSucc);
		}

		[Fact]
		public void FirstRechargeAndVipDailyAwardsReachTheirDelegates()
		{
			Login();
			FirstRechargeAward recharge = new FirstRechargeAward();
			(bool ok, long money)? shown = null, taken = null;
			// The delegates record only the flag and the money; the third argument is ignored.
			recharge.AddShowInfoEvent((ok, money, point) => shown = (ok, money));
			recharge.AddResureEvent((ok, money, point) => taken = (ok, money));
			recharge.RequestAwardInfo();
			Wait(() => shown != null);
			Assert.False(shown.Value.ok);
			me.Paid = 6000;
			shown = null;
			recharge.RequestAwardInfo();
			Wait(() => shown != null);
			// With 6000 paid, the first-recharge award offered is 600.
			Assert.Equal((true, 600L), shown.Value);
			recharge.GetAward();
			Wait(() => taken != null);
			Assert.Equal((true, 600L), taken.Value);
			recharge.Destroy();

			me.VipUntil = DateTime.Now.AddDays(1);
			VipAwardLogic vip = new VipAwardLogic();
			(int rs, int money)? got = null;
			vip.AddResureEvent((rs, money) => got = (rs, money));
			vip.GetAward();
			Wait(() => got != null);
			Assert.Equal((1, HallServer.VipDailyMoney), got.Value);
			got = null;
			// A second daily VIP claim comes back with result 2 and pays nothing more.
			vip.GetAward();
			Wait(() => got != null);
			Assert.Equal(2, got.Value.rs);
			// The total is the starting 10000 plus the 600 recharge award plus one VIP daily
			// payment.
			Assert.Equal(10000 + 600 + HallServer.VipDailyMoney, me.Money);
		}

		[Fact]
		public void PersonalCentrePasswordPhoneSmsLookupAndAvatar()
		{
			Login();
			PersonalCenter centre = PersonalCenter.Instance;
			Assert.False(Expect<HNHallModifyUserInfoResultEvent>(HNHallEventID.Hall_ModifyUserInfoResult_Event, () => centre.MondifyUserPSD("bad", "newpw")).Result);
			Assert.True(Expect<HNHallModifyUserInfoResultEvent>(HNHallEventID.Hall_ModifyUserInfoResult_Event, () => centre.MondifyUserPSD("123456", "newpw")).Result);
			Assert.Equal(HNEnctryptTools.MD5Encrypt("newpw"), me.MD5Pass);

			string code = null;
			// The callback receives the MD5 of the code that the server stored for the phone, not
			// the code itself.
			centre.AddVerifyCodeCallback(c => code = c);
			centre.RequestSmsVerifyCode("13800000000", "player1");
			Wait(() => code != null);
			Assert.Equal(HNEnctryptTools.MD5Encrypt(hall.SmsCodes["13800000000"]), code);
			bool? bound = null;
			centre.AddBingCallback(b => bound = b);
			centre.BindPhone(true, "13800000000");
			Wait(() => bound == true);
			Assert.Equal("13800000000", me.Phone);
			bound = null;
			// Passing false unbinds, and the server clears the account's phone.
			centre.BindPhone(false, "13800000000");
			Wait(() => bound == true);
			Assert.Null(me.Phone);

			Assert.Equal(other.UserID, Expect<HNQueryNickOrUidResultEvent>(HNHallEventID.Hall_QueryNickOrUid, () => centre.QueryUidByNickname("player2")).Uid);
			Assert.Equal("player2", Expect<HNQueryNickOrUidResultEvent>(HNHallEventID.Hall_QueryNickOrUid, () => centre.QueryNicknameByUid(other.UserID)).NickName);
			// A nickname that does not exist returns uid 0.
			Assert.Equal(0, Expect<HNQueryNickOrUidResultEvent>(HNHallEventID.Hall_QueryNickOrUid, () => centre.QueryUidByNickname("ghost")).Uid);

			centre.MondifyUserLogo(7);
			Wait(() => me.LogoID == 7);
		}

		[Fact]
		public void FeatureSwitchesAndServiceInfoFollowTheWebServer()
		{
			// The feature switch is set before connecting, so the client's first request already
			// sees mall turned off.
			web.Features["mall"] = false;
			Assert.True(Expect<HNHallLoginSeverEvent>(HNHallEventID.Hall_LoginSever_Event, Plat.StartConnectCenterSever).LoginState);
			FeatureConfig config = FeatureConfig.Instance;
			config.RequestFeatureConfig();
			config.RequestServiceInfo();
			config.RequestShareInfo();
			// The three requests answer separately; the wait ends only when all three results have
			// arrived.
			Wait(() => !config.FeatureIsOpen(FeatureType.mall) && config.CustomTel == "4008001234" && config.ShareUrl == "http://127.0.0.1/share");
			Assert.True(config.FeatureIsOpen(FeatureType.signin));
			Assert.True(config.FeatureIsOpen(FeatureType.task));
			Assert.Equal("4008001", config.CustomSms);
		}

		[Fact]
		public void PropsOpenBuyBuyAndUseAndTheBigTrumpetBroadcast()
		{
			me.Bank = 2000;
			Login();
			PropLogic props = PropLogic.Instance;
			PropManager held = PropManager.Instance;
			props.OpenProp();
			// OpenProp loads the shop's prices; a Big Trumpet costs 500.
			Wait(() => held.GetPropPrice(PropType.BigTrumpet) == 500);
			Assert.Equal("大喇叭", held.GetPropName(PropType.BigTrumpet));
			HNPropBuyResEvent bought = Expect<HNPropBuyResEvent>(HNHallEventID.Prop_BuyRes_Event, () => props.BuyProp(PropType.BigTrumpet, 2));
			Assert.True(bought.IsSuccess);
			Assert.Equal(2, held.GetPropCount(PropType.BigTrumpet));
			// Props are paid from the bank: 2 × 500 takes 2000 down to 1000.
			Assert.Equal(1000, me.Bank);
			// Three more would cost 1500 against the 1000 left, so the purchase is refused.
			HNPropBuyResEvent tooDear = Expect<HNPropBuyResEvent>(HNHallEventID.Prop_BuyRes_Event, () => props.BuyProp(PropType.BigTrumpet, 3));
			Assert.False(tooDear.IsSuccess);
			Assert.Contains("金币不足", tooDear.Tip);

			// Buy-and-use pays the shop's price for a prop not held and uses it at once.
			props.BuyAndUserProp(PropType.SmallTrumpet, false);
			Wait(() => held.GetPropPrice(PropType.SmallTrumpet) == 100);
			// The Small Trumpet's 100 comes out of the bank, 1000 − 100 = 900, and since it is
			// used at once the count stays 0.
			Assert.Equal(900, me.Bank);
			Assert.Equal(0, held.GetPropCount(PropType.SmallTrumpet));

			HNBigTrumpetChatEvent said = Expect<HNBigTrumpetChatEvent>(HNHallEventID.Prop_BigTrumpetChat_Event, () => props.SendBoardCast("大家好", null, TrumpetType.Big));
			Assert.True(said.IsSuccess);
			Assert.Equal(new[] { "player1", "大家好" }, new[] { said.UserName, said.Content });
			// Broadcasting uses one of the two Big Trumpets held.
			Assert.Equal(1, held.GetPropCount(PropType.BigTrumpet));
		}

		[Fact]
		public void HeadIconComesFromTheWebServersImageThenFromTheCachedFile()
		{
			// A separate temporary folder is used as persistentDataPath, so the cached image file
			// can be read back from it.
			string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "head-test-" + Guid.NewGuid().ToString("N"));
			UnityEngine.Application.persistentDataPath = data;
			me.LogoID = 3;
			string file = me.UserID + "_3.png";
			// The web server serves a 30 × 40 PNG at users/{UserID}_3.png, the file name taken
			// from the logo id.
			web.Images["users/" + file] = new UnityEngine.Texture2D(30, 40).EncodeToPNG();
			Login();
			UserHeadBaseInfo head = null;
			UserInfoModule.Instance.LoadUserHeadIcon(me.UserID, h => head = h);
			Wait(() => head != null);
			Assert.Equal((30, 40), (head.sprite.texture.width, head.sprite.texture.height));
			// The download is also written into the data folder under the same file name.
			Assert.Equal(web.Images["users/" + file], System.IO.File.ReadAllBytes(System.IO.Path.Combine(data, file)));

			// A new run finds the file: the web server no longer has the image.
			web.Images.Clear();
			((HNSingleton<UserInfoModule>)UserInfoModule.Instance).DestroySelf();
			head = null;
			// With the module recreated and the web image gone, the icon can only come from the
			// cached file.
			UserInfoModule.Instance.LoadUserHeadIcon(me.UserID, h => head = h);
			Wait(() => head != null);
			Assert.Equal(40, head.sprite.texture.height);
			// The folder is removed only if every assert above has passed.
			System.IO.Directory.Delete(data, true);
		}
	}
}
