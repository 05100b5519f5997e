using System;
using System.Collections.Generic;
using System.Linq;
using AssetsManager;
using ClientPlat;
using DataModel;
using EventHandleModel;
using ForestPartyGame;
using GameAdapter;
using HallEvent;
using Server;
using ShareData;
using Tools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>森林舞会 (ForestPartyGame) from the sit to full rounds against the stand-in room server.</summary>
	public class ForestPartyGameTests : GameTest, IDisposable
	{
		const int Me = 1001;
		static readonly string Pass = HNEnctryptTools.MD5Encrypt("123456");

		readonly HallServer hall = new HallServer(0, 0, 60f);
		readonly RoomServer server;
		readonly ForestPartyRoomGame game = new ForestPartyRoomGame { TimeScale = 0.05f, BetTime = 10, ResultTime = 5, BeginTime = 1, Grace = 100000 };
		readonly List<IEvent> events = new List<IEvent>();

		public ForestPartyGameTests()
		{
			ComRoomInfo room = hall.RoomInfo(hall.Rooms.First(r => r.NameID == (uint)GameList.六狮王朝));
			server = new RoomServer(room, hall, 0);
			server.Game = game;
			// Longer frames: the client's draw (over 20 game seconds) keeps up with the shortened server round.
			Player.FrameTime = 0.1f;
			PersonalData.Instance.UserInfo.UserID = Me;
			PersonalData.Instance.UserInfo.MD5PassWord = Pass;
			foreach (HNHallEventID id in Enum.GetValues(typeof(HNHallEventID))) EventCenter.Instance.AddEventListener(id, e => events.Add(e));
		}

		public void Dispose()
		{
			GameLogicTable.Instance.DestroySelf();
			RoomSocket.Free();
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(null);
			server.Dispose();
			hall.Dispose();
			Player.Reset();
			Player.FrameTime = 0.02f;
		}

		static void Wait(Func<bool> condition)
		{
			RunUntil(() => { System.Threading.Thread.Sleep(1); return condition(); }, 3000f);
		}

		/// <summary>Logs into the room, sits, and loads the game's scene with its bundle cached, as the hall does.</summary>
		void Enter()
		{
			Loom.Init();
			ComRoomInfo info = server.Room;
			info.uServicePort = (uint)server.Port;
			RoomSocket.Instance.OpenRoom(new RoomInfo(info));
			Wait(() => events.OfType<HNRoomLoginEvent>().Any(e => e.IsFinished));
			RoomSocket.Instance.RequestSit(0, 0);
			Wait(() => events.OfType<HNRoomUserSitEvent>().Any());
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(RoomSocket.Instance);
			string bundle = AssetBundleStr.GetGameResourceBundle((int)GameList.六狮王朝);
			if (!AssetManager.Instance.AssetIsCached(bundle)) AssetManager.Instance.AddLoadedAsset(new AssetInfo(bundle) { Bundle = AssetBundle.LoadFromMemory(new byte[0]) });
			HNSingleton<ResourceCacheManager>.Instance.SetGameResourceBundleName((int)GameList.六狮王朝);
			UnityEngine.SceneManagement.SceneManager.LoadScene(((int)GameList.六狮王朝).ToString());
			Wait(() => SystemControl.Instance != null && SystemControl.Instance.BetAllowable);
		}

		RoomServer.Desk Desk { get { return server.Desks[0]; } }

		/// <summary>Buys chips with gold and waits for the server's totals.</summary>
		static void Exchange(long chips)
		{
			long want = PlayerData.Instance.Chip + chips;
			Player.Command("type GameUI/Exchange/Amount " + Math.Abs(chips));
			Click(chips > 0 ? "Exchange/In" : "Exchange/Out");
			Wait(() => PlayerData.Instance.Chip == want);
		}

		/// <summary>Waits for the next betting phase (the result of the current round first, if any).</summary>
		static void NextBet()
		{
			Wait(() => !SystemControl.Instance.BetAllowable);
			Wait(() => SystemControl.Instance.BetAllowable);
		}

		static void Result() { Wait(() => UI("GameResult").gameObject.activeSelf); }

		static Transform UI(string path) { return GameObject.Find("GameUI").transform.Find(path); }

		static string Text(string path) { return UI(path).GetComponent<Text>().text; }

		static void Click(string path) { Player.Command("click GameUI/" + path); }

		[Fact]
		public void JoinLoadsMainGameOnceTheStationArrivesAndStartsBetting()
		{
			Enter();
			Assert.Equal("MainGame", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.NotNull(GameObject.Find("senceObject"));
			Assert.NotNull(GameObject.Find("GameControl"));
			// The loading scene's object is gone once the game has started.
			Assert.Null(GameObject.Find("Loading"));
			Assert.True(UI("BetPanel").gameObject.activeSelf);
			Assert.Equal("x12", Text("BetPanel/Areas/Area0/Odds"));
			Assert.Equal("10", UI("BetPanel/Chips/item2/ChipItemCount2").GetComponent<Text>().text);
			// Chips and gold come with the exchange result the server sends after the station.
			Wait(() => Text("Top/Gold") == "10000");
			Assert.Equal("0", Text("Top/Chip"));
		}
	
		[Fact]
		public void ResumesMidRoundFromThePlayingWaitingAndBettingStations()
		{
			Enter();
			Exchange(1000);
			Click("BetPanel/Areas/Area3");
			Wait(() => !SystemControl.Instance.BetAllowable);

			// Playing: the draw goes on from the phase the rest time falls in (here the spin), the own
			// bets come back from the station and the ring stops on the result.
			Wait(() => game.State(Desk) == SeverGameState.GS_PLAY_GAME);
			System.Threading.Thread.Sleep(300);
			PlayerData.Instance.BetData = new int[16];
			Resume(SeverGameState.GS_PLAY_GAME);
			Assert.Equal("1", Text("BetPanel/Areas/Area3/Bet"));
			Wait(() => ForestPartyGame.HNT.MakerManager.Instance.isChange);
			Result();
			AssertRingAtResult();

			// Waiting: betting starts at once and lasts until the next bet phase ends.
			Resume(SeverGameState.GS_WAIT_NEXT);
			Wait(() => SystemControl.Instance.BetAllowable);
			Assert.False(UI("GameResult").gameObject.activeSelf);
			Assert.InRange(int.Parse(Text("Time")), game.BetTime, game.BetTime + game.ResultTime);

			// Betting: the bet phase goes on with the station's rest time.
			Resume(SeverGameState.GS_BET);
			Wait(() => SystemControl.Instance.BetAllowable);
			Assert.InRange(int.Parse(Text("Time")), 1, game.BetTime);
		}

		/// <summary>Asks for the game info again (as a reconnect does) while the server is in the given phase.</summary>
		void Resume(SeverGameState state)
		{
			Wait(() => game.State(Desk) == state);
			Datacinfig.Instance.InitFinished = false;
			GameLogicTable.Instance.SendGameInfo();
			Wait(() => Datacinfig.Instance.InitFinished);
			// The state machine restarts from State_Init on the main thread (Loom) a few frames on.
			System.Threading.Thread.Sleep(20);
			Player.RunFrames(3);
			Assert.Equal((byte)state, Datacinfig.Instance.bgamestate);
		}

		/// <summary>The animal and the lamp under the pointer are the last spin's result.</summary>
		static void AssertRingAtResult()
		{
			RotateResult r = SystemControl.Instance.GetRotateResult();
			int pointer = r.byFinger[r.RotateCount() - 1];
			Assert.Equal(SystemControl.Instance.GetFinishedResult().byAnimal[pointer], AnimalItemControl.Instance.GetSpecifyAnimal(pointer).animalType);
			Assert.Equal(pointer * 15f, TurnTableControl.Instance.transform.Find("Pointer").localEulerAngles.y, 2);
		}

		[Fact]
		public void BetsFromChipsAreasAndKeysAreSentOnceWhenBettingEnds()
		{
			Enter();
			Exchange(1000);
			Click("BetPanel/Chips/item3");
			Click("BetPanel/Areas/Area0");
			Click("BetPanel/Areas/Area0");
			Click("BetPanel/Areas/Area12");
			Assert.Equal("100", Text("BetPanel/Areas/Area0/Bet"));
			Assert.Equal(850, PlayerData.Instance.Chip);
			// Esc clears the bets, Space puts the chip on every area.
			Player.Command("key Escape");
			Player.RunFrames(2);
			Assert.Equal("0", Text("BetPanel/Areas/Area0/Bet"));
			Assert.Equal(1000, PlayerData.Instance.Chip);
			Player.Command("key Space");
			Player.RunFrames(2);
			Assert.Equal("50", Text("BetPanel/Areas/Area14/Bet"));
			Assert.Equal(250, PlayerData.Instance.Chip);
			// The server takes the bets when betting ends: the result counts all of them.
			Result();
			Assert.Equal("750", Text("GameResult/Bet"));

			// F1 repeats the last round's bets.
			NextBet();
			Assert.Equal("0", Text("BetPanel/Areas/Area7/Bet"));
			Player.Command("key F1");
			Player.RunFrames(2);
			Assert.Equal("50", Text("BetPanel/Areas/Area7/Bet"));
		}
	}
}
