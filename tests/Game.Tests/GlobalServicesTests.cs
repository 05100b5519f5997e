using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ClientPlat;
using DataModel;
using EventHandleModel;
using HallEvent;
using HallUI;
using HNPlugin;
using Server;
using ShareData;
using Tools;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>[F6] The global window (GloblePropWindow: TextTip, UIShowBox, UIQuitGameControl) and the services it carries, against the stand-in servers.</summary>
	public class GlobalServicesTests : GameTest, IDisposable
	{
		/// <summary>
		/// Me logs in as player1; Other is the player2 account that tests add with AddAccount
		/// before a second player connects.
		/// </summary>
		const int Me = 1001, Other = 1002;
		static readonly string Pass = HNEnctryptTools.MD5Encrypt("123456");
		/// <summary>
		/// Prefix of the quit window's content paths; Dump takes it with the trailing slash
		/// trimmed.
		/// </summary>
		const string Quit = "GloblePropWindow/QuitGameControl/Content/";

		/// <summary>The hall's room servers listen from here on; the VIP room's port is a free one.</summary>
		readonly int roomPort = FreePort() - (int)VipRoomID + 1;
		/// <summary>
		/// Not readonly: the reconnect tests dispose the hall and put a new one on the same port.
		/// </summary>
		HallServer hall;
		/// <summary>
		/// Serves the uploaded voices and user icons that later tests read and fill through
		/// web.Voices and web.Images; its port goes to the center server.
		/// </summary>
		readonly WebServer web = new WebServer(0);
		readonly CenterServer center;
		/// <summary>
		/// Created only by StartToHall, so Dispose uses the null-conditional call.
		/// </summary>
		DownloadServer download;
		/// <summary>
		/// Set by Room or VipRoom, and only in tests that call one of them.
		/// </summary>
		RoomServer room;
		/// <summary>
		/// The game-side consumer of the room socket set up by InGame; the pause test waits for its
		/// Station.
		/// </summary>
		RoomTests.TestTable table;
		/// <summary>
		/// Raw sockets of other players, closed in Dispose.
		/// </summary>
		readonly List<RoomTests.RawUser> raws = new List<RoomTests.RawUser>();
		/// <summary>
		/// A folder per test instance, so files such as the picked image never carry over; Dispose
		/// deletes it.
		/// </summary>
		readonly string data = Path.Combine(Path.GetTempPath(), "global-test-" + Guid.NewGuid().ToString("N"));

		public GlobalServicesTests()
		{
			// Pointed at the temp folder before any server or client code can write there.
			Application.persistentDataPath = data;
			hall = new HallServer(0, roomPort, 60f);
			// Drops any platform socket left from earlier, so the next one reads the center port
			// set just below.
			PlatFormSocket.Free();
			center = new CenterServer(0, hall.Port, web.Port);
			PlatFormConfig.Instance.CenterPort = center.Port;
			// As the first scene's Awake does.
			Loom.Init();
			GloblePropWindow.CheckLoad();
			Player.Frame();
		}

		/// <summary>
		/// Undoes the static state the tests touch: platform, Android fakes, quit flags and network
		/// reachability. Then it stops the background download before the servers it talks to are
		/// disposed.
		/// </summary>
		public void Dispose()
		{
			Application.platform = RuntimePlatform.LinuxPlayer;
			AndroidJavaObject.Calls.Clear();
			AndroidJavaObject.Answers.Clear();
			foreach (RoomTests.RawUser r in raws) r.Tcp.Close();
			RoomSocket.Free();
			PlatFormSocket.Free();
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(null);
			GameListAdapter.isWithHall = false;
			UIQuitGameControl.IsQuitGame = false;
			UIQuitGameControl.RunState = default(GameRunState);
			// isQuiting is a private static field, so reflection clears it; if the field were
			// renamed, GetField would return null and SetValue would throw.
			typeof(UIQuitGameControl).GetField("isQuiting", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			AssetsManager.AssetAutoDown.Instance.StopAutoDown();
			download?.Dispose();
			room?.Dispose();
			hall.Dispose();
			center.Dispose();
			web.Dispose();
			Player.Reset();
			try { Directory.Delete(data, true); } catch (IOException) { }
		}

		static int FreePort()
		{
			// Binding port 0 lets the system pick a free loopback port, which is read back and
			// released.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		/// <summary>The room id of the hall's VIP room (百人牛牛's second room).</summary>
		static readonly uint VipRoomID = new Func<uint>(() => { using HallServer probe = new HallServer(0, 0, 60f); return probe.Rooms.Find(r => r.IsBuyRoom && r.NameID == HallServer.VipGame).RoomID; })();

		/// <summary>Runs frames in real time (the start's downloads, sockets) until the condition holds.</summary>
		static void Live(Func<bool> condition, float seconds = 60f)
		{
			// Sleeps one frame's length of real time (20 ms at a FrameTime of 0.02), so game time
			// keeps pace with real downloads and sockets.
			RunUntil(() => { Thread.Sleep((int)(Player.FrameTime * 1000)); return condition(); }, seconds);
		}

		/// <summary>Starts the program (scene Transitional: versions, the hall's bundles), then logs in on the login screen, to the hall.</summary>
		void StartToHall()
		{
			// The Transitional scene's version check and bundle downloads come from this server.
			download = new DownloadServer(web.Port).Start();
			// On mobile data the background prefetch stays off.
			Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			// Transitional's next level is the login screen, not a game.
			TransitionalSence.NextLevelName = "login";
			TransitionalSence.IsGame = false;
			SceneManager.LoadScene("Transitional");
			// The login scene alone is not enough; Transitional's instance must be gone too, so
			// its work has finished.
			Live(() => SceneManager.GetActiveScene().name == "login" && TransitionalSence.Instance == null);
			Player.Command("type Canvas/login_front/interaction/login/AccountInputField player1");
			Player.Command("type Canvas/login_front/interaction/login/PassInputField 123456");
			Player.Command("click Canvas/login_front/Buttons/login/loginButton");
			// The hall's UI exists only once the login has gone through.
			Live(() => HallUIControl.Instance != null);
		}

		/// <summary>The hall's VIP room on its port, its desk 0 bought by another player with this password; the game's scene an empty stand-in.</summary>
		RoomEntry VipRoom(string password)
		{
			// Other owns the VIP desk, so its account must exist on the hall.
			hall.AddAccount("player2", Pass);
			RoomEntry entry = hall.Rooms.Find(r => r.IsBuyRoom && r.NameID == HallServer.VipGame);
			// The hall's rooms listen at roomPort + RoomID - 1. With FreePort returning 40000 and
			// a VipRoomID of 2, roomPort is 39999 and this room gets 39999 + 2 - 1 = 40000, the
			// free port.
			room = new RoomServer(hall.RoomInfo(entry), hall, roomPort + (int)entry.RoomID - 1);
			// Desk 0 is bought by Other, who is already in its player list; the password is what a
			// joining player must give.
			hall.VipDesks.Add(new VipDesk { Owner = Other, RoomID = (int)entry.RoomID, DeskID = 0, NameID = entry.NameID, Password = password, Jewels = 1, Players = { Other } });
			// Loading the game's scene builds only an empty root, so the tests check the way into
			// the game, not the game itself.
			Player.Scenes[entry.NameID.ToString()] = () => Player.Root("GameRoot");
			return entry;
		}

		/// <summary>Runs frames, a few real milliseconds each (sockets and HTTP are real), until the condition holds.</summary>
		static void Wait(Func<bool> condition, float seconds = 30f)
		{
			// Unlike Live, each frame sleeps only 2 ms, enough for the socket threads to run while
			// game time moves fast.
			RunUntil(() => { Thread.Sleep(2); return condition(); }, seconds);
		}

		static bool Shows(string text)
		{
			// Searches the whole scene dump, so any visible text matches.
			return Player.Dump().Contains(text);
		}

		/// <summary>Through the center to the hall, logged in as player1 (what the login screen does).</summary>
		void LoginHall()
		{
			bool ok = false;
			// The listener goes up before the connect so the success event cannot be missed; the
			// |= keeps ok true once any event reports success.
			EventCenter.Instance.AddEventListener(HNHallEventID.Hall_LoginHall_Event, e => ok |= ((HNLoginHallNoticeEvent)e).IsSuccess);
			PlatFormSocket.Instance.StartConnectCenterSever();
			// Login is sent only after the center connection reports its login state.
			Wait(() => PlatFormSocket.Instance.LoginState);
			PlatFormSocket.Instance.Login("player1", Pass);
			Wait(() => ok);
		}

		/// <summary>A room of 百家乐 on its own stand-in room server, as the hall's room list gives it.</summary>
		IRoomInfo Room()
		{
			ComRoomInfo info = new ComRoomInfo();
			// A 百家乐 room with 3 desks of 4 seats, so InGame(2, 3) is the last seat of the last
			// desk.
			info.uNameID = (uint)GameList.百家乐;
			info.uRoomID = 7;
			info.uDeskCount = 3;
			info.uDeskPeople = 4;
			info.uMaxPeople = 100;
			info.uLessPoint = 100;
			info.szServiceIP = HNNetToolKit.Instance.StringToSbyteArray("127.0.0.1").Concat(new sbyte[32]).Take(32).ToArray();
			info.szGameRoomName = new sbyte[64];
			// Port 0 on the constructor; the port the server actually uses is written into the
			// info before the client gets it.
			room = new RoomServer(info, hall, 0);
			info.uServicePort = (uint)room.Port;
			return new RoomInfo(info);
		}

		/// <summary>
		/// In a game as LaunchGame leaves the program: logged in, seated at the desk and seat kept for a
		/// reconnect, the room socket is the game's service and a table consumes it. The Transitional
		/// scene is an empty stand-in (the way back only needs its name).
		/// </summary>
		void InGame(int desk, int seat)
		{
			LoginHall();
			bool entered = false;
			// Listener registered before OpenRoom, as in LoginHall.
			EventCenter.Instance.AddEventListener(HNHallEventID.Room_Login_Event, e => entered |= ((HNRoomLoginEvent)e).IsFinished);
			RoomSocket.Instance.OpenRoom(Room());
			Wait(() => entered);
			RoomSocket.Instance.RequestSit(desk, seat);
			Wait(() => PersonalData.Instance.UserInfo.DeskNo == desk);
			// The desk and seat the quit control keeps are the ones a reconnect sits at again.
			UIQuitGameControl.Instance.TempDeskNo = desk;
			UIQuitGameControl.Instance.TempSeat = seat;
			GameListAdapter.isWithHall = true;
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(RoomSocket.Instance);
			table = new RoomTests.TestTable();
			// Transitional is only a root named Canvas; the way back is checked through the scene
			// name and NextLevelName.
			Player.Scenes["Transitional"] = () => Player.Root("Canvas");
			UIQuitGameControl.RunState = GameRunState.InGame;
		}

		/// <summary>Waits for the way back: the Transitional scene for the hall, the desk left.</summary>
		void WaitBackToHall()
		{
			// Both the scene change and an empty room are needed: the desk is left over the
			// socket, independently of the scene load.
			Wait(() => SceneManager.GetActiveScene().name == "Transitional" && !room.Desks.Any(d => d.Users.Any()));
			Assert.Equal("Hall", TransitionalSence.NextLevelName);
			// Leaving the game unhooks the table from the room socket.
			Assert.Null(RoomSocket.Instance.GetConsumercs());
		}

		[Fact]
		public void TipShowsItsTextThenHidesAfterItsTime()
		{
			// A 1-second tip: still shown at 0.5 s, gone within 3 s, and never before 1 s of game
			// time.
			TextTip.Instance.ShowTip("hello", 1f);
			Player.Frame();
			Assert.Contains("\"hello\"", Player.Dump());
			Player.RunFor(0.5f);
			Assert.True(TextTip.Instance.isShowing);
			RunUntil(() => !TextTip.Instance.isShowing, 3f);
			Assert.True(Time.time >= 1f);
			Assert.DoesNotContain("\"hello\"", Player.Dump());
		}

		[Fact]
		public void BoxCallsTheChosenCallbackAndCloses()
		{
			string chosen = null;
			UIShowBox.Instance.ShowBoxMsg("sure?", () => chosen = "ok", () => chosen = "cancel");
			Player.Frame();
			// The close button runs the cancel callback and hides the box.
			Player.Command("click GloblePropWindow/ShowBox/CloseButton");
			Assert.Equal("cancel", chosen);
			Assert.False(UIShowBox.Instance.gameObject.activeSelf);

			// With the fourth argument true, the box shows no close button, so only the sure
			// callback can run.
			UIShowBox.Instance.ShowBoxMsg("only ok", () => chosen = "ok", null, true);
			Player.Frame();
			Assert.False(UIShowBox.Instance.transform.Find("CloseButton").gameObject.activeSelf);
			Player.Command("click GloblePropWindow/ShowBox/SureButton");
			Assert.Equal("ok", chosen);
		}

		[Fact]
		public void BackKeyInAGameAsksThenReturnToHallLeavesTheDeskThroughTransitional()
		{
			InGame(0, 1);
			Player.Command("key Escape");
			// 1.1 s lets the quit window's opening tween finish before its buttons are clicked.
			Player.RunFor(1.1f);
			string screen = Player.Dump(Quit.TrimEnd('/'));
			// In a game only the game's quit content shows, not the hall's.
			Assert.Contains("GameQuitContent", screen);
			Assert.DoesNotContain("HallQuitContent", screen);
			Player.Command("click " + Quit + "GameQuitContent/ReturnHall");
			Player.Frame();
			Assert.Contains("您确认要退出游戏吗?", Player.Dump("GloblePropWindow"));
			Player.Command("click GloblePropWindow/ShowBox/SureButton");
			WaitBackToHall();
		}

		[Fact]
		public void SentAwayFromTheDeskInAGameTheBoxTellsThenBackToTheHall()
		{
			InGame(1, 0);
			// The room stands the player up; the box that follows offers only the sure button.
			room.StandUp(Me);
			Wait(() => Shows("系统请您离开房间"));
			Assert.False(Player.Target("GloblePropWindow/ShowBox/CloseButton").activeSelf);
			Player.Command("click GloblePropWindow/ShowBox/SureButton");
			WaitBackToHall();
		}

		[Fact]
		public void AHallDropShowsTheTipsReconnectsLogsInAgainAndRefreshesTheGameList()
		{
			LoginHall();
			// The reconnect here runs with the hall's game list open.
			UIQuitGameControl.RunState = GameRunState.InGameList;
			int port = hall.Port;
			hall.Dispose();
			Wait(() => Shows("正在重连大厅服务器..."));
			Assert.False(PersonalData.Instance.HallConnectState);
			// Same port as the dropped hall, so the client's reconnect finds it; room port 0 as no
			// room is used.
			hall = new HallServer(port, 0, 60f);
			Wait(() => Shows("重新获取游戏列表完成!"));
			Assert.True(PersonalData.Instance.HallConnectState);
			Assert.Equal("百家乐", GameInfoModule.Instance.FindGameNameByNameID((uint)GameList.百家乐).GameName);
		}

		[Fact]
		public void AHallThatStaysAwayPastTheTimeoutQuitsTheProgram()
		{
			LoginHall();
			UIQuitGameControl.RunState = GameRunState.InGameList;
			int port = hall.Port;
			hall.Dispose();
			// The host is there but its hall never answers: no check code comes.
			TcpListener hung = new TcpListener(IPAddress.Loopback, port);
			hung.Start();
			try
			{
				Wait(() => Player.QuitRequested, 120f);
				Assert.Contains("重连大厅服务器超时，程序将自动退出", Player.Dump());
				Assert.True(Time.time >= 30f);
			}
			finally
			{
				hung.Stop();
			}
		}

		[Fact]
		public void AfterAPauseInAGameTheRoomReconnectsSitsAtTheSameSeatAndAsksForTheGameInfo()
		{
			InGame(2, 3);
			// A pause over 2 s drops the room; a 1.2 s pause elsewhere keeps it.
			Player.Pause(2.5f);
			Wait(() => Shows("正在重连房间服务器..."));
			// The table getting a Station shows that the game info was asked for again after the
			// re-sit.
			Wait(() => table.Station != null);
			Assert.Contains("成功重连房间服务器", Player.Dump());
			// Same desk and seat as before the pause, from the kept TempDeskNo and TempSeat.
			Assert.Equal(Me, room.Desks[2].Seats[3].UserID);
		}

		[Fact]
		public void BackKeyInTheHallAsksThenQuitFreesTheSocketsAndQuits()
		{
			StartToHall();
			Player.Command("key Escape");
			Player.RunFor(1.1f);
			string screen = Player.Dump(Quit.TrimEnd('/'));
			Assert.Contains("HallQuitContent", screen);
			Assert.DoesNotContain("GameQuitContent", screen);
			Player.Command("click " + Quit + "HallQuitContent/QuitHallButton");
			// Quitting from the hall frees the platform socket along with requesting the quit.
			Assert.True(Player.QuitRequested);
			Assert.Null(PlatFormSocket.Instance);
		}

		[Fact]
		public void AfterTheOwnSitAtAVipDeskTheGamesSceneLoadsThroughTransitional()
		{
			RoomEntry vip = VipRoom("135790");
			StartToHall();
			// The game is on the phone (its icon's download), the room list known (the join window asks for it).
			bool downloaded = false, listed = false;
			// The game's download marks it present on the phone; without it the VIP entry would
			// not launch the game.
			new AssetsManager.AssetMultiDown().BeginDownGame((int)vip.NameID, () => downloaded = true);
			EventCenter.Instance.AddEventListener(HNHallEventID.Hall_RequestRoomListFinished_Event, e => listed = true);
			PlatFormSocket.Instance.RequestRoomListInfo(HallServer.KindID, vip.NameID);
			Live(() => downloaded && listed);

			// The quit control's VIP entry logs into the room, sits with the password and launches
			// through Transitional.
			UIQuitGameControl.Instance.StartEnterVipDesk(vip.RoomID, 0, "135790");
			Live(() => Shows("正在启动游戏,请稍后..."));
			Live(() => SceneManager.GetActiveScene().name == vip.NameID.ToString());
			Assert.Equal(GameRunState.InGame, UIQuitGameControl.RunState);
			Assert.Same(RoomSocket.Instance, HNSingleton<GameListAdapter>.Instance.GetSocketSevice());
			// The player takes seat 0, the first free one, since Other owns the desk without
			// sitting.
			Assert.Equal(Me, room.Desks[0].Seats[0].UserID);
		}

		[Fact]
		public void EnteringAVipDeskWhereThePlayerAlreadySitsLaunchesTheGameWithoutASecondSit()
		{
			RoomEntry vip = VipRoom("135790");
			StartToHall();
			bool downloaded = false, entered = false;
			new AssetsManager.AssetMultiDown().BeginDownGame((int)vip.NameID, () => downloaded = true);
			EventCenter.Instance.AddEventListener(HNHallEventID.Room_Login_Event, e => entered |= ((HNRoomLoginEvent)e).IsFinished);
			PlatFormSocket.Instance.RequestRoomListInfo(HallServer.KindID, vip.NameID);
			// The room must be in RoomInfoModule before OpenRoom, which takes the module's entry.
			Live(() => downloaded && RoomInfoModule.Instance.FindRoomByRoomID(vip.RoomID) != null);
			// Seated at seat 0 of the desk before entering it; seat 1 is empty.
			RoomSocket.Instance.OpenRoom(RoomInfoModule.Instance.FindRoomByRoomID(vip.RoomID));
			Live(() => entered);
			RoomSocket.Instance.RequestSit(0, 0, "135790");
			Live(() => UserInfoModule.Instance.FindUser(0, 0) != null);

			UIQuitGameControl.Instance.StartEnterVipDesk(vip.RoomID, 0, "135790");
			Live(() => SceneManager.GetActiveScene().name == vip.NameID.ToString());
			Assert.Equal(Me, room.Desks[0].Seats[0].UserID);
			// Seat 1 stays empty: no second sit was sent for the player who already sat.
			Assert.Null(room.Desks[0].Seats[1]);
		}

		[Fact]
		public void AnInvitationOnThePhoneJoinsItsVipDeskAfterLogin()
		{
			Application.platform = RuntimePlatform.Android;
			RoomEntry vip = VipRoom("246810");
			// The bridge's answer is "nameID,password", the format GetInviteInfo splits.
			AndroidJavaObject.Answers["GetInviteInfo"] = vip.NameID + ",246810";
			StartToHall();
			Live(() => SceneManager.GetActiveScene().name == vip.NameID.ToString());
			Assert.Equal(Me, room.Desks[0].Seats[0].UserID);
			// Joining through the invitation also adds the player to the desk's player list on the
			// hall.
			Assert.Contains(Me, hall.VipDesks[0].Players);
		}

		[Fact]
		public void AVipRoomLeftOnADisconnectIsEnteredAgainAfterLogin()
		{
			RoomEntry vip = VipRoom("112233");
			// The player is already a member of the desk.
			hall.VipDesks[0].Players.Add(Me);
			// An earlier run: the player sat at the VIP desk, then the phone lost the room.
			PersonalData.Instance.UserInfo.UserID = Me;
			PersonalData.Instance.UserInfo.MD5PassWord = Pass;
			bool entered = false;
			EventCenter.Instance.AddEventListener(HNHallEventID.Room_Login_Event, e => entered |= ((HNRoomLoginEvent)e).IsFinished);
			RoomSocket.Instance.OpenRoom(new RoomInfo(hall.RoomInfo(vip)));
			Wait(() => entered);
			RoomSocket.Instance.RequestSit(0, 2, "112233");
			Wait(() => room.Desks[0].Seats[2] != null);
			RoomSocket.Free();
			// Once the socket is freed the hall records the room the player left in, which the
			// next login reads back.
			Wait(() => hall.Accounts[0].CutRoomID == (int)vip.RoomID);
			// Clears the program's state, so the start below is a fresh one.
			Player.Reset();

			StartToHall();
			Live(() => SceneManager.GetActiveScene().name == vip.NameID.ToString());
			// After the login the player is seated again at seat 0 of the desk.
			Assert.Equal(Me, room.Desks[0].Seats[0].UserID);
		}

		[Fact]
		public void SwitchAccountClosesTheSocketsClearsTheModulesAndShowsTheLoginScreen()
		{
			StartToHall();
			bool listed = false;
			EventCenter.Instance.AddEventListener(HNHallEventID.Hall_RequestRoomListFinished_Event, e => listed = true);
			PlatFormSocket.Instance.RequestRoomListInfo(HallServer.KindID, (uint)GameList.百家乐);
			Live(() => listed);
			Player.Command("key Escape");
			Player.RunFor(1.1f);
			Player.Command("click " + Quit + "HallQuitContent/SwitchAccount");
			Live(() => SceneManager.GetActiveScene().name == "login" && PlatFormSocket.Instance.LoginState);
			// Switching account empties the room and user modules and reconnects the platform
			// socket for the next login.
			Assert.Equal(0, RoomInfoModule.Instance.RoomCount);
			Assert.Null(UserInfoModule.Instance.FindUser(Me));
			Assert.Contains("AccountInputField", Player.Dump());
		}

		[Fact]
		public void APauseUnderTwoSecondsKeepsTheRoomAndAHallDropInAGameIsLeftAlone()
		{
			InGame(0, 0);
			// 1.2 s is under the 2-second threshold, so the room socket is kept.
			Player.Pause(1.2f);
			int port = hall.Port;
			hall.Dispose();
			Wait(() => !PlatFormSocket.Instance.isConnected);
			Player.RunFor(3f);
			// While in a game, a hall drop neither closes the room nor starts the hall's reconnect
			// tips.
			Assert.True(RoomSocket.Instance.isConnected);
			Assert.DoesNotContain("正在重连", Player.Dump());
			// A new hall takes the dropped one's port again, with the room port restored.
			hall = new HallServer(port, roomPort, 60f);
		}

		[Fact]
		public void ASeatTakenWhileThePhoneSleptEndsTheResumeAndGoesBackToTheHall()
		{
			hall.AddAccount("player2", Pass);
			InGame(2, 3);
			Player.Pause(2.1f);
			// The 2.1 s pause made the server end the connection; Other then takes the freed seat.
			RoomTests.RawUser other = new RoomTests.RawUser(room.Port, Other);
			raws.Add(other);
			// The server has ended the slept connection, which freed the seat.
			Wait(() => room.Desks[2].Seats[3] == null);
			// The password is an empty array of the length a fresh MSG_GR_S_UserSit has.
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, new MSG_GR_S_UserSit { bDeskIndex = 2, bDeskStation = 3, szPassword = new sbyte[new MSG_GR_S_UserSit().szPassword.Length] });
			Wait(() => Shows("重新坐下失败,将自动返回大厅"));
			Wait(() => SceneManager.GetActiveScene().name == "Transitional");
			Assert.Equal("Hall", TransitionalSence.NextLevelName);
			Assert.Equal(Other, room.Desks[2].Seats[3].UserID);
		}

		[Fact]
		public void ARoomThatRefusesTheLoginAfterAPauseSendsBackToTheHallAndTheRoomIsClosed()
		{
			InGame(1, 1);
			// 50 is below the room's uLessPoint of 100, so the login after the pause is refused.
			hall.Accounts[0].Money = 50;
			Player.Pause(2.1f);
			Wait(() => Shows("重连服务器失败,将自动返回大厅"));
			Wait(() => SceneManager.GetActiveScene().name == "Transitional");
			// After the scene change, 2.5 s more must pass without the room socket connecting
			// again.
			Player.RunFor(2.5f);
			Assert.False(RoomSocket.Instance.isConnected);
		}

		[Fact]
		public void AVoiceTheServerDoesNotHaveShowsTheDownloadFailure()
		{
			WebConfig.Instance.WebRootAddress = "http://127.0.0.1:" + web.Port + "/";
			// The web server holds no voice 99, so the download fails.
			VoiceChatPlayer.Instance.DownLoadVoiceAndPlay(99);
			Wait(() => Shows("下载失败!"));
			Assert.False(VoiceChatPlayer.Instance.Audio.isPlaying);
		}

		[Fact]
		public void ASoundPausedForARecordingPlaysOnToItsEndWhenTheRecordingIsCancelled()
		{
			// A 2-second clip (88200 samples at 44100 Hz). It plays 0.5 s, stays paused for the 1
			// s of recording and resumes on cancel. At 1 s after the cancel it has played 1.5 s
			// and is still on; 1.5 s later it is past its 2 s and has ended.
			HNMusicPlayLifeTime coin = HNAudioManager.Instance.Play(AudioClip.Create("coin", 44100 * 2, 1, 44100, false), 1f, 1f);
			Player.RunFor(0.5f);
			Assert.True(VoiceChatRecord.Instance.StartRecord());
			Player.RunFor(1f);
			VoiceChatRecord.Instance.CancelRecord();
			Player.RunFor(1f);
			Assert.True(coin.IsPlaying && coin.Audio.isPlaying);
			Player.RunFor(1.5f);
			Assert.False(coin.IsPlaying);
		}

		[Fact]
		public void HoldToTalkRecordsUploadsAndSendsTheVoiceAndAReceivedVoiceDownloadsAndPlaysWithTheMusicPaused()
		{
			hall.AddAccount("player2", Pass);
			InGame(0, 0);
			RoomTests.RawUser other = new RoomTests.RawUser(room.Port, Other);
			raws.Add(other);
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, new MSG_GR_S_UserSit { bDeskIndex = 0, bDeskStation = 1, szPassword = new sbyte[new MSG_GR_S_UserSit().szPassword.Length] });
			Wait(() => room.Desks[0].Seats[1] != null);
			AudioSource music = HNAudioManager.Instance.GetComponent<AudioSource>();
			// A 60-second background clip, long enough to still be playing throughout the test.
			HNAudioManager.Instance.PlayBackground(AudioClip.Create("bgm", 44100 * 60, 1, 44100, false));
			// As the game's chat view: each voice id the room brings is played (the own one is kept, not fetched).
			List<int> heard = new List<int>();
			int played = 0;
			EventCenter.Instance.AddEventListener(HNHallEventID.Game_VoiceChat_Event, e =>
			{
				HNRoomVoiceChatEvent v = (HNRoomVoiceChatEvent)e;
				heard.Add(v.voiceID);
				// Only Other's voice is downloaded; the player's own id is just recorded.
				if (v.userID == Other) VoiceChatPlayer.Instance.DownLoadVoiceAndPlay(v.voiceID, id => played = id);
			});

			Assert.True(VoiceChatRecord.Instance.StartRecord());
			// Recording pauses the music and stopping resumes it.
			Assert.False(music.isPlaying);
			Player.RunFor(1f);
			VoiceChatRecord.Instance.StopRecord();
			Assert.True(music.isPlaying);
			// The player's voice gets id 1 on the web server, uploaded under the player's id.
			Wait(() => Shows("发送语音成功") && heard.Contains(1));
			Assert.Equal(Me.ToString(), web.Voices[1].UserID);
			// The room relays it to the other player on its own connection.
			Wait(() => other.Received().Exists(p => p.MainID == MainId.MDM_GM_GAME_NOTIFY && p.AssID == Cmd.ASS_SC_VOICE));

			// The other player's voice (the same second of sound): its id comes through the room, it downloads and plays.
			lock (web.Voices) web.Voices[2] = (Other.ToString(), web.Voices[1].Audio);
			// Other announces voice 2 through the room, the same audio as voice 1.
			other.Send(MainId.MDM_GM_GAME_NOTIFY, Cmd.ASS_SC_VOICE, new ASS_GR_Voice { uUserID = Other, uVoiceID = 2 });
			AudioSource voice = VoiceChatPlayer.Instance.Audio;
			Wait(() => voice.isPlaying);
			Assert.False(music.isPlaying);
			// About 1 s long, the time recorded above.
			Assert.InRange(voice.clip.length, 1f, 1.05f);
			// The callback gets the voice id after playback ends, and the music plays again.
			Wait(() => played == 2);
			Assert.True(music.isPlaying);
		}

		[Fact]
		public void AndroidBridgeCallsReachTheDeviceWithTheCodesArgumentsAndItsAnswersComeBack()
		{
			Application.platform = RuntimePlatform.Android;
			AndroidJavaObject.Calls.Clear();
			// Each bridge call is recorded as its method name and arguments joined by spaces,
			// compared in order below.
			AndroidPlatformUtil.instance.Service(1, "4008001234", "", "");
			AndroidPlatformUtil.instance.Share(2, "来玩");
			object picked = null;
			// The picked photo is written as image.png in persistentDataPath, which is the test's
			// temp folder.
			MobileUtil.instance.ChoosePicture(path => picked = path, false, 120, 80);
			UICopyText copy = Player.Root("Copy", typeof(UICopyText)).GetComponent<UICopyText>();
			copy.text.text = "ID:1001";
			// The filter strips "ID:" from the copied text, leaving 1001 for the clipboard.
			copy.filterStr = "ID:";
			bool copied = false;
			copy.copyFinish = () => copied = true;
			copy.OnClickCopy();
			// The answer is split into name id and password, as the invitation test relies on.
			AndroidJavaObject.Answers["GetInviteInfo"] = "11100200,135790";
			MobileUtil.instance.GetInviteInfo(out int nameId, out string password);

			Assert.Equal(new[] { "callUtil 1 4008001234  ", "share 2 game-client 来玩", "TakePhoto False 120 80", "SetTextToClipboard 1001", "GetInviteInfo" }, AndroidJavaObject.Calls);
			Assert.Equal(Path.Combine(Application.persistentDataPath, "image.png"), picked);
			Assert.Equal(AndroidJavaObject.Photo, File.ReadAllBytes((string)picked));
			Assert.True(copied);
			Assert.Equal((11100200, "135790"), (nameId, password));
		}

		[Fact]
		public void LogoCopyFitsTheScreenUserIconDownloadsOnceAndTheCardViewShowsAndPutsTheCardBack()
		{
			// The logo prefab's image holds a wide picture.
			Player.Prefabs["/logoSprite"] = logo => logo.GetComponent<UnityEngine.UI.Image>().sprite = Sprite.Create(new Texture2D(3840, 540), new Rect(0, 0, 3840, 540), Vector2.zero);
			// The 3840×540 logo is fitted to 1920 width, giving 1920 × 540 / 3840 = 270 height;
			// the holder without a sprite hides itself.
			GameObject holder = Player.Root("Logo", typeof(LogoSwitch));
			GameObject noLogo = Player.Root("NoLogo");
			noLogo.AddComponent<LogoSwitch>().logoSprite = null;
			Player.Frame();
			RectTransform logo = (RectTransform)holder.transform.Find("logoSprite(Clone)");
			Assert.Equal(new Vector2(1920, 270), logo.sizeDelta);
			Assert.False(noLogo.activeSelf);

			WebConfig.Instance.WebRootAddress = "http://127.0.0.1:" + web.Port + "/";
			// The icon is served under users/{userID}_{index}.png.
			web.Images["users/1001_3.png"] = new Texture2D(64, 48).EncodeToPNG();
			Sprite icon = null;
			holder.GetComponent<LogoSwitch>().StartCoroutine(UGUITools.LoadUserIcon(Me, 3, s => icon = s));
			Wait(() => icon != null);
			Assert.Equal((64f, 48f, Vector2.zero), (icon.rect.width, icon.rect.height, icon.pivot));
			// With the web images cleared, the second load still yields the 64-pixel icon, so it
			// comes from what the first load kept.
			web.Images.Clear();
			icon = null;
			holder.GetComponent<LogoSwitch>().StartCoroutine(UGUITools.LoadUserIcon(Me, 3, s => icon = s));
			Wait(() => icon != null);
			Assert.Equal(64f, icon.rect.width);

			camera_pai view = Player.Root("CardView", typeof(camera_pai)).GetComponent<camera_pai>();
			GameObject card = Player.Root("Table").transform.Find("Card").gameObject;
			// The card gets its 3D card component and one frame runs before being moved under the
			// view.
			card.AddComponent<pai2_0_3D>();
			Player.Frame();
			card.transform.SetParent(view.transform);
			view.show_UI(card, true);
			view.show_UI(Player.Root("OtherCard"), false);
			Assert.True(view.transform.Find("Canvas").GetComponent<Canvas>().enabled);
			// The button hides the view's canvas and puts the card back on its table; the view
			// still reports it has been looked at.
			view.OnClickButton();
			Assert.False(view.transform.Find("Canvas").GetComponent<Canvas>().enabled);
			Assert.Equal("Table", card.transform.parent.name);
			Assert.True(view.get_is_look());
		}
	}
}
