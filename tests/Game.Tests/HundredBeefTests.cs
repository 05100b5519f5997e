using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using AssetsManager;
using ClientPlat;
using DataModel;
using GameAdapter;
using HallEvent;
using HundredBeef;
using Protocol;
using Server;
using ShareData;
using Sockets;
using Tools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>百人牛牛 (HundredBeef) from the sit to full rounds against the stand-in room server.</summary>
	public class HundredBeefTests : GameTest, IDisposable
	{
		const int Me = 1001, Other = 1002, Third = 1003;
		static readonly string Pass = HNEnctryptTools.MD5Encrypt("123456");

		readonly HallServer hall = new HallServer(0, 0, 60f);
		readonly RoomServer server;
		/// <summary>
		/// Short phases keep a round within a few seconds. Tests that need longer client waits
		/// lengthen a phase before entering.
		/// </summary>
		readonly HundredBeefGame game = new HundredBeefGame { FreeTime = 0.5f, XiaZhuTime = 1.5f, DicTime = 0.5f, KaiPaiTime = 1.5f, ResultTime = 2f };
		readonly List<Raw> raws = new List<Raw>();

		public HundredBeefTests()
		{
			// Restored to 0.02 in Dispose.
			Player.FrameTime = 0.1f;
			hall.Accounts[0].Money = 1000000;
			hall.AddAccount("player2", Pass).Money = 1000000;
			hall.AddAccount("player3", Pass).Money = 1000000;
			ComRoomInfo room = new ComRoomInfo();
			room.uNameID = (uint)GameList.百人牛牛;
			room.uRoomID = 5;
			room.uDeskCount = 1;
			// One desk holds the whole room.
			room.uDeskPeople = 180;
			room.uMaxPeople = 180;
			room.szServiceIP = HNNetToolKit.Instance.StringToSbyteArray("127.0.0.1").Concat(new sbyte[32]).Take(32).ToArray();
			room.szGameRoomName = HNNetToolKit.Instance.StringToSbyteArray("百人牛牛").Concat(new sbyte[64]).Take(64).ToArray();
			server = new RoomServer(room, hall, 0);
			server.Game = game;
			PersonalData.Instance.UserInfo.UserID = Me;
			PersonalData.Instance.UserInfo.MD5PassWord = Pass;
			// As the hall's login left them.
			PersonalData.Instance.UserInfo.NickName = "player1";
			// The client's money starts equal to the hall account's 1000000.
			PersonalData.Instance.UserInfo.Money = hall.Accounts[0].Money;
			// The game's bundle, as the hall loads it before the scene: blank prefabs for the chips and cards.
			HNSingleton<ResourceCacheManager>.Instance.SetGameResourceBundleName((int)GameList.百人牛牛);
			AssetInfo bundle = new AssetInfo(AssetBundleStr.GetGameResourceBundle((int)GameList.百人牛牛));
			bundle.Bundle = AssetBundle.LoadFromMemory(new byte[0]);
			AssetManager.Instance.AddLoadedAsset(bundle);
		}

		public void Dispose()
		{
			GameLogicTable.Instance.DestroySelf();
			RoomSocket.Free();
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(null);
			// Closing the sockets ends each reader thread: Read only leaves its loop on an
			// exception.
			foreach (Raw r in raws) r.Tcp.Close();
			server.Dispose();
			hall.Dispose();
			Player.FrameTime = 0.02f;
			// No exception from the game's code on the way.
			Assert.Empty(Player.Errors);
		}

		/// <summary>
		/// Runs frames of a tenth of a game second until the condition holds. Game time then runs
		/// several times faster than real time, in which the server's phases are counted, so the
		/// client's own waits (the settlement's 3 s, the deal) end well within them.
		/// </summary>
		static void Wait(Func<bool> condition)
		{
			// The 1 ms sleep gives the server threads real time on every frame.
			RunUntil(() => { System.Threading.Thread.Sleep(1); return condition(); }, 600f);
		}

		/// <summary>Logs into the room, sits at seat 0 and loads the game's scene as the hall does.</summary>
		void EnterTable()
		{
			ComRoomInfo info = server.Room;
			info.uServicePort = (uint)server.Port;
			bool finished = false, sat = false;
			// The flag is OR-ed, so once a finished login is seen it stays set.
			EventHandleModel.EventCenter.Instance.AddEventListener(HNHallEventID.Room_Login_Event, e => finished |= ((HNRoomLoginEvent)e).IsFinished);
			EventHandleModel.EventCenter.Instance.AddEventListener(HNHallEventID.Room_UserSit_Event, e => sat = true);
			RoomSocket.Instance.OpenRoom(new RoomInfo(info));
			Wait(() => finished);
			RoomSocket.Instance.RequestSit(0, 0);
			Wait(() => sat);
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(RoomSocket.Instance);
			UnityEngine.SceneManagement.SceneManager.LoadScene("11100500");
			// The name text only matches once the scene has applied the user info.
			Wait(() => GameObject.Find("GameUI") != null && Text("UserInfo/UserName") == PersonalData.Instance.UserInfo.NickName);
		}

		/// <summary>The hall's super user plays instead of player1, as the hall's login leaves it.</summary>
		void AsSuperUser()
		{
			PersonalData.Instance.UserInfo.UserID = HallServer.SuperUserID;
			PersonalData.Instance.UserInfo.NickName = "super1";
			PersonalData.Instance.UserInfo.Money = hall.Accounts.Find(a => a.UserID == HallServer.SuperUserID).Money;
		}

		/// <summary>Another player at the table: logs in, sits at the seat and asks for the game.</summary>
		Raw Join(int id, int seat)
		{
			// The package order is sit, then game info, then waiting for the station, so the
			// player is in the round on return.
			Raw r = new Raw(server.Port, id);
			raws.Add(r);
			r.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, new MSG_GR_S_UserSit { bDeskIndex = 0, bDeskStation = (byte)seat });
			r.Send(MainId.MDM_GM_GAME_FRAME, Cmd.ASS_GM_GAME_INFO, null);
			r.WaitFor(MainId.MDM_GM_GAME_FRAME, Cmd.ASS_GM_GAME_STATION);
			return r;
		}

		static HundredBeef.GameConfig Config { get { return Singleton<HundredBeef.GameConfig>.GetInstance; } }

		static Transform Find(string path) { return GameObject.Find("GameUI").transform.Find(path); }

		static string Text(string path) { return Find(path).GetComponent<Text>().text; }

		static bool Active(string path) { return Find(path).gameObject.activeInHierarchy; }

		static void Click(string path) { Player.Command("click GameUI/" + path); }

		void WaitState(GameState state) { Wait(() => Config.iState == (int)state); }

		[Fact]
		public void EnterTheTableRestoresLimitsChipsTimersBankerRoadAndList()
		{
			// Player3 applies only after the list update for player2, so player2 is first in the
			// queue and becomes banker, leaving player3 listed.
			Raw other = Join(Other, 1), third = Join(Third, 2);
			other.Send(MainId.MDM_GM_GAME_NOTIFY, (uint)GameCommonDefine.GAMEMESSAGE.SUB_C_APPLY_NT, new SHANG_ZHUANG { shang = 1 });
			third.WaitFor(GameCommonDefine.GAMEMESSAGE.SUB_S_USER_UP_LIST);
			third.Send(MainId.MDM_GM_GAME_NOTIFY, (uint)GameCommonDefine.GAMEMESSAGE.SUB_C_APPLY_NT, new SHANG_ZHUANG { shang = 1 });
			// A round has been played and player2 has become banker when player1 comes in.
			other.WaitFor(GameCommonDefine.GAMEMESSAGE.SUB_S_CHANGE_BANKER);
			EnterTable();
			Assert.Equal(game.ChoumaValue, Config.i64ChoumaValue);
			Assert.Equal(game.ShangZhuangLimit, Config.i64ShangZhuangLimit);
			// The 1.5 s bet time reaches the client as 2.
			Assert.Equal(2, Config.iXiaZhuTime);
			Assert.Equal("x3", Text("CardShape/Shape10"));
			Assert.Equal("player2", Text("BankerInfo/BankerName"));
			Assert.Equal("player3", Text("BankerList/List"));
			// A round has been played, so the road's last column is filled.
			Assert.NotEqual("", Text("DownLeftBg/Luzi/Luzi9/Area0"));
			Assert.True(Active("ApplyXiaZhuang/ShangZhuangBtn"));
		}

		[Fact]
		public void FreePhaseClearsChipsAndSettlementAndCountsDown()
		{
			// The settlement shows 3 s of game time after the result, before the free time even if the client lags.
			game.ResultTime = 3f;
			EnterTable();
			WaitState(GameState.GS_BET);
			Click("DownRightBg/Coin0");
			Click("Scene/EastRect");
			Wait(() => Find("Scene/Coin/Area0").childCount == 1);
			Wait(() => Active("SettleMent/BG"));
			// Either state ends the round, depending on whether a banker is waiting.
			Wait(() => Config.iState == (int)GameState.GS_WAIT_NEXT || Config.iState == (int)GameState.GS_WAITNTANDENG);
			Assert.False(Active("SettleMent/BG"));
			// Two frames let the free phase remove the chips.
			Player.RunFrames(2);
			Assert.Equal(0, Find("Scene/Coin/Area0").childCount);
			Assert.Equal("1", Text("CountDown/Time"));
			Assert.Equal("", Text("BankerInfo/BankerName"));
			Assert.Equal("等待下一局", Text("State/StateText"));
		}

		[Fact]
		public void BetOnEachAreaWithTheChosenChipAndSeeOtherPlayersBets()
		{
			EnterTable();
			Raw other = Join(Other, 1);
			WaitState(GameState.GS_BET);
			Assert.Equal("请下注", Text("State/StateText"));
			Click("DownRightBg/Coin2");
			Assert.True(Active("DownRightBg/chouma2"));
			Assert.False(Active("DownRightBg/chouma0"));
			Click("Scene/EastRect");
			Click("DownRightBg/Coin1");
			Click("Scene/SouthRect");
			Click("Scene/WestRect");
			Click("Scene/NorthRect");
			other.Send(MainId.MDM_GM_GAME_NOTIFY, (uint)GameCommonDefine.GAMEMESSAGE.SUB_C_PLACE_JETTON, new TagXiaZhu { iBetArea = 3, iChouMaType = 0 });
			Wait(() => Text("BetMoney/BetArea3/OtherUI/Other") == "1100");
			// Coin2 is 10000 and Coin1 is 1000, so own bets total 10000 + 3 × 1000 = 13000. Area 3
			// shows own 1000 plus the other's 100.
			Assert.Equal(new[] { "10000", "1000", "1000", "1000" }, Enumerable.Range(0, 4).Select(i => Text("BetMoney/BetArea" + i + "/SelfUI/Self")));
			Assert.Equal(13000, Config.SelfZongXiaZhu);
			// Area 3 holds two coins: own Coin1 and the other's Coin0.
			Assert.Equal(2, Find("Scene/Coin/Area3").childCount);
			Assert.Contains(Find("Scene/Coin/Area3").Cast<Transform>(), t => t.name == "Coin0");
		}

		[Fact]
		public void DiceThenFiveHandsOfFiveWithTheirBullType()
		{
			// The five hands take 2.5 s of game time to deal, within the open time even if the client lags.
			game.KaiPaiTime = 3f;
			EnterTable();

			// Dealing starts at the dice's position, so the last hand dealt is the one before it.
			// Position 2 ends with hand 1.
			Wait(() => Config.iState == (int)GameState.GS_SEND_CARD && Text("NiuNumber/Niu" + (Config.iSendCardPosition + 4) % 5) != "");
			Assert.Equal((Config.iSendCardPosition + 1).ToString(), Text("Scene/Dic/PNumber"));
			for (int hand = 0; hand < 5; hand++)
			{
				Transform pai = Find("Scene/Pai/Pai" + hand);
				Assert.Equal(5, pai.childCount);
				string[] cards = Enumerable.Range(0, 5).Select(i => pai.GetChild(i).Find("Value").GetComponent<Text>().text).ToArray();
				Assert.Equal(BullName(cards), Text("NiuNumber/Niu" + hand));
			}

		}

		/// <summary>The bull rule on the shown cards: three summing to a multiple of ten (A 1, J Q K 10), the other two's sum mod ten.</summary>
		static string BullName(string[] cards)
		{
			// The value follows the card text's first two characters.
			int[] p = cards.Select(c => c.Substring(2)).Select(v => v == "A" ? 1 : v == "J" || v == "Q" || v == "K" ? 10 : int.Parse(v)).ToArray();
			bool bull = false;
			// All ten triples of the five cards are tried.
			for (int i = 0; i < 5; i++) for (int j = i + 1; j < 5; j++) for (int k = j + 1; k < 5; k++) bull |= (p[i] + p[j] + p[k]) % 10 == 0;
			string[] names = { "牛牛", "牛一", "牛二", "牛三", "牛四", "牛五", "牛六", "牛七", "牛八", "牛九" };
			// With a triple summing to a multiple of ten, the total mod ten equals the other two's
			// sum. For 5, 5, K, 3, 4, 5+5+K = 20 and the total 32 gives names[2].
			return bull ? names[p.Sum() % 10] : "没牛";
		}

		[Fact]
		public void SettlementPaysTheMultiplesAndTheRoadPages()
		{
			// Eleven quick rounds are played before player1 comes: more than the road's page of ten.
			game.FreeTime = game.XiaZhuTime = game.DicTime = game.KaiPaiTime = game.ResultTime = 0.05f;
			// The count covers all result packages since this player logged in.
			Join(Other, 1).WaitFor(GameCommonDefine.GAMEMESSAGE.SUB_S_GAME_RESULT, 11);
			game.FreeTime = 0.5f;
			game.XiaZhuTime = 1.5f;
			game.DicTime = 0.5f;
			game.KaiPaiTime = 1.5f;
			game.ResultTime = 2f;
			EnterTable();
			string[] page = Road();
			Assert.DoesNotContain("", page);
			// The left button steps one round back, the right one forward again.
			Click("DownLeftBg/LuziLeft");
			// One step back moves the page one column right: the old first nine appear in columns
			// 1 to 9.
			Assert.Equal(page.Take(9), Road().Skip(1));
			Click("DownLeftBg/LuziRight");
			Assert.Equal(page, Road());

			WaitState(GameState.GS_BET);
			Click("DownRightBg/Coin1");
			Click("Scene/EastRect");
			Click("Scene/WestRect");
			Wait(() => Text("BetMoney/BetArea2/SelfUI/Self") == "1000");
			Wait(() => Text("Scene/BeiShu/BeiShu3") != "");
			// The first two characters are the win or lose mark, and the number follows.
			int[] points = Enumerable.Range(0, 4).Select(i => Text("Scene/BeiShu/BeiShu" + i)).Select(t => (t.StartsWith("赢") ? 1 : -1) * int.Parse(t.Substring(2))).ToArray();
			Wait(() => Active("SettleMent/BG"));
			// Only areas 0 and 2 were bet on, 1000 each. Points {3, −1, −2, x} give 3000 − 2000 =
			// 1000.
			long fen = 1000 * points[0] + 1000 * points[2];
			Assert.Equal(fen.ToString(), Text("SettleMent/BG/UserFen"));
			Assert.Equal("2000", Text("SettleMent/BG/SelfXiaZhu"));
			Assert.Equal((-fen).ToString(), Text("SettleMent/BG/ZhuangFen"));
			Assert.Equal((1000000 + fen).ToString(), Text("UserInfo/UserMoney"));
			Assert.Equal(points[1] > 0 ? "胜" : "负", Text("DownLeftBg/Luzi/Luzi9/Area1"));
			// The new round pushes the page one column to the left.
			Assert.Equal(page.Skip(1), Road().Take(9));
		}

		/// <summary>Area 0 of the road's ten columns, the latest round on the right.</summary>
		static string[] Road()
		{
			return Enumerable.Range(0, 10).Select(c => Text("DownLeftBg/Luzi/Luzi" + c + "/Area0")).ToArray();
		}

		[Fact]
		public void ApplyForBankerQueueThenBankerThenQuit()
		{
			EnterTable();
			Raw other = Join(Other, 1);
			Wait(() => Config.iState == (int)GameState.GS_WAIT_NEXT);
			Click("ApplyXiaZhuang/ShangZhuangBtn");
			Wait(() => Text("BankerList/List") == "player1");
			Assert.True(Active("ApplyXiaZhuang/XiaZhuangBtn"));
			Wait(() => Text("BankerInfo/BankerName") == "player1");
			Assert.Equal("玩家换庄了", Text("Note/NoteText"));
			// Player1 sits at seat 0, which is now the banker's seat.
			Assert.Equal(0, Config.iNowZhuang);

			// The banker cannot bet; the other player's bet is the banker's win or loss.
			WaitState(GameState.GS_BET);
			// The begin message's banker data gives the rounds banked so far, the first one here.
			Wait(() => Text("BankerInfo/JuNumber") == "1");
			Click("Scene/EastRect");
			Assert.Equal("庄家是自己，不能下注！", Text("Note/NoteText"));
			other.Send(MainId.MDM_GM_GAME_NOTIFY, (uint)GameCommonDefine.GAMEMESSAGE.SUB_C_PLACE_JETTON, new TagXiaZhu { iBetArea = 0, iChouMaType = 2 });
			Wait(() => Text("BetMoney/BetArea0/OtherUI/Other") == "10000");
			Wait(() => Active("SettleMent/BG"));
			string zhuangFen = Text("SettleMent/BG/ZhuangFen");
			Assert.NotEqual("0", zhuangFen);
			// After one banked round, the banker's total equals that round's score.
			Assert.Equal(zhuangFen, Text("BankerInfo/Achievement"));

			Click("ApplyXiaZhuang/XiaZhuangBtn");
			Assert.Equal(Config.nextXiaZuang, Text("Note/NoteText"));
			Wait(() => Text("BankerInfo/BankerName") == "");
			Assert.True(Active("ApplyXiaZhuang/ShangZhuangBtn"));
		}

		[Fact]
		public void ApplyForBankerWithTooLittleMoneyIsRefused()
		{
			game.ShangZhuangLimit = 2000000;
			EnterTable();
			Click("ApplyXiaZhuang/ShangZhuangBtn");
			Assert.Equal("玩家申请上庄最少2000000金币", Text("Note/NoteText"));
			// After 20 frames the list is still empty, so no application was queued.
			Player.RunFrames(20);
			Assert.Equal("", Text("BankerList/List"));
		}

		[Fact]
		public void SuperUserSetsAreaResultsAndShieldsRobots()
		{
			AsSuperUser();
			EnterTable();
			Raw robot = Join(Other, 1);
			Wait(() => Active("SuperBtn"));
			Click("SuperBtn");
			Assert.Equal(Config.superToSet, Text("SuperUser/BG/Note"));
			Click("SuperUser/BG/Area0/Win");
			Click("SuperUser/BG/Area1/Lose");
			Click("SuperUser/BG/Area2/Win");
			Click("SuperUser/BG/Area3/Lose");
			Click("SuperUser/BG/Shield");
			Assert.True(Config.isShieldAiXiaZhu);

			WaitState(GameState.GS_BET);
			Click("SuperUser/BG/Ok");
			Wait(() => Text("SuperUser/BG/Note") == Config.superSetSuc);
			// The AI flag counts in the area's total but draws no coin while robots are shielded.
			robot.Send(MainId.MDM_GM_GAME_NOTIFY, (uint)GameCommonDefine.GAMEMESSAGE.SUB_C_PLACE_JETTON, new TagXiaZhu { bIsAi = 1, iBetArea = 1, iChouMaType = 0 });
			Wait(() => Text("BetMoney/BetArea1/OtherUI/Other") == "100");
			Assert.Equal(0, Find("Scene/Coin/Area1").childCount);
			Wait(() => Text("Scene/BeiShu/BeiShu3") != "");
			// The results follow the four win or lose settings.
			Assert.Equal(new[] { true, false, true, false }, Enumerable.Range(0, 4).Select(i => Text("Scene/BeiShu/BeiShu" + i).StartsWith("赢")));

			// Outside the betting phase the setting is refused on the client.
			Click("SuperUser/BG/Ok");
			Assert.Equal(Config.superSetFail + "请在下注状态下控制。", Text("SuperUser/BG/Note"));
			Click("SuperUser/BG/No");
			Assert.False(Active("SuperUser/BG"));
		}

		[Fact]
		public void BankDepositAndWithdrawWithQuickAmounts()
		{
			EnterTable();
			Click("Up/Bank");
			Assert.True(Active("Bank/BG"));
			Assert.Equal("1000000", Text("Bank/BG/RoomMoney"));
			// The quick amounts add up: 100000 + 10000 = 110000. The deposit leaves 1000000 −
			// 110000 = 890000.
			Click("Bank/BG/Add100000");
			Click("Bank/BG/Add10000");
			Assert.Equal("110000", Find("Bank/BG/MoneyInput").GetComponent<InputField>().text);
			Click("Bank/BG/Ok");
			Wait(() => Text("Bank/BG/RoomMoney") == "890000");
			Assert.Equal("110000", Text("Bank/BG/BankMoney"));
			Assert.Equal("操作成功！", Text("Note/NoteText"));
			Assert.Equal("890000", Text("UserInfo/UserMoney"));

			Click("Bank/BG/CheckOut");
			Player.Command("type GameUI/Bank/BG/MoneyInput 10000");
			Click("Bank/BG/Ok");
			// Withdrawing 10000 leaves 100000 in the bank and 900000 in the room.
			Wait(() => Text("Bank/BG/BankMoney") == "100000");
			Assert.Equal("900000", Text("Bank/BG/RoomMoney"));
			Assert.Equal(100000, hall.Accounts[0].Bank);
			Click("Bank/BG/No");
			Assert.False(Active("Bank/BG"));
		}

		[Fact]
		public void JackpotNoticeNamesTheWinner()
		{
			AsSuperUser();
			game.AwardShape = (int)PaiShape.EBCT_TYPE_NO_POINT;
			EnterTable();
			Wait(() => Active("SuperBtn"));
			Click("SuperBtn");
			Click("SuperUser/BG/Area0/Win");
			WaitState(GameState.GS_BET);
			Click("SuperUser/BG/Ok");
			Click("DownRightBg/Coin0");
			Click("Scene/EastRect");
			Wait(() => Text("BetMoney/BetArea0/SelfUI/Self") == "100");
			Wait(() => Text("Note/NoteText").EndsWith("大奖！"));
			Assert.StartsWith("super1中得", Text("Note/NoteText"));
		}

		[Fact]
		public void LeaveTheTableAfterTheConfirmAndToggleTheLowerLeftPanel()
		{
			// From the hall: the global quit control, and the hall behind the Transitional scene (blank here).
			UnityEngine.Object.DontDestroyOnLoad(Player.Root("UIQuitGameControl", typeof(UIQuitGameControl)));
			Player.Scenes["Transitional"] = () => Player.Root("Canvas");
			GameListAdapter.isWithHall = true;
			EnterTable();
			Click("DownLeftOnOff/GuanBtn");
			Assert.True(Active("DownLeftOnOff/KaiBtn"));
			Player.RunFor(1f);
			// After a second of sliding, the panel rests at −780 when closed and −250 when open.
			Assert.Equal(-780f, Find("DownLeftBg").localPosition.x);
			Click("DownLeftOnOff/KaiBtn");
			Player.RunFor(1f);
			Assert.Equal(-250f, Find("DownLeftBg").localPosition.x);

			Click("Up/Back");
			Assert.True(Active("GameBack/BG"));
			Click("GameBack/BG/No");
			Assert.False(Active("GameBack/BG"));
			Click("Up/Back");
			Click("GameBack/BG/Yes");
			GameListAdapter.isWithHall = false;
			Wait(() => server.Desks[0].Users.Count() == 0 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Transitional");
		}

		[Fact]
		public void BetsAreRefusedOutsideTheBettingPhaseAndBeyondTheLimit()
		{
			hall.Accounts[0].Money = 30000;
			EnterTable();
			Wait(() => Config.iState == (int)GameState.GS_WAIT_NEXT);
			Click("Scene/EastRect");
			WaitState(GameState.GS_BET);
			Assert.Equal("", Text("BetMoney/BetArea0/SelfUI/Self"));
			// 30000 covers 10000 at the largest multiple (3): the second 10000 chip is beyond the limit.
			Click("DownRightBg/Coin2");
			Click("Scene/EastRect");
			Wait(() => Config.i64MaxNote == 0);
			Click("Scene/EastRect");
			Assert.Equal("已到最大下注数！", Text("Note/NoteText"));
			Player.RunFrames(20);
			Assert.Equal("10000", Text("BetMoney/BetArea0/SelfUI/Self"));
		}

		/// <summary>Another player's connection: the room's login, its packages by assistant id.</summary>
		class Raw
		{
			public readonly TcpClient Tcp;
			readonly List<HNPackage> received = new List<HNPackage>();
			readonly uint checkCode;

			public Raw(int port, int id)
			{
				Tcp = new TcpClient("127.0.0.1", port);
				byte[] head = new byte[HNPackage.HeadSize];
				// The first package is the connect answer, and it holds the check code.
				Tcp.GetStream().ReadExactly(head);
				byte[] body = new byte[HNPackage.ReadSize(head) - HNPackage.HeadSize];
				Tcp.GetStream().ReadExactly(body);
				// Every later package carries this code in its header.
				checkCode = (uint)((((MSG_S_ConnectSuccess)HNNetToolKit.Instance.BytesToStruct(body, typeof(MSG_S_ConnectSuccess))).i64CheckCode - PlatFormConfig.Instance.SecretKey) / 23);
				// The reader starts after the handshake, so it never takes the connect answer.
				new System.Threading.Thread(Read) { IsBackground = true }.Start();
				MSG_GR_S_RoomLogon logon = new MSG_GR_S_RoomLogon();
				logon.uNameID = (uint)GameList.百人牛牛;
				logon.dwUserID = id;
				sbyte[] pass = HNNetToolKit.Instance.StringToSbyteArray(Pass);
				// The password is copied into the fixed buffer of the logon struct.
				Array.Copy(pass, logon.szMD5Pass, pass.Length);
				Send(RoomSocket.MDM_GR_LOGON, RoomSocket.ASS_GR_LOGON_BY_ID, logon);
			}

			public void Send(uint main, uint ass, object body)
			{
				// A null body sends only the header.
				byte[] data = body == null ? null : HNNetToolKit.Instance.StructToBytes(body);
				byte[] bytes = new HNPackage(main, ass, 0, checkCode, data).Getpackage();
				Tcp.GetStream().Write(bytes, 0, bytes.Length);
			}

			public void WaitFor(GameCommonDefine.GAMEMESSAGE ass, int count = 1)
			{
				WaitFor(MainId.MDM_GM_GAME_NOTIFY, (uint)ass, count);
			}

			public void WaitFor(uint main, uint ass, int count = 1)
			{
				// Counts are cumulative since login, and the wait gives up after 30 s.
				Assert.True(System.Threading.SpinWait.SpinUntil(() => { lock (received) return received.Count(p => p.MainID == main && p.AssID == ass) >= count; }, 30000));
			}

			void Read()
			{
				try
				{
					System.IO.Stream net = Tcp.GetStream();
					while (true)
					{
						byte[] head = new byte[HNPackage.HeadSize];
						net.ReadExactly(head);
						byte[] body = new byte[HNPackage.ReadSize(head) - HNPackage.HeadSize];
						net.ReadExactly(body);
						// The same lock is taken by WaitFor.
						lock (received) received.Add(HNPackage.Parse(head, body));
					}
				}
				catch (Exception) { }
			}
		}
	}
}
