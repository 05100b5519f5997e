/*
 * Seats one user at desk 1 of a local room server running a WaterMarginGame with short wait and
 * round times, then drives the game scene through its UI. The constructor builds the room
 * description, attaches the game, listens for room-login events and logs user 1001 in. Login and
 * Join block by running frames until client and server state agree. Dispose destroys the table and
 * config singletons, frees the room socket, stops both servers and resets static hall settings the
 * leave test changes.
 */
using System;
using System.Linq;
using ClientPlat;
using DataModel;
using EventHandleModel;
using GameAdapter;
using HallEvent;
using Server;
using ShareData;
using Tools;
using UnityEngine;
using UnityEngine.SceneManagement;
using WaterMargin;
using GameConfig = WaterMargin.GameConfig;
using Xunit;

namespace Game.Tests
{
	/// <summary>WaterMargin (水浒传) from a seat at the stand-in room server: join, begin, panels, leave.</summary>
	public class WaterMarginTests : GameTest, IDisposable
	{
		const int Me = 1001;
		/// <summary>
		/// The password is sent as its MD5 hash, computed once for every login.
		/// </summary>
		static readonly string Pass = HNEnctryptTools.MD5Encrypt("123456");
		/// <summary>
		/// The game's scene is named by its game id written as an unsigned number.
		/// </summary>
		static readonly string Scene = ((uint)GameList.水浒传).ToString();

		readonly HallServer hall = new HallServer(0, 0, 60f);
		readonly RoomServer server;
		/// <summary>
		/// Short wait and round times keep each game phase within a test's run.
		/// </summary>
		readonly WaterMarginGame game = new WaterMarginGame { WaitSeconds = 0.5f, RoundSeconds = 1f };
		/// <summary>
		/// Set by the room-login listener; Login clears it before each login.
		/// </summary>
		bool loggedIn;

		public WaterMarginTests()
		{
			ComRoomInfo room = new ComRoomInfo();
			room.uNameID = (uint)GameList.水浒传;
			room.uRoomID = 9;
			room.uDeskCount = 2;
			// Two desks with one seat each; Login always sits at desk 1, seat 0.
			room.uDeskPeople = 1;
			room.uMaxPeople = 100;
			room.uLessPoint = 100;
			room.szServiceIP = HNNetToolKit.Instance.StringToSbyteArray("127.0.0.1").Concat(new sbyte[32]).Take(32).ToArray();
			room.szGameRoomName = new sbyte[64];
			server = new RoomServer(room, hall, 0);
			server.Game = game;
			// The |= keeps the flag true once any login event reports finished.
			EventCenter.Instance.AddEventListener(new HNRoomLoginEvent().EventType, e => loggedIn |= ((HNRoomLoginEvent)e).IsFinished);
			Login(Me);
		}

		/// <summary>Logs the user into the room and sits it at desk 1, as the hall does.</summary>
		void Login(int userID)
		{
			ComRoomInfo room = server.Room;
			// The server's port exists only after it is built, so it is copied into the room
			// description at login.
			room.uServicePort = (uint)server.Port;
			PersonalData.Instance.UserInfo.UserID = userID;
			PersonalData.Instance.UserInfo.MD5PassWord = Pass;
			loggedIn = false;
			RoomSocket.Instance.OpenRoom(new RoomInfo(room));
			RunUntil(() => loggedIn);
			RoomSocket.Instance.RequestSit(1, 0);
			// Waits for both sides: the client's desk number and the server's seat holding this
			// user.
			RunUntil(() => PersonalData.Instance.UserInfo.DeskNo == 1 && server.Desks[1].Seats[0]?.UserID == userID);
			// Routes the game adapter through the room socket so the game scene talks to this
			// server.
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(RoomSocket.Instance);
		}

		public void Dispose()
		{
			GameLogicTable.Instance.DestroySelf();
			GameConfig.Instance.DestroySelf();
			RoomSocket.Free();
			// Clears the adapter's socket so the next test does not reuse a freed one.
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(null);
			server.Dispose();
			hall.Dispose();
			GameListAdapter.isWithHall = false;
			Player.Scenes.Remove("Transitional");
		}

		/// <summary>Runs frames, a few real milliseconds each, until the condition holds.</summary>
		static void RunUntil(Func<bool> condition)
		{
			// A 2 ms sleep per frame lets the socket threads deliver messages between checks.
			GameTest.RunUntil(() => { System.Threading.Thread.Sleep(2); return condition(); });
		}

		/// <summary>Loads the game's scene and waits for the station.</summary>
		GameUIControl Join()
		{
			// The first test expects 0 after joining, so this value must be replaced by what the
			// join delivers.
			GameConfig.Instance.iMoney = 77;
			SceneManager.LoadScene(Scene);
			// One frame lets the scene create its UI controller before it is read.
			Player.Frame();
			GameUIControl ui = GameUIControl.instance;
			// The line count showing "9" signals the station data has arrived and been applied.
			RunUntil(() => ui.LineCount.text == "9");
			Assert.Empty(Player.Errors);
			return ui;
		}

		[Fact]
		public void JoinPlaysMusicAndTheStationShowsLinesAndTheSuperButton()
		{
			// The hall's super user takes the player's place.
			RoomSocket.Free();
			// The seat must be empty on the server before another user can sit there.
			RunUntil(() => server.Desks[1].Seats[0] == null);
			Login(HallServer.SuperUserID);
			GameUIControl ui = Join();
			Assert.Equal(0, GameConfig.Instance.iMoney);
			Assert.Equal(9, GameConfig.Instance.BetLineNum);
			Assert.True(ui.superBtn.activeSelf);
			AudioSource music = HNBehaviourSingleton<HNAudioManager>.Instance.GetComponent<AudioSource>();
			Assert.Same(WaterMarginAudioManager.instance.backgroundAudio, music.clip);
			Assert.True(music.isPlaying);
		}

		[Fact]
		public void AnOrdinaryUserGetsNoSuperButton()
		{
			GameUIControl ui = Join();
			// Gives the station time to show the button had it been going to.
			Player.RunFor(0.2f);
			Assert.False(ui.superBtn.activeSelf);
		}

		[Fact]
		public void GameBeginSetsTheState()
		{
			Join();
			GameConfig.Instance.changeState = true;
			RunUntil(() => GameConfig.Instance.GameState == 1);
			Assert.False(GameConfig.Instance.changeState);
		}

		[Fact]
		public void MoneyShowsAndPanelsOpenAndClose()
		{
			// Making the player a super user lets the super button be clicked below.
			game.SuperUsers.Add(Me);
			GameUIControl ui = Join();
			GameConfig.Instance.iMoney = 300;
			GameConfig.Instance.iWinMoney = 45;
			ui.SetMoney();
			Assert.Equal(("300", "45"), (ui.myMoneyText.text, ui.winMoneyText.text));

			// The bank panel is only checked closed; it is never opened here.
			Assert.False(ui.backPanel.activeSelf || ui.setPanel.activeSelf || ui.superPanel.activeSelf || ui.bankPanel.activeSelf);
			Player.Command("click GameUI/BackButton");
			Player.Command("click GameUI/SetButton");
			Player.Command("click GameUI/superBtn");
			Assert.True(ui.backPanel.activeSelf && ui.setPanel.activeSelf && ui.superPanel.activeSelf);
			Player.Command("click GameUI/backPanel/CloseButton");
			Player.Command("click GameUI/setPanel/CloseButton");
			Player.Command("click GameUI/superPanel/CloseButton");
			Assert.False(ui.backPanel.activeSelf || ui.setPanel.activeSelf || ui.superPanel.activeSelf);
		}

		[Fact]
		public void LeaveConfirmsThenGoesBackToTheHallAndTearsDownTheTableAndConfig()
		{
			Join();
			// The hall's confirm box and quit control outlive the game scene; the hall comes through Transitional.
			UnityEngine.Object.DontDestroyOnLoad(Player.Root("UIShowBox", typeof(UIShowBox)));
			UnityEngine.Object.DontDestroyOnLoad(Player.Root("UIQuitGameControl", typeof(UIQuitGameControl)));
			// Builds the Transitional scene as just a canvas, so leaving has a scene to load.
			Player.Scenes["Transitional"] = () => Player.Root("Canvas");
			GameListAdapter.isWithHall = true;
			// One frame lets the new roots and settings take effect before clicking.
			Player.Frame();

			Player.Command("click GameUI/BackButton");
			Player.Command("click GameUI/backPanel/SureButton");
			Assert.Equal("确定退出到大厅？", UIShowBox.Instance.transform.Find("Content").GetComponent<UnityEngine.UI.Text>().text);
			Player.Command("click UIShowBox/SureButton");
			// Both the client's scene change and the server's emptied desk are needed before the
			// checks.
			RunUntil(() => SceneManager.GetActiveScene().name == "Transitional" && !server.Desks[1].Users.Any());
			Assert.Equal("Hall", HallUI.TransitionalSence.NextLevelName);
			Assert.Null(RoomSocket.Instance.GetConsumercs());
			// Zero bet lines show the game config was torn down, not left from play.
			Assert.Equal(0, GameConfig.Instance.BetLineNum);
		}
	}
}
