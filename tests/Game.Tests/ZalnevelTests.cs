/*
 * Drives the roulette game's Unity scene end to end against an in-process hall and room server
 * that talk over local TCP sockets. The constructor builds a one-desk room around a ZalnevelGame
 * with short phase times, registers the game's bundle as loaded, and logs the test user in at seat
 * 0. Each test loads the scene with Join, steps frames through Until until a table or UI condition
 * holds, clicks objects by hierarchy path and asserts on the table, cells, players and labels.
 * Other players come in through RawUser, which opens its own connection and sends raw packets, and
 * BetsAsked wraps the game to count bet requests. Dispose tears everything down and then fails the
 * test if the game reported errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using AssetsManager;
using ClientPlat;
using Common;
using DataModel;
using Server;
using ShareData;
using Sockets;
using Tools;
using UnityEngine;
using Text = UnityEngine.UI.Text;
using UnityEngine.SceneManagement;
using Xunit;
using Zalnevel;

namespace Game.Tests
{
	/// <summary>[G8] Zalnevel (roulette): the game's scene against the stand-in room server's roulette round.</summary>
	public class ZalnevelTests : GameTest, IDisposable
	{
		/// <summary>
		/// Me is the user the constructor seats; Other is the user RawUser players log in as. The
		/// money assertions take both to start with 10000.
		/// </summary>
		const int Me = 1001, Other = 1002;
		/// <summary>
		/// One hashed password is shared by the hall account, the client's login and RawUser's
		/// logon.
		/// </summary>
		static readonly string Pass = HNEnctryptTools.MD5Encrypt("123456");
		readonly HallServer hall = new HallServer(0, 0, 60f);
		readonly RoomServer room;
		/// <summary>
		/// Phase lengths are in game seconds. Until keeps Unity's clock from running further ahead
		/// of real time than real time divided by TimeScale, which is four times real time at 0.25.
		/// </summary>
		readonly ZalnevelGame game = new ZalnevelGame(7) { FreeTime = 2, BetTime = 6, SendTime = 9, ShowResultTime = 2, PayTime = 3, TimeScale = 0.25f };
		/// <summary>
		/// Holds every player Seat creates, so Dispose can close their sockets.
		/// </summary>
		readonly List<RawUser> raws = new List<RawUser>();
		/// <summary>The clips the audio manager played while the test listened.</summary>
		readonly HashSet<string> sounds = new HashSet<string>();
		/// <summary>
		/// Set only by the sound test; while it is true, each frame of Until records the clips that
		/// are playing.
		/// </summary>
		bool listening;

		/// <summary>
		/// Null until the scene has created the Roulette instance.
		/// </summary>
		Roulette Table { get { return Roulette.Instance; } }
		/// <summary>
		/// Valid only after Join, once the table has a current player.
		/// </summary>
		PlayerManual Me0 { get { return (PlayerManual)Table.CurrentPlayer; } }

		public ZalnevelTests()
		{
			// The seat test expects "player2" as the nickname shown for the Other player.
			hall.AddAccount("player2", Pass);
			ComRoomInfo info = new ComRoomInfo();
			info.uNameID = ZalnevelGame.NameID;
			info.uRoomID = 9;
			info.uDeskCount = 1;
			// The desk has GameConst.PlayerCount seats, and the room admits no more people than
			// that.
			info.uDeskPeople = GameConst.PlayerCount;
			info.uMaxPeople = GameConst.PlayerCount;
			// Concat then Take pads the IP with zeros to the fixed 32-byte field and truncates
			// anything longer; the room name is handled the same way with 64.
			info.szServiceIP = HNNetToolKit.Instance.StringToSbyteArray("127.0.0.1").Concat(new sbyte[32]).Take(32).ToArray();
			info.szGameRoomName = HNNetToolKit.Instance.StringToSbyteArray("轮盘").Concat(new sbyte[64]).Take(64).ToArray();
			// Tests may later swap room.Game for a BetsAsked wrapper before joining.
			room = new RoomServer(info, hall, 0) { Game = game };
			GloblePropWindow.CheckLoad();
			// The game's bundle, as the Transitional scene leaves it loaded for the game.
			HNSingleton<ResourceCacheManager>.Instance.SetGameResourceBundleName((int)ZalnevelGame.NameID);
			string bundle = AssetBundleStr.GetGameResourceBundle((int)ZalnevelGame.NameID);
			// Registers an AssetInfo under the game's bundle name so the asset manager treats the
			// bundle as already loaded when the scene asks for it.
			AssetManager.Instance.AddLoadedAsset(new AssetInfo(bundle) { Bundle = AssetBundle.LoadFromMemory(new byte[0]) });
			// Every test starts with Me seated at desk 0, seat 0; tests that need the super user
			// replace it.
			Login(Me);
		}

		/// <summary>Logs the user into the room and sits it at seat 0, as the hall does.</summary>
		void Login(int userID)
		{
			// The port comes from the running room server, so OpenRoom connects to this room.
			ComRoomInfo info = room.Room;
			info.uServicePort = (uint)room.Port;
			// OpenRoom logs in with the user ID and password held in PersonalData.
			PersonalData.Instance.UserInfo.UserID = userID;
			PersonalData.Instance.UserInfo.MD5PassWord = Pass;
			RoomSocket.Instance.OpenRoom(new RoomInfo(info));
			// The sit request waits until the login has put the user into the client's user list.
			Until(() => UserInfoModule.Instance.FindUser(userID) != null);
			RoomSocket.Instance.RequestSit(0, 0);
			// Waits for both the client's desk number and the server's seat, so no test runs ahead
			// of the sit.
			Until(() => PersonalData.Instance.UserInfo.DeskNo == 0 && room.Desks[0].Seats[0]?.UserID == userID);
			// The game scene sends its messages through this adapter's socket.
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(RoomSocket.Instance);
		}

		/// <summary>The hall's super user takes the player's place.</summary>
		void LoginAsSuperUser()
		{
			// Seat 0 must be free on the server before the super user can sit there.
			RoomSocket.Free();
			Until(() => room.Desks[0].Seats[0] == null);
			Login(HallServer.SuperUserID);
		}

		public void Dispose()
		{
			// The table is destroyed before the socket is freed, and the room before the hall that
			// it reports to.
			GameLogicTable.Instance.DestroySelf();
			RoomSocket.Free();
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(null);
			foreach (RawUser r in raws) r.Tcp.Close();
			room.Dispose();
			hall.Dispose();
			// Resets the statics that the quit test changes, so later tests start with no hall and
			// no Transitional scene.
			GameListAdapter.isWithHall = false;
			Player.Scenes.Remove("Transitional");
			// The game's code threw nothing along the way.
			Assert.Empty(Player.Errors);
		}

		/// <summary>Runs frames with game time kept to the server's clock (four times real time).</summary>
		void Until(Func<bool> condition, float seconds = 120f)
		{
			DateTime start = DateTime.UtcNow;
			float startTime = Time.time;
			RunUntil(() =>
			{
				// Worked example: after 1 real second at TimeScale 0.25 the allowed game time is 4
				// seconds. If Time.time has moved 4.5 seconds, ahead is 0.5 and the thread sleeps
				// 0.5 × 0.25 × 1000 = 125 ms.
				float ahead = Time.time - startTime - (float)(DateTime.UtcNow - start).TotalSeconds / game.TimeScale;
				if (ahead > 0) System.Threading.Thread.Sleep((int)(ahead * game.TimeScale * 1000));
				// Sampling on every frame records even clips that play only briefly between two
				// checks of the condition.
				if (listening) foreach (HNMusicPlayLifeTime m in UnityEngine.Object.FindObjectsOfType<HNMusicPlayLifeTime>()) if (m.IsPlaying) sounds.Add(m.AudioName);
				return condition();
			}, seconds);
		}

		void Join()
		{
			SceneManager.LoadScene(ZalnevelGame.NameID.ToString());
			// Leaving InitState shows the table has taken its state from the server.
			Until(() => Table != null && Table.CurrentState != GameStateEnum.InitState);
		}

		/// <summary>Leaves the table's scene and loads it again (the listeners go, as the Transitional scene drops them).</summary>
		void Rejoin()
		{
			// The old instance lets the wait tell the new table apart from the one being unloaded.
			Roulette old = Table;
			EventHandleModel.EventCenter.Instance.Clear();
			SceneManager.LoadScene(ZalnevelGame.NameID.ToString());
			// Players must be set as well before the tests read seats and money from the rebuilt
			// table.
			Until(() => Table != old && Table.Players != null && Table.CurrentState != GameStateEnum.InitState);
		}

		static void Click(string path)
		{
			// The UI test player clicks the object found at the hierarchy path.
			Player.Command("click " + path);
		}

		static string Text(string path)
		{
			// Returns the text of the UI Text component on the object at the path.
			return Player.Target(path).GetComponent<Text>().text;
		}

		static Cell CellOf(CellType type)
		{
			return Roulette.Instance.FindCellWithType(type);
		}

		void WaitFor(GameStateEnum state)
		{
			Until(() => Table.CurrentState == state);
		}

		/// <summary>Waits for the betting, chooses the chip and taps the cell once the camera is over the table.</summary>
		void BetOn(ChipType chip, CellType cell)
		{
			// The control bar must have its player before the chip button is clicked.
			Until(() => Me0.CanMakeBets() && UIManager.Instance.GUIControlBar.Player != null);
			// Chip buttons are named after the ChipType values.
			Click("ZalnevelUI/Canvas/GUIControlBar/Chips/" + chip);
			Until(() => GUICameraRoulette.Instance.AnimationOver);
			Click("Roulette/Desk/Tablo/Cells/" + cell);
		}

		/// <summary>Another player logs into the room and sits at the seat.</summary>
		RawUser Seat(int id, int seat)
		{
			// The constructor connects and logs in; the sit request follows without waiting for a
			// reply.
			RawUser other = new RawUser(room.Port, id);
			raws.Add(other);
			MSG_GR_S_UserSit sit = new MSG_GR_S_UserSit();
			sit.bDeskIndex = 0;
			// Tests pass seat numbers that fit in a byte.
			sit.bDeskStation = (byte)seat;
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, sit);
			return other;
		}

		static void Bet(RawUser other, CellType cell, long money)
		{
			// The cell type, cast to a byte, serves as the bet area, and the money is the raw
			// amount rather than a chip.
			other.Send(MainId.MDM_GM_GAME_NOTIFY, ProtocolID.ASS_USER_BET, new C_S_UserBetMsg { byArea = (byte)cell, i64Money = money });
		}

		/// <summary>The super user sets the next number through the super window.</summary>
		void SetNextNumber(string number)
		{
			// Only the super user gets the Super button, so this waits for both the flag and the
			// button.
			Until(() => Me0.IsSuperUser && Player.Target("ZalnevelUI/Canvas/GUIControlBar/Super").activeSelf);
			Click("ZalnevelUI/Canvas/GUIControlBar/Super");
			// The number is written straight into the dropdown's label text instead of being
			// chosen from its options.
			Player.Target("ZalnevelUI/Canvas/SuperWindow/Dropdown/Label").GetComponent<Text>().text = number;
			Click("ZalnevelUI/Canvas/SuperWindow/SureButton");
		}

		[Fact]
		public void JoiningMidSpinRestoresHistorySeatMoneyBetsAndTheSpin()
		{
			// The super user sets the result so that the history can be checked.
			LoginAsSuperUser();
			Join();
			SetNextNumber("00");
			RawUser other = Seat(Other, 1);
			// This bet is made in an earlier round than the one the rejoin checks, so only its
			// cost remains in the money.
			BetOn(ChipType.Blue, CellType.Number7);
			WaitFor(GameStateEnum.FreeeState);
			WaitFor(GameStateEnum.BetState);
			// The other player bets 100 on RED in the round that the rejoin interrupts.
			Bet(other, CellType.RED, 100);
			BetOn(ChipType.Green, CellType.Number9);
			// Waits until the table shows both this round's bets before the spin.
			Until(() => Me0.TotalBet == 50 && CellOf(CellType.RED).GeneralChipCount > 0);
			WaitFor(GameStateEnum.SpinState);

			Rejoin();
			Assert.Equal(GameStateEnum.SpinState, Table.CurrentState);
			Assert.Equal("00", Text("Roulette/GUIHistory/Numbers/0"));
			// Me has 10000 less the 100 lost earlier and the 50 on 9; the other player has 10000
			// less the 100 on RED.
			Assert.Equal(new long[] { 10000 - 100 - 50, 10000 - 100 }, new[] { Me0.Money, Table.GetPlayer(1).Money });
			Assert.Equal(50, Me0.TotalBet);
			Assert.Equal(50, CellOf(CellType.Number9).GetChipsCostByOwner(Me0));
			Assert.Equal(100, CellOf(CellType.RED).GetChipsCostByOwner(Table.GetPlayer(1)));
			// The ball is already moving in the rebuilt scene, so the spin was restored and not
			// started over.
			Assert.True(Table.Ball.IsPlaying);
			Assert.Equal(ViewMode.Spin, GUICameraRoulette.Instance.CurrentMode);
		}

		[Fact]
		public void OtherPlayersSitAndLeaveWithNameMoneyAndChipColour()
		{
			Join();
			// The other player is seated only once the round is in its free or paying phase.
			Until(() => Table.CurrentState == GameStateEnum.FreeeState || Table.CurrentState == GameStateEnum.PayChipToPlayers);
			RawUser other = Seat(Other, 2);
			Until(() => !Table.GetPlayer(2).Leave);
			// The starting 10000, written in the table's short money format.
			Until(() => Text("ZalnevelUI/Canvas/GUIPlayerInfo/Player2/Amount") == "1万");
			Assert.Equal("player2", Text("ZalnevelUI/Canvas/GUIPlayerInfo/Player2/Nickname"));
			// Seat 2's chair is the object named 1, and it is hidden while the seat is taken.
			Assert.False(Player.Target("Roulette/Desk/Chairs/1").activeSelf);
			Assert.Equal(0, Table.GetPlayer(2).ChipColor);
			// The tray has chips stacked for the new player's money.
			Assert.True(Table.GetPlayer(2).GUIChipTray.GetTrayStack().Count > 0);

			// The stand-up command is sent with an empty body.
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_UP, null);
			Until(() => Table.GetPlayer(2).Leave);
			Assert.False(Player.Target("ZalnevelUI/Canvas/GUIPlayerInfo").transform.Find("Player2").gameObject.activeSelf);
			// The chair shows again once the seat is empty.
			Assert.True(Player.Target("Roulette/Desk/Chairs/1").activeSelf);
		}

		[Fact]
		public void RoundRunsFreeThenBetsOnATimerThenNoMoreBets()
		{
			Join();
			WaitFor(GameStateEnum.BetState);
			Until(() => UIManager.Instance.GUIControlBar.Player != null);
			// The dealer's message during betting, checked again once the spin starts.
			Assert.Equal("请下注", Text("ZalnevelUI/Canvas/GUIDealer/Message"));
			Assert.True(Player.Target("ZalnevelUI/Canvas/GUIControlBar/Chips/Red").GetComponent<UnityEngine.UI.Button>().interactable);
			string time = Text("ZalnevelUI/Canvas/GUIInfoBar/Time");
			Until(() => Text("ZalnevelUI/Canvas/GUIInfoBar/Time") != time);
			// The countdown drops by exactly one between two readings.
			Assert.Equal(int.Parse(time) - 1, int.Parse(Text("ZalnevelUI/Canvas/GUIInfoBar/Time")));

			WaitFor(GameStateEnum.SpinState);
			Assert.Equal("停止下注", Text("ZalnevelUI/Canvas/GUIDealer/Message"));
			// The chip buttons are disabled once betting ends.
			Assert.False(Player.Target("ZalnevelUI/Canvas/GUIControlBar/Chips/Red").GetComponent<UnityEngine.UI.Button>().interactable);
			WaitFor(GameStateEnum.FreeeState);
		}

		[Fact]
		public void ChosenChipOnACellIsBetAndDrawnOnTheCell()
		{
			Join();
			BetOn(ChipType.Blue, CellType.Number7);
			Until(() => CellOf(CellType.Number7).GetChipsCostByOwner(Me0) == 100);
			// The blue chip is worth 100, so 100 is bet and 9900 remains from 10000.
			Assert.Equal((100, 9900), (Me0.TotalBet, Me0.Money));
			Assert.Equal(ChipType.Blue, UIManager.Instance.GUIControlBar.SelectedChipType);
			Assert.Equal("100", Player.Target("Roulette/Desk/Tablo/Cells/Number7/OwnerChipPos").GetComponentInChildren<TextMesh>().text);
		}

		[Fact]
		public void BetAboveTheCellMaximumIsCutAndTheRestComesBackAsChange()
		{
			// With a 150 cell limit, a second 100 chip is cut to 50, and a third click adds
			// nothing.
			game.AreaLimit = 150;
			Join();
			BetOn(ChipType.Blue, CellType.Number7);
			Until(() => Me0.TotalBet == 100);
			Click("Roulette/Desk/Tablo/Cells/Number7");
			Until(() => CellOf(CellType.Number7).GetChipsCostByOwner(Me0) == 150 && Me0.TotalBet == 150);
			Click("Roulette/Desk/Tablo/Cells/Number7");
			// A fixed frame count gives a refused bet time to show up before the total is checked
			// again.
			Player.RunFrames(20);
			Assert.Equal(150, Me0.TotalBet);
		}

		[Fact]
		public void TooLittleMoneyForTheChipShowsTheTip()
		{
			Join();
			// 80 is less than the blue chip's 100.
			Me0.Money = 80;
			BetOn(ChipType.Blue, CellType.Number7);
			// The tip is checked right after the click, because BetOn returns as soon as it has
			// clicked the cell.
			Assert.Equal("您的筹码不足,请选择兑换筹码", Text("GloblePropWindow/TextTip/Content/Text"));
			Player.RunFrames(20);
			// The refused bet never reaches the total.
			Assert.Equal(0, Me0.TotalBet);
		}

		[Fact]
		public void UndoTakesBackTheLastBetAndClearTakesBackAll()
		{
			Join();
			BetOn(ChipType.Blue, CellType.Number7);
			Click("ZalnevelUI/Canvas/GUIControlBar/Chips/Green");
			Click("Roulette/Desk/Tablo/Cells/Number8");
			// Blue 100 on 7 plus green 50 on 8 makes 150.
			Until(() => Me0.TotalBet == 150);
			Click("ZalnevelUI/Canvas/GUIControlBar/Undo");
			// Undo removes only the 50 on 8.
			Until(() => Me0.TotalBet == 100 && CellOf(CellType.Number8).GetChipsCostByOwner(Me0) == 0 && CellOf(CellType.Number7).GetChipsCostByOwner(Me0) == 100);
			Click("Roulette/Desk/Tablo/Cells/Number9");
			// Green is still selected, so 9 adds 50, making 150 again.
			Until(() => Me0.TotalBet == 150);
			Click("ZalnevelUI/Canvas/GUIControlBar/Clear");
			// Clear returns every chip, and the money goes back to the full 10000.
			Until(() => Me0.Money == 10000 && Me0.TotalBet == 0);
			Assert.All(new[] { CellType.Number7, CellType.Number9 }, c => Assert.Equal(0, CellOf(c).GetChipsCostByOwner(Me0)));
		}

		[Fact]
		public void RepeatBetsLastRoundAgainAndRepeatOnCellsAddsTheChosenChip()
		{
			Join();
			BetOn(ChipType.Blue, CellType.Number7);
			Click("Roulette/Desk/Tablo/Cells/RED");
			// Blue 100 on 7 plus blue 100 on RED makes 200.
			Until(() => Me0.TotalBet == 200);
			WaitFor(GameStateEnum.FreeeState);
			WaitFor(GameStateEnum.BetState);
			Until(() => Player.Target("ZalnevelUI/Canvas/GUIControlBar/Repeat").GetComponent<UnityEngine.UI.Button>().interactable);
			Click("ZalnevelUI/Canvas/GUIControlBar/Repeat");
			// Repeat places last round's 100 on 7 and 100 on RED again, making 200.
			Until(() => CellOf(CellType.RED).GetChipsCostByOwner(Me0) == 100 && Me0.TotalBet == 200);
			Click("ZalnevelUI/Canvas/GUIControlBar/Chips/Green");
			Click("ZalnevelUI/Canvas/GUIControlBar/RepeatCells");
			// RepeatCells adds a green 50 to each cell holding own chips: 7 goes from 100 to 150
			// and the total goes from 200 to 300.
			Until(() => CellOf(CellType.Number7).GetChipsCostByOwner(Me0) == 150 && Me0.TotalBet == 300);
		}

		[Fact]
		public void ConfirmSendsTheBetsShowsReadyAndEndsTheBetting()
		{
			Join();
			BetOn(ChipType.Blue, CellType.Number7);
			Until(() => Me0.TotalBet == 100);
			// Game time at the confirm, used for the timing check below.
			float confirmed = Time.time;
			Click("ZalnevelUI/Canvas/GUIControlBar/Spin");
			Player.Frame();
			Assert.True(Player.Target("ZalnevelUI/Canvas/GUIInfoBar/Ready").activeSelf);
			Assert.False(Player.Target("ZalnevelUI/Canvas/GUIControlBar/Spin").GetComponent<UnityEngine.UI.Button>().interactable);
			// The only player at the desk is ready: the spin starts before the bet time is up.
			WaitFor(GameStateEnum.SpinState);
			// Less than one game second passes between the confirm and the spin.
			Assert.True(Time.time - confirmed < 1f);
		}

		[Fact]
		public void OthersBetsShowOnTheCellsAndTheToggleShowsOnlyOwnChips()
		{
			Join();
			RawUser other = Seat(Other, 3);
			BetOn(ChipType.Blue, CellType.RED);
			Bet(other, CellType.RED, 50);
			// Waits until both bets are on RED: the other player's 50 and Me's 100.
			Until(() => CellOf(CellType.RED).GetChipsCostByOwner(Table.GetPlayer(3)) == 50 && Me0.TotalBet == 100);
			// The seats show over the table, not in the top view the bet was made in.
			Click("ZalnevelUI/Canvas/GUIControlBar/View");
			Until(() => Text("ZalnevelUI/Canvas/GUIPlayerInfo/Player3/Amount") == "50");
			// The amount label is this red when the player's chip colour is 0, and white
			// otherwise.
			Assert.Equal(Table.GetPlayer(3).ChipColor == 0 ? new Color(242 / 255f, 17 / 255f, 56 / 255f) : Color.white, Player.Target("ZalnevelUI/Canvas/GUIPlayerInfo/Player3/Amount").GetComponent<Text>().color);
			Transform red = Player.Target("Roulette/Desk/Tablo/Cells/RED").transform;

			// The first click shows only own chips on the cell; the second shows everyone's again.
			Click("ZalnevelUI/Canvas/GUIControlBar/ShowAll");
			Assert.Equal((false, true), (red.Find("GeneralChipPos").gameObject.activeSelf, red.Find("OwnerChipPos").gameObject.activeSelf));
			Click("ZalnevelUI/Canvas/GUIControlBar/ShowAll");
			Assert.Equal((true, false), (red.Find("GeneralChipPos").gameObject.activeSelf, red.Find("OwnerChipPos").gameObject.activeSelf));
		}

		[Fact]
		public void CameraGoesToTheTopForBettingBackAfterIdlingAndToTheWheelForTheSpin()
		{
			Join();
			WaitFor(GameStateEnum.BetState);
			Until(() => GUICameraRoulette.Instance.AnimationOver);
			// Betting opens with the view over the table.
			Assert.Equal(ViewMode.Perspective, GUICameraRoulette.Instance.CurrentMode);
			BetOn(ChipType.Red, CellType.Number1);
			// Picking a chip and tapping a cell leaves the camera in the top view.
			Assert.Equal(ViewMode.Orthogonal, GUICameraRoulette.Instance.CurrentMode);
			Assert.True(Player.Target("ZalnevelUI/Canvas/GUIControlBar/Help").activeSelf);
			Click("ZalnevelUI/Canvas/GUIControlBar/View");
			Assert.Equal(ViewMode.Perspective, GUICameraRoulette.Instance.CurrentMode);
			Click("ZalnevelUI/Canvas/GUIControlBar/View");
			Assert.Equal(ViewMode.Orthogonal, GUICameraRoulette.Instance.CurrentMode);
			// More than five seconds without a move: back to the view over the table.
			Until(() => GUICameraRoulette.Instance.CurrentMode == ViewMode.Perspective);
			WaitFor(GameStateEnum.SpinState);
			// The spin switches the camera to the wheel.
			Assert.Equal(ViewMode.Spin, GUICameraRoulette.Instance.CurrentMode);
		}

		[Fact]
		public void SpinLoopsThenLandsTheBallOnTheServersNumberAlongATrack()
		{
			LoginAsSuperUser();
			Join();
			SetNextNumber("23");
			WaitFor(GameStateEnum.SpinState);
			// At SpinState the ball is already playing, while the result only comes later.
			Assert.True(Table.Ball.IsPlaying);
			Vector3 ball = Table.Ball.transform.position;
			float wheel = Table.Wheel.transform.eulerAngles.y;
			// Five frames are enough to see both the ball and the wheel move.
			Player.RunFrames(5);
			Assert.NotEqual(ball, Table.Ball.transform.position);
			Assert.NotEqual(wheel, Table.Wheel.transform.eulerAngles.y);
			WaitFor(GameStateEnum.WeightMoveToResultState);
			Assert.Equal(CellType.Number23, Table.Result);
			// The track chosen for the landing ends in the wheel zone of the server's number for
			// this wheel type.
			Assert.Equal(ZalnevelUtils.ComputeResultZoneIndex(CellType.Number23, Table.TrackWheelType), Table.CurrentTrackDesc.Track.WinZone);
			Assert.False(Table.Ball.IsPlaying);
		}

		[Fact]
		public void ResultShowsTheNumberAddsHistoryCollectsLosingChipsAndPaysTheWinners()
		{
			LoginAsSuperUser();
			Join();
			SetNextNumber("17");
			RawUser other = Seat(Other, 1);
			BetOn(ChipType.Blue, CellType.Number17);
			Click("ZalnevelUI/Canvas/GUIControlBar/Chips/Green");
			Click("Roulette/Desk/Tablo/Cells/RED");
			Bet(other, CellType.ODD, 100);
			// Me has 100 on 17 and 50 on RED; the other player has 100 on ODD.
			Until(() => Me0.TotalBet == 150 && Table.GetPlayer(1).TotalBet == 100);

			WaitFor(GameStateEnum.SpellWinCellState);
			Assert.Equal("17", Text("ZalnevelUI/Canvas/GUIResult/winning_number_label"));
			// The result ball object is hidden when the result shows.
			Assert.False(Player.Target("ZalnevelUI/Canvas/GUIResult/result_ball").activeSelf);
			Assert.Equal("17", Text("Roulette/GUIHistory/Numbers/0"));
			Assert.Equal("红0 黑1 单1 双0 小1 大0 0:0 00:0", Text("Roulette/GUIHistory/Stats"));
			// The winning number and each outside bet it falls in are lit; RED, which loses, is
			// not.
			Assert.All(new[] { CellType.Number17, CellType.BLACK, CellType.ODD, CellType.LINE_2, CellType.FROM_1_TO_18, CellType.SECOND_TWELEVE },
				c => Assert.True(CellOf(c).TweenRender.enabled));
			Assert.False(CellOf(CellType.RED).TweenRender.enabled);
			// 17 pays 35 to 1, ODD 1 to 1; RED loses.
			Assert.Equal("您赢了:3500", Text("ZalnevelUI/Canvas/GUIWinPanel/WinTip"));
			// Me wins 100 × 35 = 3500 on 17; the other player wins 100 × 1 on ODD.
			Assert.Equal((3500L, 100L), (Me0.LastWin, Table.GetPlayer(1).LastWin));
			Until(() => Text("ZalnevelUI/Canvas/GUIPlayerInfo/Player1/Amount") == "100");

			WaitFor(GameStateEnum.MvoeLoseChipToPayBank);
			// RED's losing chips have left the cell when the lost chips move to the bank.
			Assert.Equal(0, CellOf(CellType.RED).ChipCount);
			WaitFor(GameStateEnum.FreeeState);
			// Me has 10000 − 150 + 3500 + the 100 stake returned = 13450; the other player has
			// 10000 − 100 + 100 + 100 = 10100.
			Assert.Equal((13450L, 10100L), (Me0.Money, Table.GetPlayer(1).Money));
			Until(() => Text("ZalnevelUI/Canvas/GUIPlayerInfo/Player1/Amount") == "1.01万");
			Assert.Equal("1.35万", Text("ZalnevelUI/Canvas/GUIInfoBar/Money"));
		}

		[Fact]
		public void SuperWindowIsOnlyForTheSuperUserAndSetsTheNextNumber()
		{
			Join();
			Until(() => UIManager.Instance.GUIControlBar.Player != null);
			// Gives the control bar a few frames to show the Super button, if it were going to.
			Player.RunFrames(5);
			Assert.False(Player.Target("ZalnevelUI/Canvas/GUIControlBar/Super").activeSelf);
			LoginAsSuperUser();
			// The scene is loaded again so that it is built for the super user.
			Rejoin();
			Until(() => Me0.IsSuperUser);
			SetNextNumber("5");
			Until(() => Text("GloblePropWindow/TextTip/Content/Text") == "下一局开奖号码:5");
			// The window closes once the number is sent.
			Assert.False(Player.Target("ZalnevelUI/Canvas/SuperWindow").activeSelf);
			WaitFor(GameStateEnum.WeightMoveToResultState);
			Assert.Equal(CellType.Number5, Table.Result);
		}

		[Fact]
		public void SoundsFollowTheRoundAndCallOutTheResult()
		{
			LoginAsSuperUser();
			Join();
			SetNextNumber("17");
			// Recording starts only after the setup, so only this round's clips are counted.
			listening = true;
			BetOn(ChipType.Blue, CellType.Number17);
			WaitFor(GameStateEnum.SpellWinCellState);
			// Waits for the call-out of the result's odd category before checking.
			Until(() => sounds.Contains("odd"));
			// Every listed name must be among the clips heard.
			Assert.Subset(sounds, new HashSet<string> { "placebets", "Nominal", "lastbets", "nomorebets", "17", "black", "odd", "win_hand" });
			Assert.Contains(sounds, name => name.StartsWith("po_odnoy_sverhu_"));
			Assert.Contains(sounds, name => name.StartsWith("dulja_"));
		}

		[Fact]
		public void LeavingThroughTheQuitControlStandsUpAndGoesBackToTheHall()
		{
			Join();
			// The hall's quit control outlives the game scene; the hall comes through Transitional.
			UnityEngine.Object.DontDestroyOnLoad(Player.Root("UIQuitGameControl", typeof(UIQuitGameControl)));
			// The game counts as running from the hall, so leaving goes back through Transitional.
			UIQuitGameControl.RunState = HallUI.GameRunState.InGame;
			// Loading Transitional builds a scene holding only a Canvas.
			Player.Scenes["Transitional"] = () => Player.Root("Canvas");
			GameListAdapter.isWithHall = true;
			Player.Frame();

			Player.Command("key Escape");
			// Lets 1.5 seconds of game time pass before the return button is clicked.
			Player.RunFor(1.5f);
			Click("UIQuitGameControl/Content/GameQuitContent/ReturnHall");
			Click("GloblePropWindow/ShowBox/SureButton");
			// The leave has finished when Transitional is active and the server's desk has no
			// users.
			Until(() => SceneManager.GetActiveScene().name == "Transitional" && !room.Desks[0].Users.Any());
			Assert.Equal("Hall", HallUI.TransitionalSence.NextLevelName);
			// The room socket no longer has a consumer after leaving.
			Assert.Null(RoomSocket.Instance.GetConsumercs());
		}

		[Fact]
		public void HitCellsAreTheNumberAndItsOutsideBetsAsTheServerPays()
		{
			Join();
			// 0 and 00 each hit only their own cell.
			Assert.Equal(new[] { CellType.Number0 }, Table.GetHitCellTypes(CellType.Number0));
			Assert.Equal(new[] { CellType.Number00 }, Table.GetHitCellTypes(CellType.Number00));
			for (CellType n = CellType.Number1; n <= CellType.Number36; n++)
				Assert.Equal(ZalnevelGame.HitAreas(n).OrderBy(c => c), Table.GetHitCellTypes(n).OrderBy(c => c));
			// A single number pays 35, an 18-number bet pays 1, and a line pays 2.
			Assert.Equal((35, 1, 2), (ZalnevelGame.Odds(CellType.Number00), ZalnevelGame.Odds(CellType.FROM_19_TO_36), ZalnevelGame.Odds(CellType.LINE_3)));
		}

		[Fact]
		public void ABetMustFitTheCellTheTableLimitAndTheMoney()
		{
			game.AreaLimit = 500;
			game.SumLimit = 1000;
			Join();
			// The purple chip is cut to the 500 cell limit on Number1.
			BetOn(ChipType.Purple, CellType.Number1);
			BetErrorCode code;
			// 1000 asked on an empty cell is cut to the cell limit of 500, without error.
			Assert.Equal(500, Me0.GetAvaibleBet(CellType.Number2, 1000, out code));
			Assert.Equal(BetErrorCode.None, code);
			// 5 is refused as below the cell minimum.
			Assert.Equal(0, Me0.GetAvaibleBet(CellType.Number2, 5, out code));
			Assert.Equal(BetErrorCode.Min_Cell_Limit, code);
			Until(() => Me0.TotalBet == 500);
			// Number1 is already at 500, so any more is refused.
			Assert.Equal(0, Me0.GetAvaibleBet(CellType.Number1, 10, out code));
			Assert.Equal(BetErrorCode.Max_Cell_Limit, code);
			// With 900 on the table, 500 more would pass the 1000 table limit; it is refused, not
			// cut to the 100 that fits.
			Me0.TotalBet = 900;
			Assert.Equal(0, Me0.GetAvaibleBet(CellType.Number3, 500, out code));
			Assert.Equal(BetErrorCode.Table_Bet_Limit, code);
			Me0.Money = 40;
			// 50 asked with 40 in hand is refused for money.
			Assert.Equal(0, Me0.GetAvaibleBet(CellType.Number3, 50, out code));
			Assert.Equal(BetErrorCode.Player_Money_Limit, code);
		}

		[Fact]
		public void NoBetIsTakenOutsideTheBettingTime()
		{
			Join();
			WaitFor(GameStateEnum.SpinState);
			// The chip is set on the bar directly, because BetOn would wait for betting that has
			// already ended.
			UIManager.Instance.GUIControlBar.SelectedChipType = ChipType.Red;
			Click("Roulette/Desk/Tablo/Cells/Number1");
			Player.RunFrames(20);
			Assert.Equal(0, Me0.TotalBet);
			// Nothing is added to the cell either.
			Assert.Equal(0, CellOf(CellType.Number1).ChipCount);
		}

		[Fact]
		public void RepeatOnCellsNearTheTableLimitAsksOnlyTheBetThatFits()
		{
			game.SumLimit = 300;
			BetsAsked asked = new BetsAsked(game);
			// The wrapper counts the bets before the game handles them.
			room.Game = asked;
			Join();
			BetOn(ChipType.Blue, CellType.Number7);
			Click("Roulette/Desk/Tablo/Cells/Number8");
			Until(() => Me0.TotalBet == 200);
			Click("ZalnevelUI/Canvas/GUIControlBar/RepeatCells");
			// Repeating 100 on each of 7 and 8 would reach 400, but only one 100 fits under the
			// 300 limit.
			Until(() => Me0.TotalBet == 300);
			// The undo comes to the server after every bet the repeat sent.
			Click("ZalnevelUI/Canvas/GUIControlBar/Undo");
			Until(() => Me0.TotalBet == 200);
			// Two bets plus the one repeat bet that fits make 3; requests with no positive amount
			// are not counted.
			Assert.Equal(3, asked.Count);
		}

		[Fact]
		public void RepeatOnCellsAsksNoBetOnACellAtItsMaximum()
		{
			game.AreaLimit = 150;
			BetsAsked asked = new BetsAsked(game);
			room.Game = asked;
			Join();
			BetOn(ChipType.Blue, CellType.Number7);
			Click("ZalnevelUI/Canvas/GUIControlBar/Chips/Green");
			Click("Roulette/Desk/Tablo/Cells/Number8");
			Until(() => Me0.TotalBet == 150);
			Click("ZalnevelUI/Canvas/GUIControlBar/Chips/Blue");
			Click("ZalnevelUI/Canvas/GUIControlBar/RepeatCells");
			Until(() => CellOf(CellType.Number8).GetChipsCostByOwner(Me0) == 150);
			Click("ZalnevelUI/Canvas/GUIControlBar/Undo");
			Until(() => Me0.TotalBet == 150);
			// The server is asked for three positive bets in all across the bets and the repeat.
			Assert.Equal(3, asked.Count);
		}

		[Fact]
		public void RepeatOnCellsWithMoneyForOneChipAsksOneBet()
		{
			// The super user's account starts this test with 300.
			hall.Accounts.Find(a => a.UserID == HallServer.SuperUserID).Money = 300;
			BetsAsked asked = new BetsAsked(game);
			room.Game = asked;
			LoginAsSuperUser();
			Join();
			BetOn(ChipType.Blue, CellType.Number7);
			Click("Roulette/Desk/Tablo/Cells/Number8");
			// Two blue chips leave 100 in hand.
			Until(() => Me0.TotalBet == 200 && Me0.Money == 100);
			Click("ZalnevelUI/Canvas/GUIControlBar/RepeatCells");
			// Only one more chip of 100 can be paid, so the repeat asks for a single bet.
			Until(() => Me0.TotalBet == 300 && Me0.Money == 0);
			Click("ZalnevelUI/Canvas/GUIControlBar/Undo");
			Until(() => Me0.TotalBet == 200);
			Assert.Equal(3, asked.Count);
		}

		[Fact]
		public void ATrayOfFewChipsGetsNoSecondSetWhenTheRoundPays()
		{
			// The other player starts with 100, which is a small tray.
			hall.Accounts.Find(a => a.UserID == Other).Money = 100;
			Join();
			Until(() => Table.CurrentState == GameStateEnum.FreeeState || Table.CurrentState == GameStateEnum.PayChipToPlayers);
			Seat(Other, 2);
			Until(() => !Table.GetPlayer(2).Leave);
			ChipStack tray = Table.GetPlayer(2).GUIChipTray.GetTrayStack();
			// 100 splits over the 10 and the 50 chip: five red and one green.
			Assert.Equal(6, tray.Count);
			WaitFor(GameStateEnum.PayChipToPlayers);
			WaitFor(GameStateEnum.FreeeState);
			// The same tray object still holds six chips after the round pays.
			Assert.Equal(6, tray.Count);
		}

		[Fact]
		public void ASeatTakenAgainShowsOnlyTheNewPlayersTrayTotal()
		{
			hall.Accounts.Find(a => a.UserID == Other).Money = 100;
			Join();
			RawUser other = Seat(Other, 2);
			Until(() => !Table.GetPlayer(2).Leave);
			ChipStack tray = Table.GetPlayer(2).GUIChipTray.GetTrayStack();
			// The first sit stacks six chips with 100 on the top label.
			Until(() => tray.Count == 6 && tray.TopChipLabel.text == "100");
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_UP, null);
			Until(() => Table.GetPlayer(2).Leave);
			// Sits the same user at the same seat again through the open connection.
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, new MSG_GR_S_UserSit { bDeskIndex = 0, bDeskStation = 2 });
			Until(() => !Table.GetPlayer(2).Leave && tray.Count == 6);
			// The tray gets one second of game time to settle before its label is read.
			float landed = Time.time + 1f;
			Until(() => Time.time > landed);
			Assert.Equal("100", tray.TopChipLabel.text);
		}

		[Fact]
		public void LosingMoreChipsOfATypeThanTheBankShowsKeepsTheHiddenOnesCounted()
		{
			LoginAsSuperUser();
			Join();
			SetNextNumber("17");
			// The red chip is worth 10.
			BetOn(ChipType.Red, CellType.Number0);
			// One red chip on each of 23 losing numbers, so each stays a chip of its own.
			for (int i = 1; i < 23; i++)
			{
				Until(() => Me0.TotalBet == 10 * i);
				// Skips 17, the winning number, so i from 17 to 22 bets on 18 to 23.
				Click("Roulette/Desk/Tablo/Cells/Number" + (i < 17 ? i : i + 1));
			}
			// 23 red chips of 10 make 230, all of them on losing numbers.
			Until(() => Me0.TotalBet == 230);
			WaitFor(GameStateEnum.MoveLoseChipToLoseBankState);
			ChipStack bank = Table.ChipAnimator.GetLoseChipStack(ChipType.Red);
			// The bank stack draws twenty chips.
			Until(() => bank.Count == 20);
			// Twenty chips are drawn, the 21st is trimmed off, the last two stay hidden and counted.
			Assert.Equal("220", bank.TopChipLabel.text);
		}

		/// <summary>The room's roulette hook, counting the bets the player asks for before the game takes or refuses them.</summary>
		class BetsAsked : IRoomGame, IRoomOpenDesk
		{
			readonly ZalnevelGame game;
			int count;
			/// <summary>
			/// The server writes the count with Interlocked while the test reads it through
			/// Volatile.Read.
			/// </summary>
			public int Count { get { return System.Threading.Volatile.Read(ref count); } }

			public BetsAsked(ZalnevelGame game)
			{
				this.game = game;
			}

			/// <summary>
			/// Seating, station data and game start go unchanged to the wrapped game.
			/// </summary>
			public byte Station(RoomServer room, RoomServer.Desk desk) { return game.Station(room, desk); }
			public byte[] StationData(RoomServer room, RoomServer.Desk desk, RoomServer.Session user) { return game.StationData(room, desk, user); }
			public void OnGameBegin(RoomServer room, RoomServer.Desk desk) { game.OnGameBegin(room, desk); }

			public void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body)
			{
				// Only bet messages with a positive amount are counted, and each message is still
				// handed to the game afterwards.
				if (assID == ProtocolID.ASS_USER_BET && ((C_S_UserBetMsg)HNNetToolKit.Instance.BytesToStruct(body, typeof(C_S_UserBetMsg))).i64Money > 0)
					System.Threading.Interlocked.Increment(ref count);
				game.OnGameMessage(room, user, assID, body);
			}
		}

		/// <summary>Another player at the table, through its own connection.</summary>
		public class RawUser
		{
			public readonly TcpClient Tcp;
			readonly uint checkCode;

			public RawUser(int port, int id)
			{
				// The server's connect-success packet is read first, because the check code for
				// every packet this user sends comes from it.
				Tcp = new TcpClient("127.0.0.1", port);
				byte[] head = new byte[HNPackage.HeadSize];
				Tcp.GetStream().ReadExactly(head);
				// The body length is the packet size from the header less the header size.
				byte[] body = new byte[HNPackage.ReadSize(head) - HNPackage.HeadSize];
				Tcp.GetStream().ReadExactly(body);
				checkCode = (uint)((((MSG_S_ConnectSuccess)HNNetToolKit.Instance.BytesToStruct(body, typeof(MSG_S_ConnectSuccess))).i64CheckCode - PlatFormConfig.Instance.SecretKey) / 23);
				// A background thread drains everything else the server sends, so the server's
				// writes never back up on this socket; the error raised when the socket closes is
				// swallowed.
				new System.Threading.Thread(() => { try { Tcp.GetStream().CopyTo(System.IO.Stream.Null); } catch (Exception) { } }) { IsBackground = true }.Start();
				MSG_GR_S_RoomLogon logon = new MSG_GR_S_RoomLogon();
				logon.uNameID = ZalnevelGame.NameID;
				logon.dwUserID = id;
				sbyte[] pass = HNNetToolKit.Instance.StringToSbyteArray(Pass);
				// The hashed password goes into the start of the logon's fixed-size password
				// field.
				Array.Copy(pass, logon.szMD5Pass, pass.Length);
				Send(RoomSocket.MDM_GR_LOGON, RoomSocket.ASS_GR_LOGON_BY_ID, logon);
			}

			public void Send(uint main, uint ass, object body)
			{
				// A null body sends a packet with no data, as the stand-up command does.
				byte[] data = body == null ? null : HNNetToolKit.Instance.StructToBytes(body);
				// Every packet carries the check code taken from the connect-success packet.
				byte[] bytes = new HNPackage(main, ass, 0, checkCode, data).Getpackage();
				Tcp.GetStream().Write(bytes, 0, bytes.Length);
			}
		}
	}
}
