/*
 * Drives the client's platform socket against a real hall server and a center server that points
 * at it, with the client's config aimed at that center. Each test triggers client calls and waits
 * for the matching hall event. Expect registers a one-shot listener, runs the action, pumps frames
 * until the event arrives and removes the listener, so requests can be chained in order: Connect
 * first, Login on top of it, then list, agent or notice requests. Singletons such as the platform
 * socket, event center, personal data and the game and room modules carry state between these
 * steps, which is why the constructor and Dispose both free the socket.
 */
using System;
using System.Threading;
using ClientPlat;
using Common;
using EventHandleModel;
using HallEvent;
using Server;
using ShareData;
using Tools;
using Xunit;

namespace Game.Tests
{
	/// <summary>The hall connection against the stand-in center and hall servers.</summary>
	public class HallTests : GameTest, IDisposable
	{
		/// <summary>
		/// A field initializer runs before the constructor body, so the hall's Port is already
		/// known when the center is built from it.
		/// </summary>
		readonly HallServer hall = new HallServer(0, 0, 0.1f);
		readonly CenterServer center;

		public HallTests()
		{
			// Clears the shared platform socket an earlier test may have left, before this test's
			// center port is set.
			PlatFormSocket.Free();
			center = new CenterServer(0, hall.Port, 0);
			// The client's center lookup goes to this port; the center answers with hall.Port,
			// which the connect test reads back as SeverPort.
			PlatFormConfig.Instance.CenterPort = center.Port;
		}

		public void Dispose()
		{
			// The client socket is freed first, then both servers are closed, so the next test's
			// constructor starts from an empty socket.
			PlatFormSocket.Free();
			hall.Dispose();
			center.Dispose();
		}

		/// <summary>Runs frames, a few real milliseconds each, until the condition holds.</summary>
		static void Wait(Func<bool> condition)
		{
			// The 2 ms sleep before each check gives the server threads real time to answer
			// between frames.
			RunUntil(() => { Thread.Sleep(2); return condition(); });
		}

		/// <summary>Does the action and waits for the first event of that id.</summary>
		static T Expect<T>(HNHallEventID id, Action action) where T : class, IEvent
		{
			T got = null;
			// got ?? keeps only the first event when several arrive before the wait ends; the cast
			// throws if an event of another type comes under this id.
			EventHandle handle = e => got = got ?? (T)e;
			// Added before the action runs, so an event the action raises at once is not missed.
			EventCenter.Instance.AddEventListener(id, handle);
			action();
			Wait(() => got != null);
			// Removed after the wait so a later Expect on the same id does not also feed this
			// closure.
			EventCenter.Instance.RemoveEventListener(id, handle);
			return got;
		}

		static PlatFormSocket Plat => PlatFormSocket.Instance;

		void Connect()
		{
			HNHallLoginSeverEvent login = Expect<HNHallLoginSeverEvent>(HNHallEventID.Hall_LoginSever_Event, Plat.StartConnectCenterSever);
			Assert.True(login.LoginState);
		}

		void Login()
		{
			Connect();
			// The password goes out as its MD5 hash; player1 with 123456 is the pair the hall
			// accepts, while the wrong-password test shows another hash is refused.
			Assert.True(Expect<HNLoginHallNoticeEvent>(HNHallEventID.Hall_LoginHall_Event, () => Plat.Login("player1", HNEnctryptTools.MD5Encrypt("123456"))).IsSuccess);
		}

		[Fact]
		public void ConnectGoesThroughTheCenterToTheHallAndAnswersTheHeartbeat()
		{
			HNHallLoginSeverEvent login = Expect<HNHallLoginSeverEvent>(HNHallEventID.Hall_LoginSever_Event, Plat.StartConnectCenterSever);
			Assert.True(login.LoginState);
			Assert.Equal(HNSocketType.HallSocket, login.Type);
			Assert.True(Plat.ConnectState);
			Assert.Equal(hall.Port, Plat.SeverPort);
			Assert.StartsWith("http://127.0.0.1:", WebConfig.Instance.WebRootAddress);
			// Passes only once the hall server has counted at least one heartbeat reply from the
			// client.
			Wait(() => hall.HeartbeatReplies > 0);
		}

		[Fact]
		public void RegisterNormalAndFastAndRefuseATakenName()
		{
			Connect();
			HNRegisterHallNoticeEvent first = Expect<HNRegisterHallNoticeEvent>(HNHallEventID.Hall_Register_Event, () => Plat.AccountRegister("newuser", HNEnctryptTools.MD5Encrypt("pw"), RegisterType.NORMAL));
			Assert.True(first.IsSuccess);
			Assert.Equal("newuser", first.UserName);
			HNRegisterHallNoticeEvent again = Expect<HNRegisterHallNoticeEvent>(HNHallEventID.Hall_Register_Event, () => Plat.AccountRegister("newuser", HNEnctryptTools.MD5Encrypt("pw"), RegisterType.NORMAL));
			Assert.False(again.IsSuccess);
			// The second registration of the same name fails with the server's taken-name tip.
			Assert.Equal("用户名已存在", again.tip);
			// Fast registration sends no name or password; the server makes a guest name and
			// returns a 32-character password, the length of an MD5 hex string.
			HNRegisterHallNoticeEvent fast = Expect<HNRegisterHallNoticeEvent>(HNHallEventID.Hall_Register_Event, () => Plat.AccountRegister(null, null, RegisterType.FAST));
			Assert.True(fast.IsSuccess);
			Assert.StartsWith("guest", fast.UserName);
			Assert.Equal(32, fast.PassWord.Length);
		}

		[Fact]
		public void LoginByNameAndMd5FillsPersonalDataAndAWrongPasswordIsRefused()
		{
			Connect();
			HNLoginHallNoticeEvent wrong = Expect<HNLoginHallNoticeEvent>(HNHallEventID.Hall_LoginHall_Event, () => Plat.Login("player1", HNEnctryptTools.MD5Encrypt("bad")));
			Assert.False(wrong.IsSuccess);
			Assert.Equal("用户不存在或者密码错误，请查证后再次登录", wrong.CodeTip);
			HNLoginHallNoticeEvent ok = Expect<HNLoginHallNoticeEvent>(HNHallEventID.Hall_LoginHall_Event, () => Plat.Login("player1", HNEnctryptTools.MD5Encrypt("123456")));
			Assert.True(ok.IsSuccess);
			// Accounts[0] is the player1 account, so a good login copies its UserID and money into
			// PersonalData.
			Assert.Equal(hall.Accounts[0].UserID, PersonalData.Instance.UserInfo.UserID);
			Assert.Equal(10000, PersonalData.Instance.UserInfo.Money);
			Assert.True(PersonalData.Instance.HallConnectState);
		}

		[Fact]
		public void AgentCheckAndBind()
		{
			Connect();
			HNAgencyRightfulEvent check = Expect<HNAgencyRightfulEvent>(HNHallEventID.AgencyRightful_Event, () => Plat.RequestMakeSureAgency("agent01"));
			Assert.True(check.Result);
			HNAgencyRightfulEvent missing = Expect<HNAgencyRightfulEvent>(HNHallEventID.AgencyRightful_Event, () => Plat.RequestMakeSureAgency("nobody"));
			Assert.Equal("代理商不存在", missing.Tip);
			HNAgencyRightfulEvent bind = Expect<HNAgencyRightfulEvent>(HNHallEventID.AgencyRightful_Event, () => Plat.RequestBindAgency("player1", "agent01"));
			Assert.True(bind.Result);
			// Binding changes the server's own account record, so the test reads the agent from
			// hall.Accounts.
			Assert.Equal("agent01", hall.Accounts[0].Agent);
			HNAgencyRightfulEvent noUser = Expect<HNAgencyRightfulEvent>(HNHallEventID.AgencyRightful_Event, () => Plat.RequestBindAgency("ghost", "agent01"));
			Assert.Equal("用户不存在", noUser.Tip);
		}

		[Fact]
		public void GameListKeepsTheKindsAndTheGamesTheClientHolds()
		{
			Login();
			Expect<HNHallRequestGameListFinishedEvent>(HNHallEventID.Hall_RequestGameListFinished_Event, Plat.RequestGameListInfo);
			Assert.Equal("百家乐", GameInfoModule.Instance.FindGameNameByNameID((uint)GameList.百家乐).GameName);
			// The client keeps as many game names as GameList has values and drops the hall's
			// UnknownGame entry.
			Assert.Equal(Enum.GetValues(typeof(GameList)).Length, GameInfoModule.Instance.GameNameCount);
			Assert.Null(GameInfoModule.Instance.FindGameNameByNameID(HallServer.UnknownGame));
		}

		[Fact]
		public void RoomListHasOnlineCountsAndFollowsThePopulationPush()
		{
			Login();
			Expect<HNHallRequestRoomListFinishedEvent>(HNHallEventID.Hall_RequestRoomListFinished_Event, () => Plat.RequestRoomListInfo(HallServer.KindID, (uint)GameList.百家乐));
			// GetRoomByIndex(1) is the second room, whose listed online count is 20.
			Assert.Equal(2, RoomInfoModule.Instance.RoomCount);
			IRoomInfo room = RoomInfoModule.Instance.GetRoomByIndex(1);
			Assert.Equal(20u, room.OnlineCount);
			Assert.Equal("127.0.0.1", room.ServiceIP);
			uint changed = 0;
			// Only pushes for this room's id change the value; pushes for other rooms leave it as
			// it was.
			Plat.AddRoomPeopleChangeEvent((id, count) => changed = id == room.RoomID ? count : changed);
			// A user comes into the room: its server tells the hall, which pushes the count; leaving, the count follows.
			using RoomServer server = new RoomServer(hall.RoomInfo(hall.Rooms.Find(r => r.RoomID == room.RoomID)), hall, 0);
			// RawUser joins the room server directly with player1's id, without the client's room
			// socket.
			RoomTests.RawUser user = new RoomTests.RawUser(server.Port, hall.Accounts[0].UserID);
			Wait(() => changed == 1);
			Assert.Equal(1u, room.OnlineCount);
			user.Tcp.Close();
			// Closing the raw connection counts as leaving, and the pushed 0 must reach both the
			// delegate and the room record.
			Wait(() => changed == 0 && room.OnlineCount == 0);
		}

		[Fact]
		public void SystemNoticeReachesTheDelegateAsText()
		{
			Connect();
			string notice = null;
			Plat.AddSysNoticeEvent(text => notice = text);
			// The operator types it on the server's console.
			Server.Program.Operate("今晚十点停机维护", hall, new RoomServer[0], null);
			Wait(() => notice != null);
			Assert.Equal("今晚十点停机维护", notice);
		}

		[Fact]
		public void LoginWithoutAConnectionRaisesAFailedConnectEvent()
		{
			// Login is called before any connect, so the client raises a connect event with
			// ConnectState false instead of a login event.
			HNHallConnectEvent e = Expect<HNHallConnectEvent>(HNHallEventID.Hall_Connect_Event, () => Plat.Login("player1", "x"));
			Assert.False(e.ConnectState);
		}

		[Fact]
		public void ACenterThatIsDownReportsFailure()
		{
			// With the center closed the lookup fails and the socket does not become Ready.
			center.Dispose();
			HNHallLoginCenterResultEvent e = Expect<HNHallLoginCenterResultEvent>(HNHallEventID.Hall_LoginCenterSeverResult_Event, Plat.StartConnectCenterSever);
			Assert.False(e.Result);
			Assert.False(Plat.Ready);
		}

		[Fact]
		public void ALookupThatFailedIsTriedAgainWhenTheCenterIsBack()
		{
			int port = center.Port;
			center.Dispose();
			Assert.False(Expect<HNHallLoginCenterResultEvent>(HNHallEventID.Hall_LoginCenterSeverResult_Event, Plat.StartConnectCenterSever).Result);
			using CenterServer back = new CenterServer(port, hall.Port, 0);
			Connect();
			Assert.Equal(hall.Port, Plat.SeverPort);
		}

		[Fact]
		public void PermanentListenersSurviveClearAndEventsFromThreadsArriveOnTheMainThread()
		{
			int mainThread = Thread.CurrentThread.ManagedThreadId, seenOn = 0, normal = 0;
			EventCenter.Instance.AddEventListenerPermanently(HNHallEventID.Hall_QuitGame_Event, e => seenOn = Thread.CurrentThread.ManagedThreadId);
			EventCenter.Instance.AddEventListener(HNHallEventID.Hall_QuitGame_Event, e => normal++);
			// Clear removes the normal listener but keeps the permanent one, so only seenOn can
			// change.
			EventCenter.Instance.Clear();
			// The event is raised from another thread and joined; delivery then happens during a
			// later frame on the test thread, as the thread id check shows.
			Thread t = new Thread(() => EventCenter.Instance.TriggerEvent(new QuitEvent()));
			t.Start();
			t.Join();
			Wait(() => seenOn != 0);
			Assert.Equal(mainThread, seenOn);
			Assert.Equal(0, normal);
		}

		/// <summary>
		/// Minimal hall event that only reports the quit-game id.
		/// </summary>
		class QuitEvent : HNHallEvent
		{
			public override Enum EventType => HNHallEventID.Hall_QuitGame_Event;
		}
	}
}
