/*
 * Drives the client from its first scene through the login form, registration and the hall, then
 * into rooms, desks and game scenes, the way a player would. It uses typed clicks, key presses and
 * text sent through Player, against a HallServer, CenterServer, WebServer and DownloadServer that
 * run on real sockets. The constructor starts those servers, points the client at the center port
 * and at a temporary data folder, and loads "Transitional" until the login form is up. The helpers
 * chain in a fixed order: StartToLogin, then LogIn, then EnterGame or SitFromTheHall, then a wait
 * for the scene. Each test ends in Dispose, which frees the sockets before it disposes the
 * servers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AssetsManager;
using ClientPlat;
using HallUI;
using Server;
using ShareData;
using Tools;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>[F7] The login scene and the lobby, played with typed clicks and text from "Transitional" on, against the stand-ins.</summary>
	public class HallScreenTests : GameTest, IDisposable
	{
		/// <summary>
		/// Paths into the scene hierarchy, as Player.Target and the click and type commands take
		/// them; a renamed object in a prefab breaks every test that builds on these paths.
		/// </summary>
		const string Form = "Canvas/login_front/interaction/login", LoginButtons = "Canvas/login_front/Buttons/login";
		const string Register = "Canvas/login_front/interaction/register";
		const string Center = "Canvas/Middle/Center", Items = Center + "/GameList/GameItem", Desks = Center + "/Desk/mask/ItemParent6";
		const string Enter = Center + "/Room/Center/Room6(Clone)/EnterRoom/Middle/Enter", Windows = "Canvas/PropWindow";
		const string Tip = "GloblePropWindow/TextTip/Content/Text", Box = "GloblePropWindow/ShowBox/Content";
		/// <summary>
		/// The enum values are cast to uint once, so they match RoomEntry.NameID and the
		/// Player.Scenes keys, which are built from game.ToString().
		/// </summary>
		const uint Baccarat = (uint)GameList.百家乐, Beef = (uint)GameList.百人牛牛, Water = (uint)GameList.水浒传;

		/// <summary>
		/// Port 0 on each server lets it take a free port; the real one is read back through Port
		/// when the next server or the client config is set up.
		/// </summary>
		readonly HallServer hall = new HallServer(0, 0, 60f);
		readonly WebServer web = new WebServer(0);
		readonly DownloadServer download;
		readonly CenterServer center;
		readonly List<RoomServer> rooms = new List<RoomServer>();
		/// <summary>
		/// A fresh folder for each test instance is used as persistentDataPath, so installed
		/// bundles and saved passwords never carry over between tests; Dispose deletes it.
		/// </summary>
		readonly string data = Path.Combine(Path.GetTempPath(), "hall-screen-test-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// hall.Accounts[0] is the account that the default LogIn enters as, so tests compare seats
		/// and money against it.
		/// </summary>
		readonly Account me;

		public HallScreenTests()
		{
			// A socket left over from an earlier test is dropped first, so the login below opens a
			// new connection to this test's center server.
			PlatFormSocket.Free();
			UIQuitGameControl.IsQuitGame = false;
			download = new DownloadServer(web.Port).Start();
			center = new CenterServer(0, hall.Port, web.Port);
			PlatFormConfig.Instance.CenterPort = center.Port;
			// The logic singletons listen on the socket they were made with.
			((HNSingleton<PersonalCenter>)PersonalCenter.Instance).DestroySelf();
			// This must be set before StartToLogin, because the client reads its saved state and
			// bundles from here.
			Application.persistentDataPath = data;
			// On mobile data the background prefetch stays off: a game is installed only when the test says so.
			Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			// The Transitional scene hands over to the login scene and not to a game, as on a
			// normal start.
			TransitionalSence.NextLevelName = "login";
			TransitionalSence.IsGame = false;
			// Only these two games sit in the carousel: EnterGame uses item0 for Baccarat and
			// item1 for Beef.
			GameManager.Instance.ResetSelect(new List<int> { (int)Baccarat, (int)Beef });
			// A new run of the program knows no rooms yet.
			RoomInfoModule.Instance.Clear();
			me = hall.Accounts[0];
			me.Phone = "13800000000";
			// Signed in today: the daily sign-in wheel does not open over the hall.
			me.LastSign = DateTime.Now;
			// Setup ends with the login form ready, so each test begins at its first click.
			StartToLogin();
		}

		public void Dispose()
		{
			// This puts back the reachability that the constructor changed, so a later test does
			// not inherit the mobile-data prompts.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			AssetAutoDown.Instance.StopAutoDown();
			UIQuitGameControl.IsQuitGame = false;
			RoomSocket.Free();
			PlatFormSocket.Free();
			// The client sockets are freed first, so no client code reads from a server after it
			// has been disposed.
			foreach (RoomServer room in rooms) room.Dispose();
			download.Dispose();
			center.Dispose();
			web.Dispose();
			hall.Dispose();
			Player.Reset();
			// Install registered a blank scene under each game id; the entries are removed so
			// another test can load that game's real scene.
			foreach (uint game in new[] { Baccarat, Beef, Water }) Player.Scenes.Remove(game.ToString());
			// An IOException while deleting is ignored, so a file still held open cannot fail the
			// test after its asserts have passed.
			try { Directory.Delete(data, true); } catch (IOException) { }
		}

		// ---- the player's hands and eyes ----

		static void Click(string path) { Player.Command("click " + path); }

		/// <summary>
		/// The text follows the path after one space in a single command string.
		/// </summary>
		static void Type(string path, string text) { Player.Command("type " + path + " " + text); }

		static string TextAt(string path) { return Player.Target(path).GetComponent<Text>().text; }

		/// <summary>
		/// A missing target or an object under an inactive parent both count as not shown.
		/// </summary>
		static bool Shown(string path) { return Player.Target(path) is GameObject go && go.activeInHierarchy; }

		/// <summary>Runs frames in real time (sockets and downloads are real) until the condition holds.</summary>
		static void Wait(Func<bool> condition, float seconds = 30f)
		{
			// Each check first sleeps for one frame time in real time (a FrameTime of 0.02 gives
			// 20 ms), because socket replies and downloads arrive on the wall clock and not on
			// game time.
			RunUntil(() => { Thread.Sleep((int)(Player.FrameTime * 1000)); return condition(); }, seconds);
		}

		static void Pass(float seconds)
		{
			// Time.time is read once, so Pass(1.5f) at time 4.0 keeps running frames until
			// Time.time reaches 5.5.
			float end = Time.time + seconds;
			Wait(() => Time.time >= end);
		}

		static string Scene => SceneManager.GetActiveScene().name;

		/// <summary>The program starts as Unity starts it; the login form is on when its tween is over.</summary>
		static void StartToLogin()
		{
			SceneManager.LoadScene("Transitional");
			// The splash is over only when the active scene is "login" and the transitional
			// scene's singleton has gone.
			Wait(() => Scene == "login" && TransitionalSence.Instance == null);
			// This leaves time for the form's tween, because clicks during the tween can miss
			// their buttons.
			Pass(1.5f);
		}

		void LogIn(string name = "player1", string password = "123456")
		{
			Type(Form + "/AccountInputField", name);
			Type(Form + "/PassInputField", password);
			Click(LoginButtons + "/loginButton");
			InHall();
		}

		static void InHall()
		{
			// The hall is up once HallUIControl exists; the extra half second lets its windows and
			// carousel settle before the next click.
			Wait(() => HallUIControl.Instance != null);
			Pass(0.5f);
		}

		/// <summary>A room of the stand-in hall gets its room server on a free port.</summary>
		RoomServer OpenRoomServer(uint game, int index)
		{
			// index counts only this game's rooms, in hall.Rooms order; for example,
			// OpenRoomServer(Beef, 2) opens Beef's third room.
			RoomEntry entry = hall.Rooms.FindAll(r => r.NameID == game)[index];
			RoomServer server = new RoomServer(hall.RoomInfo(entry), hall, 0);
			// The entry's port is overwritten so the hall gives the client the port the new room
			// server really listens on.
			entry.Port = server.Port;
			// The server is kept so Dispose can close it.
			rooms.Add(server);
			return server;
		}

		/// <summary>The game's bundles are on disk, as after an earlier download; its scene is a blank root unless the game's own is asked for.</summary>
		static void Install(uint game, bool blankScene = true)
		{
			bool done = false;
			// The download runs through the client's own downloader; the test waits for its
			// completion callback.
			new AssetMultiDown().BeginDownGame((int)game, () => done = true);
			Wait(() => done);
			// The scene factory is keyed by the game id string, which is the scene name the client
			// loads; passing false keeps the game's real scene.
			if (blankScene) Player.Scenes[game.ToString()] = () => Player.Root("GameRoot");
		}

		/// <summary>Centres the carousel item (a side click moves it) and clicks it.</summary>
		static void EnterGame(int item)
		{
			string path = Items + "/item" + item;
			// A click on an item that is not in the middle only moves it to the middle; for
			// example, with item1 at the side, the first click centres it and the second click
			// after 0.5 s opens it.
			if (HallUIControl.Instance.Gamelist.UIGameItem_GameList.First(i => i.name == "item" + item).Index != HallUIControl.Instance.Gamelist.MiddleIndex)
			{
				Click(path);
				Pass(0.5f);
			}
			Click(path);
		}

		void ToDesks(uint game, RoomServer server)
		{
			// This follows the carousel order set up in the constructor: Baccarat is item0 and
			// every other game is item1.
			EnterGame(game == Baccarat ? 0 : 1);
			Wait(() => Shown(Enter));
			Pass(0.2f);
			Click(Enter);
			// The desk list counts as ready only when the run state has changed and the first
			// desk's first seat can be clicked.
			Wait(() => UIQuitGameControl.RunState == GameRunState.InDeskList && Shown(Desks + "/item 00/Seat1/CollisionZone"));
			Pass(0.2f);
		}

		// ---- one test per job ----

		[Fact]
		public void Job1_LoginChecksTheFormShowsTheServersTipAndRemembersThePassword()
		{
			// An empty form is refused on the client side with a message box, before anything is
			// sent.
			Click(LoginButtons + "/loginButton");
			Assert.Equal("请填写帐号和密码后再登录", TextAt(Box));
			Click("GloblePropWindow/ShowBox/SureButton");

			Type(Form + "/AccountInputField", "player1");
			// A wrong password gets the server's refusal, so the box text is waited for and not
			// read at once.
			Type(Form + "/PassInputField", "bad");
			Click(LoginButtons + "/loginButton");
			Wait(() => TextAt(Box) == "用户不存在或者密码错误，请查证后再次登录" && Player.Target("GloblePropWindow/ShowBox").activeSelf);
			Click("GloblePropWindow/ShowBox/SureButton");
			Pass(3f);

			// The remember-password box is ticked before logging in, so the client saves the
			// credentials into the test's data folder.
			Click(Form + "/other/Savepsd");
			LogIn();
			Assert.Equal("Hall", Scene);
			Assert.Equal("10000", TextAt("Canvas/Middle/Bottom/PersionInfo/Gold/GoldNum"));

			// Freeing the socket and resetting the player simulates a new run of the program; the
			// login form must then fill both fields from what was saved.
			PlatFormSocket.Free();
			Player.Reset();
			StartToLogin();
			Assert.Equal(("player1", "123456"), (Player.Target(Form + "/AccountInputField").GetComponent<InputField>().text, Player.Target(Form + "/PassInputField").GetComponent<InputField>().text));
		}

		[Fact]
		public void Job2_RegisterWithTheSmsCodeCountsDownChecksTheCodeAndLogsIn()
		{
			// The register page opens with a tween, so the fields are typed only after 1.5 s.
			Click(LoginButtons + "/RegisterButton");
			Pass(1.5f);
			Type(Register + "/AccountInputField", "newbie");
			Type(Register + "/PassInputField", "654321");
			Type(Register + "/PhoneNOInputField", "13800001111");
			Click(Register + "/GetCodeButton");
			Wait(() => hall.SmsCodes.ContainsKey("13800001111") && TextAt(Tip) == "发送成功");
			Pass(1.1f);
			// One second after the code is sent, the countdown label starts with "(5", and the
			// button stays disabled until the countdown ends.
			Assert.StartsWith("(5", TextAt(Register + "/GetCodeButton/TimeCount"));
			Assert.False(Player.Target(Register + "/GetCodeButton").GetComponent<Button>().interactable);

			string code = hall.SmsCodes["13800001111"];
			// The wrong code is picked so it can never equal the real one: if the server sent
			// "123456", "654321" is typed, otherwise "123456".
			Type(Register + "/VerifyCodeInputField", code == "123456" ? "654321" : "123456");
			Click("Canvas/login_front/Buttons/Register/SureButton");
			Assert.Equal("验证码输入错误，请重新输入!", TextAt(Tip));
			Type(Register + "/VerifyCodeInputField", code);
			Click("Canvas/login_front/Buttons/Register/SureButton");
			InHall();
			Assert.Equal("newbie", PersonalData.Instance.UserInfo.LoginName);
			// The server stored the phone typed on the form against the new account.
			Assert.Equal("13800001111", hall.Accounts.Single(a => a.Name == "newbie").Phone);
		}

		[Fact]
		public void Job2_TheVisitorButtonMakesAnAccountAndLogsIn()
		{
			Click(LoginButtons + "/OtherButton");
			InHall();
			Assert.StartsWith("guest", PersonalData.Instance.UserInfo.LoginName);
			// There are three accounts afterwards: the constructor's hall accounts plus the one
			// made for the visitor.
			Assert.Equal(3, hall.Accounts.Count);
		}

		[Fact]
		public void Job3_WeChatRegistersThroughTheSocialSignInThenLogsInToTheSameAccount()
		{
			Click(LoginButtons + "/WeiXinBtn");
			InHall();
			// Single also proves that exactly one account carries a social UnionID.
			Account social = hall.Accounts.Single(a => a.UnionID != null);
			Assert.Equal("WEIXINUser", TextAt("Canvas/Middle/Bottom/PersionInfo/NickName"));

			PlatFormSocket.Free();
			Player.Reset();
			StartToLogin();
			Click(LoginButtons + "/WeiXinBtn");
			InHall();
			Assert.Equal(social.UserID, PersonalData.Instance.UserInfo.UserID);
			// The second WeChat login returns the same UserID and leaves the account count at 3,
			// so no second account is made.
			Assert.Equal(3, hall.Accounts.Count);
		}

		[Fact]
		public void Job4_ForgotPasswordOpensTheRetrievePasswordPage()
		{
			// URLs opened by earlier tests are cleared, so the list holds only this click's URL.
			Application.OpenedUrls.Clear();
			Click(Form + "/other/Forgetpassword");
			Assert.Equal(new[] { WebConfig.Instance.GetRetrievePasswordURL() }, Application.OpenedUrls);
			Assert.StartsWith("http://127.0.0.1:" + web.Port, Application.OpenedUrls[0]);
		}

		[Fact]
		public void Job5_TheBarsOpenTheirWindowsAndAnUnboundAccountIsAskedForItsPhone()
		{
			// Unlike me, player2 has no phone, which is what makes the bind-phone window open
			// after login.
			hall.AddAccount("player2", HNEnctryptTools.MD5Encrypt("123456"));
			LogIn("player2");
			Assert.True(Shown(Windows + "/BindPhoneWindow(Clone)/bg/SureButton"));
			// With no close button shown, the bind-phone window can only be left by binding.
			Assert.False(Shown(Windows + "/BindPhoneWindow(Clone)/bg/CloseButton"));

			// The window is hidden directly so it does not cover the bar buttons clicked below.
			Player.Target(Windows + "/BindPhoneWindow(Clone)").SetActive(false);
			foreach ((string button, string window) in new[]
			{
				("Top/SwitchPanel/Settings", "SoundSettingWindow(Clone)"), ("Top/SwitchPanel/Customer", "CustomerWindow(Clone)"),
				("Top/SwitchPanel/Task", "OnLineWindow(Clone)"), ("Top/SwitchPanel/Exchange", "ExchangeWindow(Clone)"),
				("Bottom/SwitchPanel/Rank", "RankWindow(Clone)"),
				("Bottom/SwitchPanel/RecordBtn", "Record(Clone)"), ("Bottom/SwitchPanel/GameManagerButton", "GameManagerPanel(Clone)"),
				("Return", "SwitchAccountWindow(Clone)"),
			})
			{
				Click("Canvas/Middle/" + button);
				Pass(0.1f);
				// The window name is passed as the assert message, so a failure names the window
				// that did not open.
				Assert.True(Player.Target(Windows + "/" + window).activeInHierarchy, window);
			}
		}

		[Fact]
		public void Job6_TheCarouselMovesCentresAndDownloadsAGameWithProgress()
		{
			LogIn();
			// The carousel's children are in the order item1, item0, and the middle item is the
			// one whose SortIndex is 0.
			Assert.Equal(new[] { "item1", "item0" }, Player.Target(Items).transform.Cast<Transform>().Select(t => t.name));
			Assert.Equal(0, HallUIControl.Instance.Gamelist.UIGameItem_GameList.Single(i => i.Index == HallUIControl.Instance.Gamelist.MiddleIndex).GameInfo.SortIndex);
			// A tap command with two points, given in screen pixels, moves the carousel so that
			// item1 becomes child 1.
			Player.Command("tap 900 300 100 300");
			Pass(0.5f);
			Assert.Equal("item1", Player.Target(Items).transform.GetChild(1).name);
			Click(Center + "/GameList/Left/LeftMoveButton");
			Pass(0.5f);
			Assert.Equal("item0", Player.Target(Items).transform.GetChild(1).name);
			Click(Items + "/item1");
			Pass(0.5f);
			Assert.Equal("item1", Player.Target(Items).transform.GetChild(1).name);

			Click(Items + "/item1");
			// Beef was never installed and the network is mobile data, so clicking the centred
			// item asks before it downloads.
			Assert.Equal("当前是移动网络,\n确定要下载百人牛牛游戏吗?", TextAt(Box));
			Click("GloblePropWindow/ShowBox/SureButton");
			List<string> progress = new List<string>();
			// Progress labels are sampled while the slider is active; the wait ends only once at
			// least one sample was taken and the slider has hidden again, so an instant finish
			// does not pass with no samples.
			Wait(() =>
			{
				GameObject slider = Player.Target(Items + "/item1/downSlider(Clone)");
				if (slider.activeSelf) progress.Add(slider.transform.Find("Handle Slide Area/Handle/process").GetComponent<Text>().text);
				return progress.Count > 0 && !slider.activeSelf;
			});
			Assert.True(GameListAdapter.Instance.IsInstalledGame((int)Beef));
			Assert.All(progress, p => Assert.EndsWith("%", p));
			Assert.True(Shown(Items + "/item1/Tween"));
		}

		[Fact]
		public void Job7_ANormalRoomIsShownOneAtATimeAndEnterOpensItsDesks()
		{
			// The bundles are installed and the room server is opened before LogIn, so the game's
			// room has its port when the client asks for rooms.
			Install(Beef);
			RoomServer server = OpenRoomServer(Beef, 0);
			LogIn();
			EnterGame(1);
			// Beef has a buy room, so the room-type window appears first and the normal room has
			// to be chosen.
			Wait(() => Shown(Windows + "/EnterRoomWindow(Clone)/EnterRoom/Buttons/NormalRoomButton"));
			Click(Windows + "/EnterRoomWindow(Clone)/EnterRoom/Buttons/NormalRoomButton");
			Wait(() => Shown(Enter));
			Pass(0.2f);
			Assert.Equal("房间1", TextAt(Enter + "/RoomName"));
			// Right and left step through the game's rooms one at a time; after right and then
			// left, the first room's name is shown again.
			Click(Center + "/Room/Button/right");
			Assert.Equal("比赛场", TextAt(Enter + "/RoomName"));
			Click(Center + "/Room/Button/left");
			Assert.Equal("房间1", TextAt(Enter + "/RoomName"));

			Click(Enter);
			Wait(() => UIQuitGameControl.RunState == GameRunState.InDeskList);
			// Enter opens the room connection, and the desk list appears only after it.
			Assert.True(RoomSocket.Instance.isConnected);
			Assert.True(Shown(Desks + "/item 01/Seat4"));
		}

		[Fact]
		public void Job8_DeskPagesAndASeatClickSitsAndLaunchesTheGameAndATakenSeatIsRefused()
		{
			Install(Baccarat);
			// player2 is added so that user id 1002, used by the raw client below, is a known
			// account.
			RoomServer server = OpenRoomServer(Baccarat, 0);
			hall.AddAccount("player2", HNEnctryptTools.MD5Encrypt("123456"));
			LogIn();
			ToDesks(Baccarat, server);
			// On the first page, left only shows a tip.
			Click(Center + "/Desk/Button/left");
			Assert.Equal("已经是第一页了，没有上一页", TextAt(Tip));
			Click(Center + "/Desk/Button/right");
			Pass(1f);
			// After one page to the right, the third desk slot shows the desk numbered 3.
			Assert.Equal("3号", TextAt(Desks + "/item 02/UILbl_DeskNum"));
			Click(Center + "/Desk/Button/left");
			Pass(1f);

			// A second client, sent raw room messages, joins as user 1002; the test waits until
			// the client's user list knows it.
			RoomTests.RawUser other = new RoomTests.RawUser(server.Port, 1002);
			Wait(() => UserInfoModule.Instance.FindUser(1002) != null);
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, new MSG_GR_S_UserSit { bDeskIndex = 0, bDeskStation = 1 });
			Wait(() => Shown(Desks + "/item 00/Seat2/UISprite_Player"));
			// Desk 0, station 1 is Seat2 in the UI, so that seat is taken by the other user and
			// the click is refused with a tip.
			Click(Desks + "/item 00/Seat2/CollisionZone");
			Assert.Equal("该位置已经有人了！", TextAt(Tip));

			// Seat1 is station 0: the server records me in Seats[0], and the game's scene (named
			// by its id) loads.
			Click(Desks + "/item 00/Seat1/CollisionZone");
			Wait(() => server.Desks[0].Seats[0]?.Account == me);
			Wait(() => Scene == Baccarat.ToString());
			other.Tcp.Close();
		}
			[Fact]
		public void Job9_TheMatchRoomShowsItsAwardsFeeAndApplicantsAndTakesAJoinAndAWithdrawal()
		{
			Install(Beef);
			// The third Beef room is the match room, which the client shows as a match panel and
			// not as a desk list.
			OpenRoomServer(Beef, 2);
			LogIn();
			EnterGame(1);
			Wait(() => Shown(Windows + "/EnterRoomWindow(Clone)/EnterRoom/Buttons/NormalRoomButton"));
			Click(Windows + "/EnterRoomWindow(Clone)/EnterRoom/Buttons/NormalRoomButton");
			Wait(() => Shown(Enter));
			Click(Center + "/Room/Button/right");
			Pass(0.5f);
			Click(Enter);
			// Enter leads to InMatchRoom, not InDeskList, for this room.
			Wait(() => UIQuitGameControl.RunState == GameRunState.InMatchRoom);
			const string Match = Center + "/Match";
			Assert.Equal(("1000金币", "500金币", "200金币", "100"), (TextAt(Match + "/Info/AwardPanel/Award/First/Text"),
				TextAt(Match + "/Info/AwardPanel/Award/Second/Text"), TextAt(Match + "/Info/AwardPanel/Award/Third/Text"), TextAt(Match + "/Info/AwardPanel/Award/Tax/Text")));
			Assert.Equal(("参赛", "已有0名玩家报名,"), (TextAt(Match + "/JoinPanel/JoinButton/Text"), TextAt(Match + "/JoinPanel/TipPanel/oneLine")));

			Click(Match + "/JoinPanel/JoinButton");
			// The applicant count comes with the server's push after the answer.
			Wait(() => TextAt(Match + "/JoinPanel/JoinButton/Text") == "退赛" && TextAt(Match + "/JoinPanel/TipPanel/oneLine") == "已有1名玩家报名,");
			Assert.Equal("报名成功,等待比赛开始", TextAt(Tip));
			// The second line counts the applicants still needed, which changes with each join.
			Assert.Equal(("已有1名玩家报名,", "还需3名玩家报名,比赛即可开始."), (TextAt(Match + "/JoinPanel/TipPanel/oneLine"), TextAt(Match + "/JoinPanel/TipPanel/twoLine")));
			Click(Match + "/JoinPanel/JoinButton");
			Wait(() => TextAt(Match + "/JoinPanel/JoinButton/Text") == "参赛" && TextAt(Match + "/JoinPanel/TipPanel/oneLine") == "已有0名玩家报名,");
			Assert.Equal("退赛成功.", TextAt(Tip));
		}

		[Fact]
		public void ATimedMatchShowsItsStartAndCountsDownToIt()
		{
			Install(Beef);
			// The fourth Beef room is the timed match, reached by one step left from the first
			// room.
			OpenRoomServer(Beef, 3);
			LogIn();
			EnterGame(1);
			Wait(() => Shown(Windows + "/EnterRoomWindow(Clone)/EnterRoom/Buttons/NormalRoomButton"));
			Click(Windows + "/EnterRoomWindow(Clone)/EnterRoom/Buttons/NormalRoomButton");
			Wait(() => Shown(Enter));
			Click(Center + "/Room/Button/left");
			Assert.Equal("定时赛", TextAt(Enter + "/RoomName"));
			Pass(0.5f);
			Click(Enter);
			Wait(() => UIQuitGameControl.RunState == GameRunState.InMatchRoom);
			Pass(0.3f);
			const string Lines = Center + "/Match/JoinPanel/TipPanel";
			// The expected text is built from contest 2's begin time in the HallServer, using the
			// same date format as the label.
			DateTime begin = hall.Contests.Single(c => c.ContestID == 2).BeginTime;
			Assert.Equal("比赛开始时间:" + begin.ToString("yyyy-MM-dd HH:mm:ss"), TextAt(Lines + "/ThreeLine"));
			// A timed match uses the third and fourth lines in place of the applicant lines, so
			// twoLine is hidden.
			Assert.False(Shown(Lines + "/twoLine"));
			string countdown = TextAt(Lines + "/ForeLine");
			Assert.StartsWith("倒计时:", countdown);
			// After 1.1 s the countdown label must have changed, which shows that it ticks.
			Pass(1.1f);
			Assert.NotEqual(countdown, TextAt(Lines + "/ForeLine"));

			Click(Center + "/Match/JoinPanel/JoinButton");
			Wait(() => TextAt(Center + "/Match/JoinPanel/JoinButton/Text") == "退赛");
			Assert.Equal("报名成功,比赛开始时间为 " + begin.ToString("yyyy-MM-dd HH:mm:ss"), TextAt(Tip));
		}

		[Fact]
		public void Job10_CreateAVipRoomWithTheChosenGameCountPaysItsJewelsAndSitsAtTheNewDesk()
		{
			Install(Beef);
			RoomServer server = OpenRoomServer(Beef, 1);
			// Five jewels: enough for a 16-game desk, which costs 2, and the amount Line2 shows.
			me.Jewels = 5;
			LogIn();
			// The game-count config has to arrive before the create panel opens, otherwise the
			// panel has no counts to show.
			Wait(() => GameInfoModule.Instance.VipRoomGameCountConfig.Count == 3);
			EnterGame(1);
			const string Window = Windows + "/EnterRoomWindow(Clone)";
			Wait(() => Shown(Window + "/EnterRoom/Buttons/CreateRoomButton"));
			Click(Window + "/EnterRoom/Buttons/CreateRoomButton");
			Pass(0.5f);
			// Opening the panel buys nothing: no request goes out before the count is chosen.
			Assert.Empty(hall.VipDesks);
			Assert.NotEqual("桌子已经购买完了!", TextAt(Tip));
			Assert.Equal(("5", "8", "1"), (TextAt(Window + "/CreateRoom/InputPanel/Line2/Amount"),
				Player.Target(Window + "/CreateRoom/InputPanel/Line3/Games").GetComponent<InputField>().text, TextAt(Window + "/CreateRoom/InputPanel/Line4/Amount")));
			// Plus moves from 8 games to the next configured count; its cost is 2 jewels, and the
			// desk below is created with 16 games.
			Click(Window + "/CreateRoom/InputPanel/Line3/PlusBtn");
			Assert.Equal("2", TextAt(Window + "/CreateRoom/InputPanel/Line4/Amount"));

			Click(Window + "/CreateRoom/CreateButton");
			Wait(() => Scene == Beef.ToString());
			VipDesk desk = hall.VipDesks.Single();
			// The owner paid 2 jewels, leaving 5 − 2 = 3 on the account.
			Assert.Equal((me.UserID, 2, 3), (desk.Owner, desk.Jewels, me.Jewels));
			Assert.Same(me, server.Desks[desk.DeskID].Seats[0].Account);
			// The room server's desk has taken the desk password and game count that the hall
			// sold.
			Assert.Equal((desk.Password, 16), (server.Desks[desk.DeskID].PassWord, server.Desks[desk.DeskID].PlayCount));
		}

		[Fact]
		public void Job10_JoinAVipRoomWithTheKeypadSitsAtItsDesk()
		{
			Install(Beef);
			RoomServer server = OpenRoomServer(Beef, 1);
			Account owner = hall.AddAccount("player2", HNEnctryptTools.MD5Encrypt("123456"));
			// The desk is owned by player2, so this test only joins it; the password is what the
			// keypad must enter.
			hall.VipDesks.Add(new VipDesk { Owner = owner.UserID, NameID = Beef, RoomID = (int)hall.Rooms.Single(r => r.IsBuyRoom && r.NameID == Beef).RoomID, DeskID = 1, Jewels = 1, Password = "135790" });
			LogIn();
			EnterGame(1);
			const string Window = Windows + "/EnterRoomWindow(Clone)";
			Wait(() => Shown(Window + "/EnterRoom/Buttons/JoinRoomButton"));
			Click(Window + "/EnterRoom/Buttons/JoinRoomButton");
			// "135798" is typed, Delete removes the last digit and 0 is appended, so the six cells
			// read "135790".
			foreach (char key in "135798") Click(Window + "/JoinRoom/Buttons/" + key);
			Click(Window + "/JoinRoom/Buttons/Delete");
			Click(Window + "/JoinRoom/Buttons/0");
			// Each digit cell is read by index and the six are joined in order.
			Assert.Equal("135790", string.Concat(Enumerable.Range(0, 6).Select(i => TextAt(Window + "/JoinRoom/inputRoomNo/RoomNo/" + i + "/num"))));

			Click(Window + "/JoinRoom/Buttons/Join");
			Wait(() => Scene == Beef.ToString());
			// Joining seats me at the sold desk's Seats[0] and adds me to the hall's list of
			// players for that desk.
			Assert.Same(me, server.Desks[1].Seats[0].Account);
			Assert.Contains(me.UserID, hall.VipDesks[0].Players);
		}

		[Fact]
		public void Job11_TheGameManagerDownloadsAGameTicksItAndTheHallShowsIt()
		{
			LogIn();
			Click("Canvas/Middle/Bottom/SwitchPanel/GameManagerButton");
			const string List = Windows + "/GameManagerPanel(Clone)/bg/GameListPanel/Scroll View/Viewport/Content";
			// Rows have generated names, so the row is found by its displayed game name and its
			// path is built from that.
			string row = List + "/" + Player.Target(List).transform.Cast<Transform>().First(t => t.Find("bg/GameName").GetComponent<Text>().text == "水浒传").name + "/bg";
			Click(row + "/SelectPanel/Toggle");
			// A game that is not installed cannot be ticked: the tip shows and the toggle stays
			// off.
			Assert.Equal("请先下载游戏", TextAt(Tip));
			Assert.False(Player.Target(row + "/SelectPanel/Toggle").GetComponent<Toggle>().isOn);

			Click(row + "/DownPanel/DownButton");
			// The network is mobile data, so the download asks first.
			Assert.Equal("当前是移动网络,\n确定要下载吗?", TextAt(Box));
			Click("GloblePropWindow/ShowBox/SureButton");
			Assert.True(Shown(row + "/DownPanel/DownSlider"));
			Wait(() => !Shown(row + "/DownPanel"));
			Assert.True(GameListAdapter.Instance.IsInstalledGame((int)Water));
			Click(row + "/SelectPanel/Toggle");
			Click(Windows + "/GameManagerPanel(Clone)/bg/SureButton");
			Wait(() => !Shown(Windows + "/GameManagerPanel(Clone)"));
			// Confirming the panel adds the newly ticked game to the two selected in the
			// constructor, and the carousel rebuilds with three items.
			Assert.Equal(new[] { (int)Baccarat, (int)Beef, (int)Water }, GameManager.Instance.SelectedGames.OrderBy(g => g));
			Assert.Equal(3, Player.Target(Items).transform.childCount);
		}

		[Fact]
		public void Job12_SwitchAccountFromTheHallGoesBackToLoginWhereAnotherAccountLogsIn()
		{
			// player2 is given a phone so the bind-phone window does not open after the second
			// login.
			hall.AddAccount("player2", HNEnctryptTools.MD5Encrypt("123456")).Phone = "13900000000";
			LogIn();
			Click("Canvas/Middle/Return");
			Click(Windows + "/SwitchAccountWindow(Clone)/bg/SureButton");
			// The login scene is ready when it is active and the platform socket has connected
			// again; the extra 1.5 s covers the form's tween.
			Wait(() => Scene == "login" && PlatFormSocket.Instance.ConnectState);
			Pass(1.5f);
			Assert.True(Shown(LoginButtons + "/loginButton"));
			LogIn("player2");
			Assert.Equal("player2", TextAt("Canvas/Middle/Bottom/PersionInfo/NickName"));
		}

		// ---- the rules the jobs rest on ----

		[Fact]
		public void EnterRefusesARoomAboveThePlayersMoneyAndAFullRoom()
		{
			Install(Baccarat);
			List<RoomEntry> baccarat = hall.Rooms.FindAll(r => r.NameID == Baccarat);
			// 20000 is above the 10000 the account holds, so entering the first Baccarat room is
			// refused on the client side.
			baccarat[0].LessPoint = 20000;
			// The second room is set to be full, which gets a different tip.
			baccarat[1].People = 40;
			LogIn();
			EnterGame(0);
			Wait(() => Shown(Enter));
			Pass(0.2f);
			Click(Enter);
			Assert.Equal("游戏币不足，请您先去充值", TextAt(Tip));
			Click(Center + "/Room/Button/right");
			Click(Enter);
			Assert.Equal("房间已满", TextAt(Tip));
			Pass(0.5f);
			// Neither refusal opens a room connection or leaves the room list.
			Assert.False(RoomSocket.Instance.isConnected);
			Assert.Equal(GameRunState.InRoomList, UIQuitGameControl.RunState);
		}

		/// <summary>The room's game as the stand-in server runs it, telling when the client has its station.</summary>
		class Watched : IRoomGame
		{
			public IRoomGame Game;
			/// <summary>
			/// volatile, so each poll in Wait reads the latest value that the room server wrote.
			/// </summary>
			public volatile bool StationSent;
			public byte Station(RoomServer room, RoomServer.Desk desk) { return Game.Station(room, desk); }
			/// <summary>
			/// The flag is set before the wrapped game builds the station data, and the call is
			/// then passed on unchanged.
			/// </summary>
			public byte[] StationData(RoomServer room, RoomServer.Desk desk, RoomServer.Session user) { StationSent = true; return Game.StationData(room, desk, user); }
			public void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body) { Game.OnGameMessage(room, user, assID, body); }
			public void OnGameBegin(RoomServer room, RoomServer.Desk desk) { Game.OnGameBegin(room, desk); }
		}

		/// <summary>[G1-G8] Each game from the hall: its room, a seat, its scene from the host's list with its start, which asks for the game info and gets its station; then back to the hall.</summary>
		[Theory]
		[InlineData(GameList.百家乐)]
		[InlineData(GameList.百人牛牛)]
		[InlineData(GameList.斗地主)]
		[InlineData(GameList.渔夫码头)]
		[InlineData(GameList.悟空闹海)]
		[InlineData(GameList.摇钱树)]
		[InlineData(GameList.六狮王朝)]
		[InlineData(GameList.赛马)]
		[InlineData(GameList.水浒传)]
		[InlineData(GameList.轮盘)]
		public void EachGameRunsFromTheHallThroughItsSceneAndGetsItsStation(GameList game)
		{
			uint nameID = (uint)game;
			// false keeps the game's own scene, so its real start logic runs and asks the server
			// for its station.
			Install(nameID, false);
			RoomServer server = OpenRoomServer(nameID, 0);
			// The wrapper forwards every call to the game the server would normally use for this
			// name id, and only adds the flag.
			Watched watched = new Watched { Game = Server.Program.GameOf(nameID) };
			server.Game = watched;
			// The game ticked in the game manager: the next start shows it first in the carousel.
			GameManager.Instance.ResetSelect(new List<int> { (int)nameID });
			// The client is restarted so the new selection makes this game item0 in the carousel.
			PlatFormSocket.Free();
			Player.Reset();
			StartToLogin();
			LogIn();
			SitFromTheHall(nameID);
			// The station being sent shows that the real scene started and asked for its game
			// info.
			Wait(() => watched.StationSent);
			Pass(1f);
			Assert.Equal(GameRunState.InGame, UIQuitGameControl.RunState);

			// The back key's box leaves the game: its client torn down, the seat freed, the hall again.
			LeaveByTheBackKey(server);
		}

		/// <summary>The carousel's first game (a room-type window's normal room), its room, the first desk's first seat, until the game's scene.</summary>
		void SitFromTheHall(uint nameID)
		{
			// The game is expected at item0 and centred already, which the single-game selection
			// guarantees.
			Click(Items + "/item0");
			// Only games that have a buy room show the room-type window; for the others, the room
			// list appears directly.
			if (hall.Rooms.Exists(r => r.NameID == nameID && r.IsBuyRoom))
			{
				Wait(() => Shown(Windows + "/EnterRoomWindow(Clone)/EnterRoom/Buttons/NormalRoomButton"));
				Click(Windows + "/EnterRoomWindow(Clone)/EnterRoom/Buttons/NormalRoomButton");
			}
			Wait(() => Shown(Enter));
			Pass(0.2f);
			Click(Enter);
			Wait(() => UIQuitGameControl.RunState == GameRunState.InDeskList && Shown(Desks + "/item 00/Seat1/CollisionZone"));
			Pass(0.2f);
			Click(Desks + "/item 00/Seat1/CollisionZone");
			Wait(() => Scene == nameID.ToString());
		}

		void LeaveByTheBackKey(RoomServer server)
		{
			// The back key opens the quit window after a short delay, hence the 1.1 s pause.
			Player.Command("key Escape");
			Pass(1.1f);
			Click("GloblePropWindow/QuitGameControl/Content/GameQuitContent/ReturnHall");
			Click("GloblePropWindow/ShowBox/SureButton");
			// Leaving is complete only once the server has freed desk 0's first seat and the hall
			// UI is back.
			Wait(() => Scene == "Hall" && HallUIControl.Instance != null && server.Desks[0].Seats[0] == null);
		}

		/// <summary>A fish game left by the back key after a catch: entered again, it has no fish (a tap gets the tip) and no catches.</summary>
		[Theory]
		[InlineData(GameList.渔夫码头)]
		[InlineData(GameList.悟空闹海)]
		[InlineData(GameList.摇钱树)]
		public void AFishGameLeftByTheBackKeyStartsAgainWithNoFishNorCatches(GameList game)
		{
			uint nameID = (uint)game;
			Install(nameID, false);
			RoomServer server = OpenRoomServer(nameID, 0);
			// The cast relies on GameOf returning a FishGame for these three ids.
			FishGame fish = (FishGame)Server.Program.GameOf(nameID);
			fish.TraceSeconds = 0.3f;
			fish.OnlyKind = 5;
			// With a catch chance of 1, every hit catches; only one kind of fish is spawned.
			fish.CatchChance = 1;
			server.Game = fish;
			GameManager.Instance.ResetSelect(new List<int> { (int)nameID });
			PlatFormSocket.Free();
			Player.Reset();
			StartToLogin();
			LogIn();
			void Sit()
			{
				SitFromTheHall(nameID);
				Wait(() => Shown("FishGameUI/platform0"));
			}
			void Leave()
			{
				LeaveByTheBackKey(server);
				// The quit closes its room connection two seconds after the leave.
				Pass(2.5f);
			}

			Sit();
			// More than three fish must exist in the scene, and the 2 s after that let them swim
			// into the tap's path.
			Wait(() => Player.Target("FishGameScene/fishList").transform.childCount > 3);
			Pass(2f);
			// One shot (10) and its catch (6 x 10): the money rises.
			Player.Command("tap 960 500");
			// The label is parsed on each poll; a catch lifts the balance above the starting
			// 10000.
			Wait(() => long.TryParse(TextAt("FishGameUI/platform0/moneyLabel"), out long money) && money > 10000);
			// No new fish for the second visit.
			fish.TraceSeconds = 30f;
			Leave();

			Sit();
			Player.Command("tap 960 500");
			Pass(0.3f);
			// With no fish in the second visit, a tap gets the tip and does not fire.
			Assert.Equal("鱼儿还没出来，别着急！", TextAt(Tip));
			Click("FishGameUI/ReturnHallButton");
			// Every count in the results panel reads "x0", so catches from the first visit were
			// not carried over.
			Assert.All(Player.Target("FishGameUI/CalcPanel/FishList").GetComponentsInChildren<Text>(), t => Assert.Equal("x0", t.text));
			Leave();
		}

		[Fact]
		public void AnInstalledGameWhoseBundleIsNewerOnTheServerAsksToUpdateFirst()
		{
			Install(Baccarat);
			// This raises the room bundle's version on the download server only, so the installed
			// copy becomes out of date.
			Server.Program.Operate("bump " + AssetBundleStr.GetRoomBundle((int)Baccarat), hall, new RoomServer[0], download);
			PlatFormSocket.Free();
			Player.Reset();
			StartToLogin();
			LogIn();
			// The game still counts as installed; it is only out of date.
			Assert.True(GameListAdapter.Instance.IsInstalledGame((int)Baccarat));
			EnterGame(0);
			Assert.Equal("当前是移动网络,\n有版本要更新，确定要更新到最新版本吗？", TextAt(Box));
			Click("GloblePropWindow/ShowBox/SureButton");
			// The wait ends when the client no longer sees an update for the game, and the local
			// version then reads 2.
			Wait(() => !GameListAdapter.Instance.isUpdateGameAvailable((int)Baccarat));
			Assert.Equal(2, AssetManager.Instance.LocalVersion.GetBundleVersion(AssetBundleStr.GetRoomBundle((int)Baccarat)));
		}
	}
}
