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
		HeldStation held;
		readonly HallUI.GameRunState runState = UIQuitGameControl.RunState;
		readonly bool withHall = GameListAdapter.isWithHall;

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
			if (held != null) held.Go.Set();
			GameLogicTable.Instance.DestroySelf();
			RoomSocket.Free();
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(null);
			server.Dispose();
			hall.Dispose();
			Player.Reset();
			Player.FrameTime = 0.02f;
			UIQuitGameControl.RunState = runState;
			GameListAdapter.isWithHall = withHall;
		}

		static void Wait(Func<bool> condition)
		{
			RunUntil(() => { System.Threading.Thread.Sleep(1); return condition(); }, 3000f);
		}

		/// <summary>Logs into the room, sits, and loads the game's scene with its bundle cached, as the hall does.</summary>
		void Enter(bool started = true)
		{
			// The hall's part: the global windows, and the run state the hall sets when it loads a game.
			Loom.Init();
			GloblePropWindow.CheckLoad();
			UIQuitGameControl.RunState = HallUI.GameRunState.InGame;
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
			if (started) Wait(() => SystemControl.Instance != null && SystemControl.Instance.BetAllowable);
		}

		/// <summary>The room's game with the station held back until Go is set.</summary>
		class HeldStation : IRoomGame
		{
			readonly IRoomGame game;
			public readonly System.Threading.ManualResetEventSlim Go = new System.Threading.ManualResetEventSlim(false);
			public HeldStation(IRoomGame game) { this.game = game; }
			public byte Station(RoomServer room, RoomServer.Desk desk) { return game.Station(room, desk); }
			public byte[] StationData(RoomServer room, RoomServer.Desk desk, RoomServer.Session user) { Go.Wait(); return game.StationData(room, desk, user); }
			public void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body) { game.OnGameMessage(room, user, assID, body); }
			public void OnGameBegin(RoomServer room, RoomServer.Desk desk) { game.OnGameBegin(room, desk); }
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

		static string Tip() { return GloblePropWindow.Instance.transform.Find("TextTip/Content/Text").GetComponent<Text>().text; }

		/// <summary>The area of the animal and lamp under the pointer.</summary>
		static int AreaAt(int pointer)
		{
			return Toolkit.Instance.ToAreaCode(AnimalItemControl.Instance.GetSpecifyAnimal(pointer).GetAnimalType(), ColorItemControl.Instance.GetSpecifyColor(pointer).GetColorType());
		}

		/// <summary>Opens the operator panel, picks a step (0 normal, 1 big three, 2 big four, 3 lamps) and its options, and sends it.</summary>
		void Preset(int type, string[] options, int banker = -1)
		{
			if (!UI("ChaoDuan").gameObject.activeSelf) Click("BetPanel/ChaoDuanButton");
			Click("ChaoDuan/SelectType/Type" + type);
			foreach (string option in options) Click("ChaoDuan/SelectType/Content/" + option);
			if (banker >= 0) Click("ChaoDuan/Banker/Banker" + banker);
			GloblePropWindow.Instance.transform.Find("TextTip/Content/Text").GetComponent<Text>().text = "";
			Click("ChaoDuan/ButtonPanel/SureButton");
			Wait(() => Tip().StartsWith("超端设置"));
		}

		static string Scene(string path) { return GameObject.Find("senceObject").transform.Find(path).GetComponent<Text>().text; }

		static Transform UI(string path) { return GameObject.Find("GameUI").transform.Find(path); }

		static string Text(string path) { return UI(path).GetComponent<Text>().text; }

		static void Click(string path) { Player.Command("click GameUI/" + path); }

		[Fact]
		public void JoinLoadsMainGameOnceTheStationArrivesAndStartsBetting()
		{
			held = new HeldStation(game);
			server.Game = held;
			Enter(false);
			// The loading scene shows its dots while the station is on its way.
			Player.RunFor(3f);
			Assert.Equal("41000100", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.NotEqual("", Player.Target("Loading/WaitingInfo").GetComponent<Text>().text);
			// With its music.
			AudioSource music = HNBehaviourSingleton<HNAudioManager>.Instance.GetComponent<AudioSource>();
			Assert.True(music.isPlaying && music.clip.name == "Loading");
			Assert.Empty(Player.Errors);
			held.Go.Set();
			Wait(() => SystemControl.Instance != null && SystemControl.Instance.BetAllowable);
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

		[Fact]
		public void TheDrawTurnsRingPointerAndCameraToTheResultAndShowsTheMarker()
		{
			Enter();
			Wait(() => ForestPartyGame.HNT.MakerManager.Instance.isChange);
			Result();
			RotateResult r = SystemControl.Instance.GetRotateResult();
			AssertRingAtResult();
			Assert.Equal(new[] { "庄", "和", "闲" }[r.byBankerEquAndFreeHome], Scene("Maker"));
			// A stage round swings the camera rig round to the animal; the round goes into the record.
			int pointer = r.byFinger[0];
			if (SystemControl.Instance.AppearOnTheStage())
				Assert.Equal((360 - MainCaremaControl.Instance.GetRotateAngle(pointer)) % 360, GameObject.Find("senceObject").transform.Find("CameraRig").eulerAngles.y, 0);
			Assert.NotEqual("", GameObject.Find("GameUI").transform.Find("Record/Item0").GetComponent<Text>().text);
		}

		[Fact]
		public void SettlementShowsChipsAndGoldThenTheNextBettingPhase()
		{
			Enter();
			Exchange(1000);
			Click("BetPanel/Chips/item2");
			Player.Command("key Space");
			Player.RunFrames(2);
			Result();
			GameEndResult end = SystemControl.Instance.GetFinishedResult();
			Assert.Equal("150", Text("GameResult/Bet"));
			Assert.Equal(end.i64dWinMoney.ToString(), Text("GameResult/Win"));
			Assert.Equal((850 + end.i64dWinMoney).ToString(), Text("GameResult/Chip"));
			Assert.Equal("9000", Text("GameResult/Gold"));
			Player.Frame();
			Assert.Equal((850 + end.i64dWinMoney).ToString(), Text("Top/Chip"));
			NextBet();
			Assert.False(UI("GameResult").gameObject.activeSelf);
			Assert.Equal("0", Text("BetPanel/Areas/Area0/Bet"));
		}

		[Fact]
		public void ExchangeChipsAndGoldAndTheOddsChangeAtTheNextBetPhase()
		{
			Enter();
			Exchange(1000);
			Player.Frame();
			Assert.Equal("9000", Text("Top/Gold"));
			Exchange(-400);
			Player.Frame();
			Assert.Equal(("600", "9400"), (Text("Top/Chip"), Text("Top/Gold")));
			// More than the gold buys nothing.
			Player.Command("type GameUI/Exchange/Amount 100000");
			Click("Exchange/In");
			Exchange(1);
			Assert.Equal(601, PlayerData.Instance.Chip);
			// The new odds come after the result and show when betting starts again.
			Assert.Equal("x12", Text("BetPanel/Areas/Area0/Odds"));
			Result();
			Assert.Equal("x12", Text("BetPanel/Areas/Area0/Odds"));
			NextBet();
			Assert.Equal("x10", Text("BetPanel/Areas/Area0/Odds"));
			// Chips sold while bets wait to be sent: the server's total still holds the bets.
			Click("BetPanel/Chips/item3");
			Click("BetPanel/Areas/Area0");
			Click("BetPanel/Areas/Area0");
			Player.Command("type GameUI/Exchange/Amount 100");
			Click("Exchange/Out");
			Wait(() => PlayerData.Instance.Gold == 9499);
			Assert.Equal(401, PlayerData.Instance.Chip);
		}

		[Fact]
		public void OperatorPresetsTheResultSetsTheJackpotFiltersBetsAndGetsErrorTips()
		{
			// The hall's super user plays.
			PersonalData.Instance.UserInfo.UserID = HallServer.SuperUserID;
			Enter();
			Exchange(1000);
			Click("BetPanel/Chips/item2");
			Click("BetPanel/Areas/Area7");
			Click("BetPanel/Areas/Area13");
			Click("BetPanel/Areas/Area0");
			// The entry shows while betting; the panel opens with the jackpot stock and decay.
			Click("BetPanel/ChaoDuanButton");
			Wait(() => ReceiveData.Instance.StoreValue == 0 && UI("ChaoDuan/TopPanel/StoreValue/InputField").GetComponent<InputField>().text == "0");
			Player.Command("type GameUI/ChaoDuan/TopPanel/StoreValue/InputField 5000");
			Player.Command("type GameUI/ChaoDuan/TopPanel/DampingValue/InputField 100");
			Click("ChaoDuan/TopPanel/SetStoreButton");
			Wait(() => Tip() == "设置成功!");
			Assert.Equal((5000L, 100), (game.Jackpot, game.Attenuation));
			// The next result: panda on green (area 7) and 和; it pays its odds, the other bet is lost.
			Preset(0, new[] { "oneAnimalOneColor/Item7" }, 1);
			Assert.Equal("超端设置成功", Tip());
			Result();
			RotateResult r = SystemControl.Instance.GetRotateResult();
			Assert.Equal((7, 1), (AreaAt(r.byFinger[0]), (int)r.byBankerEquAndFreeHome));
			Assert.Equal((10 * 17 + 10 * 8).ToString(), Text("GameResult/Win"));
			// Out of betting a preset is refused with the reason.
			Preset(0, new[] { "oneAnimalOneColor/Item1" });
			Assert.Equal("超端设置失败!错误信息:当前不在下注状态", Tip());
			// The bets of one player (by nickname) or all; the refresh brings the stock after its decay.
			Dropdown users = UI("ChaoDuan/OtherBetPanel/title/SelectUser").GetComponent<Dropdown>();
			Wait(() => users.options.Count == 4);
			Assert.Equal(new[] { "全部用户", "真实用户", "虚拟用户" }, users.options.GetRange(0, 3).ConvertAll(o => o.text).ToArray());
			users.value = 3;
			Wait(() => ReceiveData.Instance.OtherBet[7] == 10);
			Wait(() => Text("ChaoDuan/OtherBetPanel/BetRecord/Item08/value/Text") == "10");
			Click("ChaoDuan/TopPanel/RefreshButton");
			Wait(() => UI("ChaoDuan/TopPanel/StoreValue/InputField").GetComponent<InputField>().text == "4900");
		}

		[Fact]
		public void BigThreeBigFourAndLampRoundsTakeTheirPathsAndPayEachWinningArea()
		{
			// The hall's super user plays.
			PersonalData.Instance.UserInfo.UserID = HallServer.SuperUserID;
			Enter();
			Exchange(1000);
			// Big three: the panda wins in all three colours.
			Click("BetPanel/Areas/Area6");
			Click("BetPanel/Areas/Area8");
			Click("BetPanel/Areas/Area9");
			Preset(1, new[] { "oneAnimalMultColor/Item2" });
			Wait(() => SystemControl.Instance.GetGameType() == GameType.GS_CHILD_BIG_THREE && ForestPartyGame.HNT.MakerManager.Instance.isChange);
			Result();
			Assert.True(GameObject.Find("senceObject").transform.Find("BigThree/Panda").gameObject.activeSelf);
			Assert.Equal("37", Text("GameResult/Win"));

			// Big four: green wins on all four animals, the particles turn green.
			NextBet();
			Click("BetPanel/Areas/Area1");
			Click("BetPanel/Areas/Area10");
			Click("BetPanel/Areas/Area2");
			Preset(2, new[] { "MultAnimalOneColor/Item1" });
			Result();
			Assert.Equal(GameType.GS_CHILD_BIG_FOUR, SystemControl.Instance.GetGameType());
			Assert.Equal(Color.green, GameObject.Find("senceObject").transform.Find("Partical").GetComponent<Renderer>().material.color);
			Assert.Equal((7 + 27).ToString(), Text("GameResult/Win"));

			// Lamps: one spin a chosen area, each recorded and paid.
			NextBet();
			Click("BetPanel/Areas/Area0");
			Click("BetPanel/Areas/Area11");
			Preset(3, new[] { "MultAnimalMultColor/Item0", "MultAnimalMultColor/Item11" });
			Result();
			RotateResult r = SystemControl.Instance.GetRotateResult();
			Assert.Equal((GameType.GS_CHILD_SEND_LAMP, 2), (SystemControl.Instance.GetGameType(), (int)r.bySelectNum));
			Assert.Equal(new[] { "红兔子", "黄狮子" }, new[] { Text("Record/Item0"), Text("Record/Item1") }.Select(t => t.Split(' ')[0]).OrderBy(t => t).ToArray());
			Assert.Equal("1", Text("RotateNum"));
			Assert.Equal((12 + 23).ToString(), Text("GameResult/Win"));
		}

		[Fact]
		public void BetsStayWithinTheChipsTheAreaLimitAndTheBettingPhase()
		{
			game.AreaLimit = 100;
			Enter();
			Exchange(120);
			Click("BetPanel/Chips/item3");
			Click("BetPanel/Areas/Area0");
			Click("BetPanel/Areas/Area0");
			Click("BetPanel/Areas/Area0");
			Assert.Equal("100", Text("BetPanel/Areas/Area0/Bet"));
			Click("BetPanel/Chips/item5");
			Click("BetPanel/Areas/Area1");
			Assert.Equal(("0", 20L), (Text("BetPanel/Areas/Area1/Bet"), PlayerData.Instance.Chip));
			// Once betting has ended the areas take nothing.
			Wait(() => !SystemControl.Instance.BetAllowable);
			Click("BetPanel/Chips/item1");
			UI("BetPanel").gameObject.SetActive(true);
			Click("BetPanel/Areas/Area2");
			Assert.Equal(("0", 20L), (Text("BetPanel/Areas/Area2/Bet"), PlayerData.Instance.Chip));
		}

		[Fact]
		public void LeavingGoesBackToTheHallAndClearsTheGame()
		{
			Enter();
			Player.Scenes["Transitional"] = () => Player.Root("Canvas");
			GameListAdapter.isWithHall = true;
			// Esc opens the quit window (once its tween is done), 返回大厅 asks, yes goes through Transitional.
			Player.Command("key Escape");
			Player.RunFor(1f);
			Player.Command("click GloblePropWindow/QuitGameControl/Content/GameQuitContent/ReturnHall");
			Player.RunFor(1f);
			Assert.Contains("您确认要退出游戏吗?", Player.Dump("GloblePropWindow/ShowBox"));
			Player.Command("click GloblePropWindow/ShowBox/SureButton");
			Wait(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Transitional" && !Desk.Users.Any());
			Assert.Equal("Hall", HallUI.TransitionalSence.NextLevelName);
			Assert.Null(RoomSocket.Instance.GetConsumercs());
			Assert.Null(SystemControl.Instance);
			Assert.False(Datacinfig.Instance.InitFinished);
		}
	}
}
