/*
 * Runs the HorseRace game's scene against a room server whose game is a HorseRaceGame, checking
 * what the client's config and UI show in each phase. The constructor builds the room record,
 * starts the room server with the hall, logs player1 in and seats it at seat 0. Join then
 * registers the game's asset bundle, loads the scene and waits until the multipliers have arrived.
 * Tests read Config.GameState, which the waits treat as 0 free, 1 betting and 2 racing, and drive
 * the UI through Player clicks on paths under GameUI(Clone). Dispose frees the client singletons
 * before the servers, so the next test's Login starts from a free room socket.
 */
using System;
using System.Linq;
using AssetsManager;
using ClientPlat;
using EventHandleModel;
using DataModel;
using GameAdapter;
using HorseRace;
using GameConfig = HorseRace.GameConfig;
using Server;
using ShareData;
using Tools;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>[G6] HorseRace: the game's scene against the stand-in room server's HorseRace round.</summary>
	public class HorseRaceTests : GameTest, IDisposable
	{
		const int Me = 1001;
		readonly HallServer hall = new HallServer(0, 0, 60f);
		readonly RoomServer room;
		/// <summary>
		/// FreeTime, BetTime and SendTime reach the client in the station data and are checked
		/// against the config after Join.
		/// </summary>
		readonly HorseRaceGame game = new HorseRaceGame(3) { FreeTime = 2, BetTime = 3, SendTime = 8, TimeScale = 0.25f };
		GameConfig Config { get { return HNSingleton<GameConfig>.Instance; } }

		public HorseRaceTests()
		{
			ComRoomInfo info = new ComRoomInfo();
			info.uNameID = HorseRaceGame.NameID;
			info.uRoomID = 9;
			info.uDeskCount = 1;
			info.uDeskPeople = GameConst.PlayerCount;
			info.uMaxPeople = GameConst.PlayerCount;
			// Pads the IP to exactly 32 sbytes: Concat appends zeros and Take cuts at 32, so a
			// 9-byte address gets 23 zeros and a longer one would be cut.
			info.szServiceIP = HNNetToolKit.Instance.StringToSbyteArray("127.0.0.1").Concat(new sbyte[32]).Take(32).ToArray();
			// Same padding for the room name, to 64 sbytes.
			info.szGameRoomName = HNNetToolKit.Instance.StringToSbyteArray("赛马").Concat(new sbyte[64]).Take(64).ToArray();
			room = new RoomServer(info, hall, 0) { Game = game };
			HNSingleton<GameConfig>.Instance.InitData();
			// The event centre is made on the main thread, before the room's messages reach it.
			Assert.NotNull(EventCenter.Instance);
			GloblePropWindow.CheckLoad();
			Login(Me, "player1");
		}

		/// <summary>Logs the user into the room and sits it at seat 0, as the hall does.</summary>
		void Login(int userID, string name)
		{
			ComRoomInfo info = room.Room;
			// The room's port is known only once its server runs, so it is copied into the room
			// info before the client opens the room.
			info.uServicePort = (uint)room.Port;
			PersonalData.Instance.UserInfo.UserID = userID;
			PersonalData.Instance.UserInfo.NickName = name;
			PersonalData.Instance.UserInfo.MD5PassWord = HNEnctryptTools.MD5Encrypt("123456");
			RoomSocket.Instance.OpenRoom(new RoomInfo(info));
			Until(() => DeskInfoModule.Instance.DeskCount == 1);
			RoomSocket.Instance.RequestSit(0, 0);
			// Sitting is finished only when both sides agree: the client's desk number is 0 and
			// the server's seat 0 holds this user id.
			Until(() => PersonalData.Instance.UserInfo.DeskNo == 0 && room.Desks[0].Seats[0]?.UserID == userID);
			// From here on, game messages from the adapter go through the room socket.
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(RoomSocket.Instance);
		}

		public void Dispose()
		{
			GameLogicTable.Instance.DestroySelf();
			RoomSocket.Free();
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(null);
			room.Dispose();
			hall.Dispose();
			// isWithHall and the Transitional scene entry are set by the back-to-hall test and
			// reset here for the next test.
			GameListAdapter.isWithHall = false;
			Player.Scenes.Remove("Transitional");
		}

		/// <summary>Loads the game's scene as the Transitional scene does once the game's bundle is loaded.</summary>
		void Join()
		{
			int nameID = (int)HorseRaceGame.NameID;
			HNSingleton<ResourceCacheManager>.Instance.SetGameResourceBundleName(nameID);
			AssetInfo bundle = new AssetInfo(AssetBundleStr.GetGameResourceBundle(nameID));
			// The bundle is built from an empty byte array; it is registered as loaded under the
			// game's bundle name before LoadScene.
			bundle.Bundle = AssetBundle.LoadFromMemory(new byte[0]);
			AssetManager.Instance.AddLoadedAsset(bundle);
			SceneManager.LoadScene(nameID.ToString());
			// Waits for the UI controller and for the first multiplier to be filled from the
			// server.
			Until(() => GameUIControl.instance != null && Config.iMultiplys[0] != 0);
		}

		static void Until(Func<bool> condition)
		{
			RunUntil(condition, 2000f);
		}

		static string Text(string path)
		{
			return Player.Target("GameUI(Clone)/" + path).GetComponent<UnityEngine.UI.Text>().text;
		}

		static void Click(string path)
		{
			Player.Command("click GameUI(Clone)/" + path);
		}

		void BetOn(int chip, int area)
		{
			Until(() => Config.GameState == 1);
			// Chip 1 is worth 100 and chip 2 1000, and area n fills iMyBetNums[n-1], as the tests'
			// waits show.
			Click("UI/BetPanel/Bg/BaseButtons/Button" + chip);
			Click("UI/BetPanel/Bg/BetButtons/Button" + area);
		}

		[Fact]
		public void JoinFillsTheConfigAndThePanelsFromTheStation()
		{
			Join();
			Assert.Equal(game.Peilv, Config.iMultiplys);
			Assert.Equal((game.FreeTime, game.BetTime, game.SendTime), ((byte)Config.iFreeTime, (byte)Config.iBetTime, (byte)Config.iSendTime));
			Assert.Equal(10000, Config.iMoney);
			// Area 1's label shows the first multiplier, 5 here.
			Assert.Equal("5", Text("UI/BetPanel/Bg/BetButtons/Button1/peilv"));
			Assert.Equal("等待庄家", Text("UI/BetPanel/bankerName"));
			Assert.Equal("player1", Text("UI/BottomPanel/myNameText"));
		}

		[Fact]
		public void FreePhaseClearsTheBetsHidesThePanelAndCountsDown()
		{
			Join();
			Until(() => Config.GameState == 1);
			Until(() => Config.GameState == 0);
			Assert.All(Config.iMyBetNums, n => Assert.Equal(0, n));
			Assert.True(Player.Target("GameUI(Clone)/UI/BetPanel/showButton").activeSelf);
			int left = Config.iRemaindTime;
			// After 1.1 s of frames, the shown count is one below the value read at the start of
			// the free phase.
			Player.RunFor(1.1f);
			Assert.Equal((left - 1).ToString(), Text("UI/BetPanel/Bg/TimeUI/Text"));
		}

		[Fact]
		public void BetOnAPairUpdatesTheAreaAndOwnBetsAndDeniedBetsShowTheTip()
		{
			// A limit of 1050 allows one 1000 chip on an area but not a further 100, since 1000 +
			// 100 = 1100.
			game.AreaLimit = 1050;
			Join();
			BetOn(2, 3);
			// The chip changed before the answer: the answered bet is still 1000.
			Click("UI/BetPanel/Bg/BaseButtons/Button1");
			Until(() => Config.iMyBetNums[2] == 1000);
			Assert.Equal("1000", Text("UI/BetPanel/Bg/BetButtons/Button3/total"));
			Assert.Equal("1000", Text("UI/BetPanel/Bg/BetButtons/Button3/mine"));
			Assert.Equal(9000, Config.iMoney);
			// A further 100 goes past the area's limit.
			Click("UI/BetPanel/Bg/BetButtons/Button3");
			Until(() => Player.Dump().Contains("超出下注限制!"));
			Assert.Equal(1000, Config.iMyBetNums[2]);
		}

		[Fact]
		public void RepeatLastBetsThenClearThem()
		{
			Join();
			BetOn(1, 1);
			Until(() => Config.iMyBetNums[0] == 100);
			// One full race and a return to betting, so GoOnBtn has last round's bets to repeat.
			Until(() => Config.GameState == 2);
			Until(() => Config.GameState == 1);
			long money = Config.iMoney;
			Click("UI/BetPanel/Bg/BottomPanel/GoOnBtn");
			Until(() => Config.iMyBetNums[0] == 100);
			// Repeating takes 100 from the money, and clearing gives it back.
			Assert.Equal(money - 100, Config.iMoney);
			Click("UI/BetPanel/Bg/BottomPanel/ClearBtn");
			Until(() => Config.iMyBetNums[0] == 0);
			Assert.Equal(money, Config.iMoney);
			Assert.Equal("0", Text("UI/BetPanel/Bg/BetButtons/Button1/total"));
		}

		[Fact]
		public void WaitingNoticeThenBecomeBankerAndLeave()
		{
			Join();
			Until(() => Player.Dump().Contains("等待玩家上庄"));
			Until(() => Config.GameState == 0);
			Click("UI/BetPanel/applyNtBtn");
			Until(() => Config.iIsNT);
			Assert.Equal("庄", Text("UI/BottomPanel/IsBanker/Text"));
			Assert.Equal("player1", Text("UI/BetPanel/bankerName"));
			Assert.True(Player.Target("GameUI(Clone)/UI/BetPanel/leaveNtBtn").activeSelf);
			// After one round as banker iNtPlayCount is 1, and leaving happens in the following
			// free phase.
			Until(() => Config.GameState == 0 && Config.iNtPlayCount == 1);
			Click("UI/BetPanel/leaveNtBtn");
			Until(() => !Config.iIsNT);
			Assert.Equal("闲", Text("UI/BottomPanel/IsBanker/Text"));
			Assert.Equal("等待庄家", Text("UI/BetPanel/bankerName"));
		}

		[Fact]
		public void TheRaceRunsTheHorsesScrollsTheBackgroundAndEnds()
		{
			Join();
			Until(() => Config.GameState == 2);
			Transform bg = Player.Target("GameUI(Clone)/Bg").transform;
			Player.RunFor(8f);
			// After 8 s of racing the background has moved more than 1000 units to the left.
			Assert.True(bg.localPosition.x < -1000f);
			// ranks holds each horse's place, so IndexOf(ranks, 1) + 1 is the winner's number; for
			// example, ranks {3, 1, 2} gives first 2 and second 3.
			int first = Array.IndexOf(Config.ranks, 1) + 1, second = Array.IndexOf(Config.ranks, 2) + 1;
			Transform horses = Player.Target("GameUI(Clone)/Horses").transform;
			Assert.True(horses.Find("Horse" + first).localPosition.x > horses.Find("Horse" + second).localPosition.x);
			Until(() => Text("Horses/resultText") != string.Empty);
			Assert.Equal(first + "-" + second, Text("Horses/resultText"));
			// The background stops, waits 4 s, snaps back and the round's horses go home.
			Until(() => bg.localPosition.x == 0f);
			Assert.Equal(string.Empty, Text("Horses/resultText"));
			Assert.True(Player.Target("GameUI(Clone)/Bg/Majiu/door").activeSelf);
		}

		[Fact]
		public void ResultShowsRoadGradesAndReturnedMoneyThenFreeAgain()
		{
			Join();
			BetOn(1, 1);
			Until(() => Config.iMyBetNums[0] == 100);
			Until(() => Player.Target("GameUI(Clone)/UI/ResultPanel/resultPanel").activeSelf);
			int first = Array.IndexOf(Config.ranks, 1) + 1, second = Array.IndexOf(Config.ranks, 2) + 1;
			Assert.StartsWith(first + "-" + second, Text("UI/ResultPanel/luziText"));
			// Only the bet on area 1 was placed, so it pays only when the winning pair maps to
			// area 0. With Peilv[0] = 5 the return is 500, the grade 400 and the money 10400;
			// otherwise the return is 0 and the grade -100.
			long back = HorseRaceGame.Area(first, second) == 0 ? 100 * game.Peilv[0] : 0;
			Assert.Equal(back.ToString(), Text("UI/ResultPanel/myReturnText"));
			Assert.Equal((back - 100).ToString(), Text("UI/ResultPanel/myGradeText"));
			Assert.Equal(10000 - 100 + back, Config.iMoney);
			Until(() => Config.GameState == 0);
			Assert.False(Player.Target("GameUI(Clone)/UI/ResultPanel/resultPanel").activeSelf);
		}

		[Fact]
		public void BottomBarListsOwnBetsSettingsAndBackToTheHall()
		{
			Join();
			BetOn(1, 2);
			Until(() => Config.iMyBetNums[1] == 100);
			Click("UI/BetPanel/hideButton");
			Player.Frame();
			// One own bet is listed, and area 2 is shown as the pair 1-3.
			Assert.Equal("1", Text("UI/BottomPanel/mybetKindText"));
			Assert.Equal("1-3", Text("UI/BottomPanel/content/1/BetKind"));
			Click("UI/SetButton");
			Click("UI/SetPanel/closeMusicBtn");
			Assert.Equal(0f, HNBehaviourSingleton<HNAudioManager>.Instance.BackgroundVolume);
			Assert.True(Player.Target("GameUI(Clone)/UI/SetPanel/openMusicBtn").activeSelf);
			// Out of the free time the way back is closed; in it the box asks, then the hall comes through Transitional.
			Click("UI/BackButton");
			Assert.True(Player.Target("GameUI(Clone)/UI/BackPanel").activeSelf);
			Click("UI/BackPanel/SureButton");
			// The quit control is kept across the scene change, and Transitional is given a Canvas
			// root when loaded.
			UnityEngine.Object.DontDestroyOnLoad(Player.Root("UIQuitGameControl", typeof(UIQuitGameControl)));
			Player.Scenes["Transitional"] = () => Player.Root("Canvas");
			GameListAdapter.isWithHall = true;
			// The first back press came outside the free time and was closed; in the free phase
			// the second press opens the confirm box.
			Until(() => Config.GameState == 0);
			Click("UI/BackButton");
			Player.Frame();
			Assert.Contains("确定退出到大厅？", Player.Dump("GloblePropWindow"));
			Player.Command("click GloblePropWindow/ShowBox/SureButton");
			// Leaving empties the server's desk and the client's room socket loses its consumer.
			Until(() => SceneManager.GetActiveScene().name == "Transitional" && !room.Desks[0].Users.Any());
			Assert.Equal("Hall", HallUI.TransitionalSence.NextLevelName);
			Assert.Null(RoomSocket.Instance.GetConsumercs());
		}

		[Fact]
		public void SuperUserSeesTheMark()
		{
			// The hall's super user takes the player's place.
			RoomSocket.Free();
			// Waits until the server frees seat 0 before the super user sits there.
			Until(() => room.Desks[0].Seats[0] == null);
			Login(HallServer.SuperUserID, "super1");
			Join();
			Until(() => Config.isSuper);
			Player.Frame();
			Assert.True(Player.Target("GameUI(Clone)/superUser").activeSelf);
		}

		[Fact]
		public void NoBetsOutsideTheBetTimeNorFromTheBanker()
		{
			Join();
			Until(() => Config.GameState == 0);
			// A bet in the free phase is refused, and after becoming banker a bet in the betting
			// phase is refused too, so the area totals stay at 0.
			BetPanelControl.instance.Bet(0);
			Click("UI/BetPanel/applyNtBtn");
			Until(() => Config.iIsNT);
			Until(() => Config.GameState == 1);
			BetPanelControl.instance.Bet(0);
			Player.RunFor(1f);
			Assert.Equal(0, Config.iTotalBetNums.Sum());
		}
	}
}
