using System;
using System.Collections.Generic;
using System.Linq;
using Baccarat;
using ClientPlat;
using DataModel;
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
	/// <summary>Baccarat (百家乐) from the sit to a full round against the stand-in room server.</summary>
	public class BaccaratTests : GameTest, IDisposable
	{
		const long Money = 1000000;
		/// <summary>
		/// The password goes into UserInfo as its MD5 hash, next to the user id, so the room login
		/// carries both.
		/// </summary>
		static readonly string Pass = HNEnctryptTools.MD5Encrypt("123456");

		readonly HallServer hall = new HallServer(0, 0, 60f);
		readonly RoomServer server;
		readonly int Me;
		/// <summary>
		/// A 1-second betting phase and half-second deal and free phases let a whole round pass
		/// within a test's waits; the table shows this betting time as iXiaZhuTime 1 and a
		/// countdown starting at "1".
		/// </summary>
		readonly BaccaratGame game = new BaccaratGame { XiaZhuTime = 1f, KaiPaiTime = 0.5f, ShowWinTime = 0.3f, FreeTime = 0.5f };

		public BaccaratTests()
		{
			ComRoomInfo room = new ComRoomInfo();
			room.uNameID = (uint)GameList.百家乐;
			room.uRoomID = 9;
			room.uDeskCount = 1;
			room.uDeskPeople = 180;
			room.uMaxPeople = 180;
			room.szServiceIP = HNNetToolKit.Instance.StringToSbyteArray("127.0.0.1").Concat(new sbyte[32]).Take(32).ToArray();
			room.szGameRoomName = HNNetToolKit.Instance.StringToSbyteArray("百家乐").Concat(new sbyte[64]).Take(64).ToArray();
			// The hall's player1 plays, with money for the bets.
			Account account = hall.Accounts[0];
			account.Money = Money;
			Me = account.UserID;
			// The account's money is set before the room server is built from the hall, and the
			// game is attached afterwards.
			server = new RoomServer(room, hall, 0);
			server.Game = game;
			PersonalData.Instance.UserInfo.UserID = Me;
			PersonalData.Instance.UserInfo.MD5PassWord = Pass;
		}

		public void Dispose()
		{
			// Resets statics the next test would otherwise inherit: the table singleton,
			// isWithHall (LeaveTheTableBackToTheHall sets it true), that test's Transitional scene
			// entry and the adapter's socket. Only after that are the room server and the hall
			// disposed.
			GameLogicTable.Instance.DestroySelf();
			GameListAdapter.isWithHall = false;
			Player.Scenes.Remove("Transitional");
			RoomSocket.Free();
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(null);
			server.Dispose();
			hall.Dispose();
		}

		/// <summary>Logs into the room, sits at desk 0 seat 0 and loads the game's scene as the hall does.</summary>
		void EnterTable()
		{
			ComRoomInfo info = server.Room;
			// The room info carries the port the room server is listening on, so OpenRoom connects
			// to it.
			info.uServicePort = (uint)server.Port;
			List<EventHandleModel.IEvent> events = new List<EventHandleModel.IEvent>();
			// A listener on every hall event id collects into one local list, so the waits below
			// can look for a finished login and then a sit event.
			foreach (HNHallEventID id in Enum.GetValues(typeof(HNHallEventID))) EventHandleModel.EventCenter.Instance.AddEventListener(id, e => events.Add(e));
			RoomSocket.Instance.OpenRoom(new RoomInfo(info));
			Wait(() => events.OfType<HNRoomLoginEvent>().Any(e => e.IsFinished));
			RoomSocket.Instance.RequestSit(0, 0);
			Wait(() => events.OfType<HNRoomUserSitEvent>().Any());
			// The adapter gets the room socket only after the sit has answered, as the hall hands
			// it over.
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(RoomSocket.Instance);
			// The game's bundle as the Transitional scene leaves it loaded (its art is placeholders).
			string bundle = AssetBundleStr.GetGameResourceBundle((int)GameList.百家乐);
			AssetsManager.AssetManager.Instance.AddLoadedAsset(new AssetsManager.AssetInfo(bundle) { Bundle = AssetBundle.LoadFromMemory(new byte[0]) });
			HNSingleton<ResourceCacheManager>.Instance.SetGameResourceBundleName((int)GameList.百家乐);
			UnityEngine.SceneManagement.SceneManager.LoadScene("11100200");
			// The expected name is looked up from PersonalData's user id rather than Me, because
			// TheSuperUserSetsTheResult enters as the super user.
			Wait(() => UserInfoUI.Instance != null && Text("GameUI/UserInfo/UserName_Text") == hall.Accounts.Find(a => a.UserID == PersonalData.Instance.UserInfo.UserID).Name);
		}

		/// <summary>
		/// The first path segment is a root object found by name and the rest is a path under it:
		/// "GameUI/UserInfo/UserName_Text" finds GameUI, then "UserInfo/UserName_Text". A missing
		/// object ends in an exception, not a false result.
		/// </summary>
		static string Text(string path) { return GameObject.Find(path.Split('/')[0]).transform.Find(path.Substring(path.IndexOf('/') + 1)).GetComponent<Text>().text; }

		static bool Active(string path) { return GameObject.Find(path.Split('/')[0]).transform.Find(path.Substring(path.IndexOf('/') + 1)).gameObject.activeSelf; }

		/// <summary>Runs frames, a few real milliseconds each, until the condition holds.</summary>
		static void Wait(Func<bool> condition) { RunUntil(() => { System.Threading.Thread.Sleep(2); return condition(); }, 200); }

		static Baccarat.GameConfig Config { get { return HNSingleton<Baccarat.GameConfig>.Instance; } }

		[Fact]
		public void EnterTheTableRestoresThePanelsAndTheCameraPath()
		{
			EnterTable();
			// The money label starts at the account's 1,000,000.
			Assert.Equal(Money.ToString(), Text("GameUI/UserInfo/UserGameCurrency_Text"));
			Assert.Equal(1, Config.iXiaZhuTime);
			Assert.True(Active("GameUI/State/Default"));
			Assert.True(GameObject.Find("GameScene").transform.Find("Main Camera/pathAnimator3").GetComponent<CameraPathBezierAnimator>().isPlaying);
		}

		[Fact]
		public void ApplyForBankerShowsTheBankerThenQuitClearsIt()
		{
			EnterTable();
			Player.Command("click GameUI/ApplyZhuang_Btn");
			// "player1" is the name of the hall's first account, the one Me belongs to.
			Wait(() => Text("GameUI/BankerInfo/RankerName_Text") == "player1");
			Assert.True(Config.isSelf_Z);
			// Banker for a round: the round count and the money show.
			Wait(() => Text("GameUI/BankerInfo/RankerGameNumber_Text") == "1");
			Assert.Equal(Money.ToString(), Text("GameUI/BankerInfo/RankerGameCurrency_Text"));
			Player.Command("click GameUI/QuitZhuang_Btn");
			// The banker leaves after the round; the next round has no banker and clears the panel.
			Wait(() => Text("GameUI/BankerInfo/RankerName_Text") == "");
			Assert.False(Config.isSelf_Z);
		}

		[Fact]
		public void ARefusedBankerApplicationShowsTheTip()
		{
			// The banker threshold is one above the player's money, so the server refuses the
			// application.
			game.ShangZhuangLimit = Money + 1;
			GloblePropWindow.CheckLoad();
			EnterTable();
			Player.Command("click GameUI/ApplyZhuang_Btn");
			Wait(() => Player.Dump().Contains("申请上庄失败!"));
			Assert.False(Config.isSelf_Z);
		}

		[Fact]
		public void BetDuringTheBettingPhaseLowersMoneyAndShowsTheAreaTotal()
		{
			EnterTable();
			// Outside the betting phase a click sends nothing.
			Player.Command("click GameUI/Areas/Area3");
			Wait(() => Config.IsXiaZhuTime);
			Assert.Equal("0", Text("GameUI/Areas/Area3/AllNote_Text"));
			Assert.True(Active("GameUI/State/XiaZhu"));
			Assert.Equal("1", Text("GameUI/State/Time_Text"));

			Player.Command("click GameUI/Chips/Chip1");
			Player.Command("click GameUI/Areas/Area3");
			// Chip1 is worth 1000, so the area total, the own note and the money (999,000) all
			// move by 1000.
			Wait(() => Text("GameUI/Areas/Area3/AllNote_Text") == "1000");
			Assert.Equal("1000", Text("GameUI/Areas/Area3/MyNote_Text"));
			Assert.Equal((Money - 1000).ToString(), Text("GameUI/UserInfo/UserGameCurrency_Text"));

			// A chip beyond the money left is refused.
			Player.Command("click GameUI/Chips/Chip5");
			Player.Command("click GameUI/Areas/Area0");
			// A fixed number of frames is run because a refusal gives no change to wait for.
			Player.RunFrames(20);
			Assert.Equal("0", Text("GameUI/Areas/Area0/AllNote_Text"));
		}

		[Fact]
		public void TheRoundDealsShowsTheWinAreasAndSettles()
		{
			EnterTable();
			Wait(() => Config.IsXiaZhuTime);
			Player.Command("click GameUI/Chips/Chip1");
			Player.Command("click GameUI/Areas/Area0");
			Player.Command("click GameUI/Areas/Area3");
			Player.Command("click GameUI/Areas/Area6");
			// Only the last of the three bets is awaited; the notes array below repeats them as
			// 1000 in areas 0, 3 and 6.
			Wait(() => Text("GameUI/Areas/Area6/MyNote_Text") == "1000");

			// Deal: 闲 and 庄 alternately into slots 0x and 1x; then the win areas light and the settlement shows.
			Wait(() => Active("GameUI/State/KaiPai"));
			Wait(() => Active("GameUI/SettleMent"));
			Player.RunFor(5f);
			Transform paiPath = GameObject.Find("GameScene").transform.Find("PaiPath");
			// Slots are named side then card: i / 3 picks the side and i % 3 the card, so i = 4
			// reads slot "11". An empty slot gives card 0, the value Deal uses for a third card
			// not drawn.
			byte[] cards = new byte[6];
			for (int i = 0; i < 6; i++)
			{
				Pai pai = paiPath.Find((i / 3).ToString() + (i % 3)).GetComponentsInChildren<Pai>().FirstOrDefault();
				cards[i] = pai == null ? (byte)0 : pai.card;
				Assert.True(pai == null || pai.isOpen);
			}
			byte[] win = BaccaratGame.WinAreas(cards);
			// Each of the 8 areas shows its Win marker exactly when WinAreas marks it 1.
			for (int i = 0; i < 8; i++) Assert.Equal(win[i] == 1, Active("GameUI/Areas/Area" + i + "/Win"));
			long[] notes = { 1000, 0, 0, 1000, 0, 0, 1000, 0 };
			long[] score = BaccaratGame.Scores(notes, win);
			Assert.Equal(score[3].ToString(), Text("GameUI/SettleMent/jiesuanTexts3"));
			Assert.Equal(score.Sum().ToString(), Text("GameUI/SettleMent/TotalText"));
			Assert.Equal(BaccaratGame.Point(cards, 0).ToString(), Text("GameUI/SettleMent/Xpoint"));
			Assert.Equal(BaccaratGame.Point(cards, 3).ToString(), Text("GameUI/SettleMent/Zpoint"));
			Assert.Equal((Money + score.Sum()).ToString(), Text("GameUI/UserInfo/UserGameCurrency_Text"));
			Assert.Equal(score.Sum().ToString(), Text("GameUI/UserInfo/UserAchievement_Text"));
			// After one round the hit rate is "100%" only for a positive total; a zero or negative
			// total shows "0%".
			Assert.Equal(score.Sum() > 0 ? "100%" : "0%", Text("GameUI/UserInfo/UserHitRate_Text"));
		}

		[Fact]
		public void TheRoadMapComesWithTheResultAndTheStation()
		{
			EnterTable();
			// After the first result the road text holds one entry.
			Wait(() => Text("GameUI/Luzi_Text").Length == 1);
			string road = Text("GameUI/Luzi_Text");
			// Entering again, the station brings the same road.
			GameLogicTable.Instance.SendGameInfo();
			Player.RunFrames(5);
			Assert.StartsWith(road, Text("GameUI/Luzi_Text"));
		}

		[Fact]
		public void TheSuperUserSetsTheResult()
		{
			// The hall's super user plays.
			PersonalData.Instance.UserInfo.UserID = HallServer.SuperUserID;
			EnterTable();
			Wait(() => Active("GameUI/Super") && Config.IsXiaZhuTime);
			Player.Command("click GameUI/Super/Xian_Btn");
			Wait(() => Text("GameUI/Super/Result_Text") == "设置成功");
			Wait(() => Active("GameUI/State/ShowWin"));
			Assert.True(Active("GameUI/Areas/Area3/Win"));
		}

		[Fact]
		public void LeaveTheTableBackToTheHall()
		{
			EnterTable();
			// The hall's quit control and question box; the Transitional scene as an empty stand-in.
			Player.Root("UIQuitGameControl", typeof(UIQuitGameControl));
			Player.Root("UIShowBox", typeof(UIShowBox));
			Player.Scenes["Transitional"] = () => Player.Root("Canvas");
			UIQuitGameControl.RunState = HallUI.GameRunState.InGame;
			GameListAdapter.isWithHall = true;
			Player.Command("key Escape");
			Player.RunFor(1.5f);
			Player.Command("click UIQuitGameControl/Content/GameQuitContent/ReturnHall");
			Player.RunFor(1.5f);
			Player.Command("click UIShowBox/SureButton");
			Wait(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Transitional");
			Assert.Equal("Hall", HallUI.TransitionalSence.NextLevelName);
			Assert.Null(RoomSocket.Instance.GetConsumercs());
			Assert.Null(GameObject.Find("GameUI"));
			// The server's seat empties only once it has handled the departure, hence the wait
			// after the client-side checks.
			Wait(() => server.Desks[0].Seats[0] == null);
		}

		[Fact]
		public void ThirdCardRulesHoldForEveryDeal()
		{
			for (int seed = 0; seed < 300; seed++)
			{
				byte[] c = BaccaratGame.Deal(new System.Random(seed));
				// Only the first two cards of each side count, modulo 10: points 7 and 6 give 13 %
				// 10 = 3.
				int x2 = (BaccaratGame.CardPoint(c[0]) + BaccaratGame.CardPoint(c[1])) % 10;
				int z2 = (BaccaratGame.CardPoint(c[3]) + BaccaratGame.CardPoint(c[4])) % 10;
				bool natural = x2 >= 8 || z2 >= 8;
				// The player draws a third card exactly when neither side has a natural 8 or 9 and
				// the player's two cards total 0 to 5.
				Assert.Equal(!natural && x2 <= 5, c[2] != 0);
				// The banker stands on a natural, on 6 or more when the player stood, and always
				// on 7; the banker always draws on 0 to 2 when there is no natural.
				if (natural || (c[2] == 0 && z2 >= 6) || z2 == 7) Assert.Equal(0, c[5]);
				if (!natural && z2 <= 2) Assert.NotEqual(0, c[5]);
			}
		}

		[Fact]
		public void AreasPayTheirOddsAndATieReturnsBankerAndPlayerBets()
		{
			// 闲 9 (4+5), 庄 9 (K+9): a tie, 闲 a natural but no win.
			byte[] cards = { 0x04, 0x05, 0, 0x1D, 0x09, 0 };
			byte[] win = BaccaratGame.WinAreas(cards);
			Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 1, 0 }, win);
			long[] score = BaccaratGame.Scores(new long[] { 100, 100, 100, 100, 100, 100, 100, 100 }, win);
			// In a tie the banker and player bets (areas 0 and 3) come back as 0, the tie bet of
			// 100 wins 800, and the other areas lose their stake.
			Assert.Equal(new long[] { 0, -100, -100, 0, -100, -100, 800, -100 }, score);

			// 庄 a natural 8 with a pair of 4s beats 闲 7.
			win = BaccaratGame.WinAreas(new byte[] { 0x03, 0x14, 0, 0x24, 0x34, 0 });
			Assert.Equal(new byte[] { 1, 1, 1, 0, 0, 0, 0, 0 }, win);
			// Banker-side areas 0, 1 and 2 win 1:1, 2:1 and 11:1 on 100 (100, 200 and 1100), the
			// player bet in area 3 loses 100, and empty areas score 0.
			Assert.Equal(new long[] { 100, 200, 1100, -100, 0, 0, 0, 0 }, BaccaratGame.Scores(new long[] { 100, 100, 100, 100, 0, 0, 0, 0 }, win));
		}
	}
}
