/*
 * Drives the client's RoomSocket and the game adapter against a local RoomServer backed by a
 * HallServer, one pair per test instance. The constructor subscribes to every HNHallEventID and
 * collects the events in a list. Wait then runs frames until an event of the wanted type arrives
 * and removes it, so repeated waits see successive events. RawUser opens extra players on plain
 * TCP, and TestTable and TestGame hook the client and server game layers. Dispose releases the
 * socket singletons before the servers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using ClientPlat;
using Common;
using DataModel;
using EventHandleModel;
using GameAdapter;
using HallEvent;
using Server;
using ShareData;
using Sockets;
using Tools;
using Xunit;

namespace Game.Tests
{
	/// <summary>The room connection and the game adapter against the stand-in room server.</summary>
	public class RoomTests : GameTest, IDisposable
	{
		const int Me = 1001, Other = 1002, Third = 1003;
		/// <summary>
		/// The MD5 of "123456" is shared by the client's PersonalData, the extra hall accounts and
		/// every RawUser logon, so all of them log in with the same password.
		/// </summary>
		static readonly string Pass = HNEnctryptTools.MD5Encrypt("123456");

		/// <summary>
		/// xUnit builds a new class instance for each Fact, so each test gets fresh servers and an
		/// empty event list.
		/// </summary>
		readonly HallServer hall = new HallServer(0, 0, 60f);
		/// <summary>
		/// Replaced by UseRoom, which is why it is not readonly.
		/// </summary>
		RoomServer server;
		/// <summary>
		/// Filled by the listeners registered in the constructor. Wait removes each event it
		/// returns, and events nobody waits for stay behind.
		/// </summary>
		readonly List<IEvent> events = new List<IEvent>();
		/// <summary>
		/// Every RawUser made by Join, kept so Dispose can close its socket.
		/// </summary>
		readonly List<RawUser> raws = new List<RawUser>();

		public RoomTests()
		{
			// The hall's player1 is 1001; two more accounts with the same password.
			hall.AddAccount("player2", Pass);
			hall.AddAccount("player3", Pass);
			// The default room has rule 0 and four seats per desk. Tests needing another rule call
			// UseRoom again.
			UseRoom(0u, 4u);
			PersonalData.Instance.UserInfo.UserID = Me;
			PersonalData.Instance.UserInfo.MD5PassWord = Pass;
			// Listening to every hall event id lets any test wait for any event type without
			// registering its own handler.
			foreach (HNHallEventID id in Enum.GetValues(typeof(HNHallEventID)))
			{
				EventCenter.Instance.AddEventListener(id, e => events.Add(e));
			}
		}

		/// <summary>
		/// Disposes the previous server first, so a second call does not leave the constructor's
		/// server running. The 0.05-second RoundSeconds lets rounds of the plain game end within a
		/// few frames.
		/// </summary>
		void UseRoom(uint rule, uint deskPeople, bool buyRoom = false)
		{
			if (server != null) server.Dispose();
			ComRoomInfo room = Room(rule, deskPeople);
			room.bIsBuyRoom = (byte)(buyRoom ? 1 : 0);
			server = new RoomServer(room, hall, 0);
			server.Game = new PlainRoomGame { RoundSeconds = 0.05f };
		}

		/// <summary>
		/// Socket singletons are cleared before the servers go down. Closing each RawUser socket
		/// makes its read loop fail and end its thread.
		/// </summary>
		public void Dispose()
		{
			RoomSocket.Free();
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(null);
			foreach (RawUser r in raws) r.Tcp.Close();
			server.Dispose();
			hall.Dispose();
		}

		static ComRoomInfo Room(uint rule, uint deskPeople)
		{
			ComRoomInfo room = new ComRoomInfo();
			room.uNameID = (uint)GameList.百家乐;
			room.uRoomID = 7;
			room.uDeskCount = 3;
			room.uDeskPeople = deskPeople;
			room.uMaxPeople = 100;
			room.dwRoomRule = rule;
			room.uLessPoint = 100;
			room.uUpPeople = deskPeople;
			room.szServiceIP = HNNetToolKit.Instance.StringToSbyteArray("127.0.0.1").Concat(new sbyte[32]).Take(32).ToArray();
			room.szGameRoomName = HNNetToolKit.Instance.StringToSbyteArray("新手场").Concat(new sbyte[64]).Take(64).ToArray();
			return room;
		}

		/// <summary>Runs frames, a few real milliseconds each, until the condition holds.</summary>
		static new void RunUntil(Func<bool> condition)
		{
			// Because of "new", every RunUntil call in this class, including the one inside Wait,
			// uses this version. The sleep gives the server threads real time between frames.
			GameTest.RunUntil(() => { System.Threading.Thread.Sleep(2); return condition(); });
		}

		/// <summary>
		/// Events of type T are checked in arrival order. With no filter the earliest one wins. Two
		/// plain Wait&lt;HNRoomLoginEvent&gt;() calls therefore return the first login event and
		/// then the second.
		/// </summary>
		T Wait<T>(Func<T, bool> match = null) where T : class, IEvent
		{
			T found = null;
			// The lambda assigns the match to the captured variable as it checks, so the found
			// event is available once the loop stops.
			RunUntil(() => (found = events.OfType<T>().FirstOrDefault(e => match == null || match(e))) != null);
			events.Remove(found);
			return found;
		}

		/// <summary>
		/// Only the finishing login event is consumed here. The earlier non-finished login event
		/// stays in the list.
		/// </summary>
		IRoomInfo OpenAndLogin()
		{
			IRoomInfo room = new RoomInfo(ServerRoom());
			RoomSocket.Instance.OpenRoom(room);
			Wait<HNRoomLoginEvent>(e => e.IsFinished);
			return room;
		}

		ComRoomInfo ServerRoom()
		{
			// Fills in the port the room server actually listens on, so OpenRoom connects to this
			// test's server.
			ComRoomInfo room = server.Room;
			room.uServicePort = (uint)server.Port;
			return room;
		}

		RawUser Join(int id)
		{
			RawUser r = new RawUser(server.Port, id);
			raws.Add(r);
			return r;
		}

		[Fact]
		public void OpenRoomLogsInThenFinishes()
		{
			IRoomInfo room = new RoomInfo(ServerRoom());
			RoomSocket.Instance.OpenRoom(room);
			HNRoomLoginEvent login = Wait<HNRoomLoginEvent>();
			Assert.True(login.IsSuccess);
			// Login reports twice: first success without finishing, then a second event marked
			// finished.
			Assert.False(login.IsFinished);
			Assert.True(Wait<HNRoomLoginEvent>().IsFinished);
			Assert.NotNull(UserInfoModule.Instance.FindUser(Me));
		}

		[Fact]
		public void WrongPasswordGivesTheFailureTip()
		{
			PersonalData.Instance.UserInfo.MD5PassWord = HNEnctryptTools.MD5Encrypt("bad");
			RoomSocket.Instance.OpenRoom(new RoomInfo(ServerRoom()));
			HNRoomLoginEvent login = Wait<HNRoomLoginEvent>();
			Assert.False(login.IsSuccess);
			Assert.Contains("密码错误", login.CodeTip);
		}

		[Fact]
		public void DeskListComesAndOtherUsersComeAndLeave()
		{
			OpenAndLogin();
			Wait<HNRoomDeskInfoComeEvent>();
			// Three desks, matching uDeskCount set in Room.
			Assert.Equal(3, DeskInfoModule.Instance.DeskCount);
			RawUser other = Join(Other);
			RunUntil(() => UserInfoModule.Instance.FindUser(Other) != null);
			// Closing the raw socket is enough for the server to remove the user, and for the
			// client to drop it.
			other.Tcp.Close();
			RunUntil(() => UserInfoModule.Instance.FindUser(Other) == null);
		}

		[Fact]
		public void SitQuickSitStandUpAndATakenSeat()
		{
			OpenAndLogin();
			RoomSocket.Instance.RequestSit(1, 2);
			HNRoomUserSitEvent sit = Wait<HNRoomUserSitEvent>();
			Assert.Equal((Me, 1, 2), (sit.UserID, sit.DeskNo, sit.LogicSeat));
			Assert.Equal(1, PersonalData.Instance.UserInfo.DeskNo);

			RoomSocket.Instance.RequestLeaveUp();
			HNRoomUserUpEvent up = Wait<HNRoomUserUpEvent>();
			Assert.Equal((Me, 1, 2), (up.UserID, up.DeskNo, up.LogicSeat));

			RawUser other = Join(Other);
			// The password is left all zeros, sized from the struct's own field length.
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, new MSG_GR_S_UserSit { bDeskIndex = 2, bDeskStation = 0, szPassword = new sbyte[new MSG_GR_S_UserSit().szPassword.Length] });
			Wait<HNRoomUserSitEvent>(e => e.UserID == Other);
			RoomSocket.Instance.RequestSit(2, 0);
			Assert.Contains("别人", Wait<HNRoomUserSitErrorEvent>().Tip);

			// Quick sit joins the desk that already has a player.
			RoomSocket.Instance.RequestQuickSit();
			sit = Wait<HNRoomUserSitEvent>(e => e.UserID == Me);
			// Other holds seat 0 of desk 2, so quick sit is expected to place Me at seat 1 of that
			// desk.
			Assert.Equal((2, 1), (sit.DeskNo, sit.LogicSeat));
		}

		[Fact]
		public void GameTableRegistersAndGetsInfoStationAndMessages()
		{
			TestGame game = new TestGame();
			server.Game = game;
			IRoomInfo room = OpenAndLogin();
			RoomSocket.Instance.RequestSit(0, 1);
			Wait<HNRoomUserSitEvent>();
			// Must come before TestTable is constructed: the next assertion shows the new table
			// becomes the socket's consumer as soon as it is built.
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(RoomSocket.Instance);

			TestTable table = new TestTable();
			Assert.Same(table, RoomSocket.Instance.GetConsumercs());
			// Four comes from the default room's four seats per desk.
			Assert.Equal(4, table.maxPlayers);
			table.SendGameInfo();
			RunUntil(() => table.Station != null);
			// 7 and the bytes 1, 2, 3 come from TestGame. The notice is the room name set in Room.
			Assert.Equal((byte)7, table.GameStatus);
			Assert.Equal("新手场", table.Notice);
			Assert.Equal(new byte[] { 1, 2, 3 }, table.Station);

			// TestGame reads the first four body bytes as an int and answers with both the id and
			// the value raised by one: message 55 with 42 comes back as 56 with 43.
			table.SendData(55u, new MSG_GR_R_UserLeft { dwUserID = 42 });
			RunUntil(() => table.Messages.Count > 0);
			Assert.Equal(56u, table.Messages[0].AssID);
			Assert.Equal(43, BitConverter.ToInt32(table.Messages[0].GetData(), 0));

			// Sit and up reach the game as events while the table is the consumer.
			RawUser other = Join(Other);
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, new MSG_GR_S_UserSit { bDeskIndex = 0, bDeskStation = 3, szPassword = new sbyte[new MSG_GR_S_UserSit().szPassword.Length] });
			Assert.Equal(3, Wait<HNRoomUserSitEvent>(e => e.UserID == Other).LogicSeat);
			// Me sits at seat 1 and Other at seat 3 of the four seats.
			Assert.Equal(new List<bool> { false, true, false, true }, table.GetExistPlayer());

			RoomSocket.Instance.RequestAgreeGame();
			other.Send(MainId.MDM_GM_GAME_NOTIFY, Cmd.ASS_GM_AGREE_GAME, null);
			Wait<HNRoomUserAgreeEvent>(e => e.LogicSeat == 1 && e.IsAgree);
			Wait<HNGameStartEvent>();
			Wait<HNGameEndEvent>();
			// Both agrees start the round. TestGame ends it after 0.05 seconds and pays each
			// player 30, so the client's money goes from 10000 to 10030.
			RunUntil(() => PersonalData.Instance.UserInfo.Money == 10000 + 30);

			table.DestroySelf();
			// Destroying the table unregisters it as the socket's consumer.
			Assert.Null(RoomSocket.Instance.GetConsumercs());
		}

		[Fact]
		public void RoomChatGameChatAndVoiceReachTheDesk()
		{
			OpenAndLogin();
			RoomSocket.Instance.RequestSit(0, 0);
			Wait<HNRoomUserSitEvent>();
			RawUser other = Join(Other);
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, new MSG_GR_S_UserSit { bDeskIndex = 0, bDeskStation = 1, szPassword = new sbyte[new MSG_GR_S_UserSit().szPassword.Length] });
			Wait<HNRoomUserSitEvent>(e => e.UserID == Other);

			// With these arguments the message goes out as room chat. It comes back as a chat
			// event not marked in-game, and Other receives it as an MDM_GR_ROOM chat package.
			RoomSocket.Instance.SendChatMessage("大家好", -1, 0, false);
			HNRoomChatEvent chat = Wait<HNRoomChatEvent>();
			Assert.Equal(("大家好", Me, false), (chat.msg, chat.SendUid, chat.InGame));
			RunUntil(() => other.Received().Any(p => p.MainID == MainId.MDM_GR_ROOM && p.AssID == Cmd.ASS_GR_ROOM_CHAT));

			// Passing a user id and phrase index 3 sends it as in-game talk instead, which Other
			// receives on the game-frame main id.
			RoomSocket.Instance.SendChatMessage("快点", Me, 3);
			chat = Wait<HNRoomChatEvent>();
			Assert.Equal(("快点", 3, true), (chat.msg, chat.defaultIndex, chat.InGame));
			RunUntil(() => other.Received().Any(p => p.MainID == MainId.MDM_GM_GAME_FRAME && p.AssID == Cmd.ASS_GM_NORMAL_TALK));

			// The voice id 77 comes back unchanged in the voice event, along with the sender.
			RoomSocket.Instance.SendVoiceChatMessage(Me, 77);
			HNRoomVoiceChatEvent voice = Wait<HNRoomVoiceChatEvent>();
			Assert.Equal((Me, 77), (voice.userID, voice.voiceID));
		}

		[Fact]
		public void VipDeskInfoDissolveRequestVoteAndDissolved()
		{
			// A buy room is needed for VIP desks. The desk is owned by Me, with password "135790"
			// and 8 plays.
			UseRoom(0u, 4u, true);
			RoomServer.Desk desk = server.CreateVipDesk(Me, "135790", 8);
			OpenAndLogin();
			RoomSocket.Instance.RequestSit(desk.Index, 0, "000000");
			// A wrong desk password is refused with a sit error before the correct one is tried.
			Assert.Contains("密码错误", Wait<HNRoomUserSitErrorEvent>().Tip);
			RoomSocket.Instance.RequestSit(desk.Index, 0, "135790");
			Wait<HNRoomUserSitEvent>();

			RoomSocket.Instance.RequestQueryVipDeskInfo(desk.Index);
			HNRoomVipDeskInfoEvent info = Wait<HNRoomVipDeskInfoEvent>();
			Assert.Equal((Me, "135790", 8), (info.MaskterId, info.passWord, info.PlayCount));

			RawUser other = Join(Other);
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, SitAt(desk.Index, 1, "135790"));
			Wait<HNRoomUserSitEvent>(e => e.UserID == Other);
			// After a round has been played the dissolve needs every vote.
			RoomSocket.Instance.RequestAgreeGame();
			other.Send(MainId.MDM_GM_GAME_NOTIFY, Cmd.ASS_GM_AGREE_GAME, null);
			// Polls the server's own desk state until one round has finished.
			RunUntil(() => !desk.Playing && desk.Played == 1);

			// Other starts the dissolve request, so Other is the requester and Me is left to vote.
			other.Send(MainId.MDM_GM_GAME_VIDEO, Cmd.ASS_GR_REQ_VIDEO_FINISH, null);
			Assert.Equal(Other, Wait<HNRoomRequestDissolveEvent>().RequestUid);
			RoomSocket.Instance.RequestAgreeDissolve(true);
			HNRoomvVipDeskDismissAgreeResEvent vote = Wait<HNRoomvVipDeskDismissAgreeResEvent>();
			Assert.Equal((Me, true), (vote.UserId, vote.IsAgree));
			HNRoomVipDeskDissolveEvent dissolved = Wait<HNRoomVipDeskDissolveEvent>();
			Assert.True(dissolved.IsSuccess);
			Assert.Equal(desk.Index, dissolved.DeskNo);
			Assert.True(RoomSocket.Instance.IsDissolved);
		}

		[Fact]
		public void ARefusedVoteKeepsTheDesk()
		{
			// The desk is owned by Other, and Played is set directly so a vote is required without
			// playing a round.
			RoomServer.Desk desk = server.CreateVipDesk(Other, "2468", 4);
			desk.Played = 1;
			OpenAndLogin();
			RoomSocket.Instance.RequestSit(desk.Index, 0, "2468");
			Wait<HNRoomUserSitEvent>();
			RawUser other = Join(Other);
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, SitAt(desk.Index, 1, "2468"));
			Wait<HNRoomUserSitEvent>(e => e.UserID == Other);
			RoomSocket.Instance.RequestDissolve(desk.Index, Me);
			Wait<HNRoomRequestDissolveEvent>();
			// The body byte 0 is Other's refusal, which keeps the desk.
			other.Send(MainId.MDM_GM_GAME_VIDEO, Cmd.ASS_REQ_FINISH_AGIEE, new byte[] { 0 });
			Assert.False(Wait<HNRoomVipDeskDissolveEvent>().IsSuccess);
			Assert.False(RoomSocket.Instance.IsDissolved);
			// The desk on the server still has its password after the failed dissolve.
			Assert.Equal("2468", desk.PassWord);
		}

		[Fact]
		public void QueueSitSeatsAWholeDesk()
		{
			// A queue room with two seats per desk, so the two queued players fill desk 0.
			UseRoom(HNRoomRuleUtis.RULE_QUEUE, 2);
			OpenAndLogin();
			RoomSocket.Instance.RequestQueueSit();
			RawUser other = Join(Other);
			// The other queues once its login is through, after the own request (another connection, another server thread).
			RunUntil(() => other.Received().Any(p => p.MainID == RoomSocket.MDM_GR_LOGON && p.AssID == RoomSocket.ASS_GR_SEND_FINISH));
			other.Send(MainId.ASS_GR_USER_ACTION, 11u, null);
			HNRoomUserQueueSitEvent queued = Wait<HNRoomUserQueueSitEvent>();
			// The client finds itself in the seating and takes desk 0, seat 0.
			Assert.True(queued.FindSelf);
			Assert.Equal(0, queued.DeskNo);
			Assert.Equal(0, PersonalData.Instance.UserInfo.LogicSeat);
		}

		[Fact]
		public void ContestApplyCancelAndTheMatchPushes()
		{
			UseRoom(HNRoomRuleUtis.RULE_CONTEST, 2);
			OpenAndLogin();
			RoomSocket.Instance.RequestJoinMatch();
			// The first apply succeeds, a second one is reported as already applied, and
			// cancelling answers with result 2.
			Assert.Equal((int)E_CONTEST_APPLY_RESULT.rs_contest_apply_ok, Wait<HNRoomJoinMatchEvent>().res.iApplyResult);
			RoomSocket.Instance.RequestJoinMatch();
			Assert.Equal((int)E_CONTEST_APPLY_RESULT.rs_contest_apply_already_apply, Wait<HNRoomJoinMatchEvent>().res.iApplyResult);
			RoomSocket.Instance.RequestCancleMatch();
			Assert.Equal(2, Wait<HNRoomJoinMatchEvent>().res.iApplyResult);
			RoomSocket.Instance.RequestJoinMatch();
			Wait<HNRoomJoinMatchEvent>();

			RawUser other = Join(Other);
			MSG_GR_ContestApply apply = new MSG_GR_ContestApply();
			apply.iUserID = Other;
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_CONTEST_APPLY, apply);
			// Once both players have applied the match begins, and the broadcast counts two
			// people.
			Assert.Equal(2, Wait<HNRoomMatchInfoBroadcastEvent>(e => e.isBegin).PeopleNum);
			HNRoomMatchUserInfoEvent mine = Wait<HNRoomMatchUserInfoEvent>(e => e.UserId == Me);
			Assert.Equal(2, mine.MatchRemainPeople);
			HNRoomMatchOverEvent over = Wait<HNRoomMatchOverEvent>(e => e.UserId == Me);
			// The award is read from ContestAwards by rank, where rank 1 maps to index 0.
			Assert.Equal(RoomServer.ContestAwards[mine.MatchRankNum - 1], over.Award);
		}

		static MSG_GR_S_UserSit SitAt(int desk, int seat, string pass)
		{
			MSG_GR_S_UserSit sit = new MSG_GR_S_UserSit();
			sit.bDeskIndex = (byte)desk;
			sit.bDeskStation = (byte)seat;
			// The password is padded with zeros to the field length, or truncated if longer.
			sit.szPassword = HNNetToolKit.Instance.StringToSbyteArray(pass).Concat(new sbyte[sit.szPassword.Length]).Take(sit.szPassword.Length).ToArray();
			return sit;
		}

		/// <summary>A second player on a plain socket: logs in and sends, keeping what it receives.</summary>
		public class RawUser
		{
			/// <summary>
			/// Public so tests can close it, which makes the server treat the player as gone.
			/// </summary>
			public readonly TcpClient Tcp;
			/// <summary>
			/// Written by the read thread and read by the test thread, so every access takes the
			/// lock.
			/// </summary>
			readonly List<HNPackage> received = new List<HNPackage>();
			readonly uint checkCode;

			/// <summary>
			/// The handshake is read synchronously before the read thread starts, so it never
			/// appears in Received.
			/// </summary>
			public RawUser(int port, int id, uint nameID = (uint)GameList.百家乐)
			{
				Tcp = new TcpClient("127.0.0.1", port);
				// The handshake's check code goes back in every package, as the client's socket does.
				byte[] head = new byte[HNPackage.HeadSize];
				Tcp.GetStream().ReadExactly(head);
				byte[] body = new byte[HNPackage.ReadSize(head) - HNPackage.HeadSize];
				Tcp.GetStream().ReadExactly(body);
				checkCode = (uint)((((MSG_S_ConnectSuccess)HNNetToolKit.Instance.BytesToStruct(body, typeof(MSG_S_ConnectSuccess))).i64CheckCode - PlatFormConfig.Instance.SecretKey) / 23);
				// A background thread does not keep the test process alive if the socket stays
				// open.
				new System.Threading.Thread(Read) { IsBackground = true }.Start();
				MSG_GR_S_RoomLogon logon = new MSG_GR_S_RoomLogon();
				logon.uNameID = nameID;
				logon.dwUserID = id;
				sbyte[] pass = HNNetToolKit.Instance.StringToSbyteArray(Pass);
				// Copies into the zeroed szMD5Pass field, leaving the remaining bytes zero.
				Array.Copy(pass, logon.szMD5Pass, pass.Length);
				Send(RoomSocket.MDM_GR_LOGON, RoomSocket.ASS_GR_LOGON_BY_ID, logon);
			}

			public void Send(uint main, uint ass, object body)
			{
				// A null body sends a package without data. A byte array is sent as it is, and any
				// other object is serialized as a struct.
				byte[] data = body == null ? null : body as byte[] ?? HNNetToolKit.Instance.StructToBytes(body);
				byte[] bytes = new HNPackage(main, ass, 0, checkCode, data).Getpackage();
				Tcp.GetStream().Write(bytes, 0, bytes.Length);
			}

			public List<HNPackage> Received()
			{
				// Returns a snapshot, so callers can run LINQ over it while the read thread keeps
				// adding packages.
				lock (received) return received.ToList();
			}

			/// <summary>
			/// Reads one whole package at a time: the fixed head, then the rest of the length that
			/// the head gives. The loop ends when a read throws, for example after Tcp is closed.
			/// </summary>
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
						lock (received) received.Add(HNPackage.Parse(head, body));
					}
				}
				catch (Exception) { }
			}
		}

		/// <summary>A minimal game table.</summary>
		public class TestTable : GameLogicBase
		{
			public string Notice;
			public byte[] Station;
			/// <summary>
			/// Filled by the overrides below and polled by the test until data arrives.
			/// </summary>
			public readonly List<IProtocol> Messages = new List<IProtocol>();

			protected override void dealGameInfoResp(byte bGameStation, byte bWaitTime, byte bWatchOther, string noticeMessage)
			{
				Notice = noticeMessage;
			}

			protected override void dealGameStationResp(byte[] data)
			{
				Station = data;
			}

			protected override void dealGameMessage(IProtocol package)
			{
				Messages.Add(package);
			}
		}

		/// <summary>A game hook: station 7, three station bytes, answers message n with n+1 and a value plus one, and each round pays 30.</summary>
		public class TestGame : IRoomGame
		{
			public byte Station(RoomServer room, RoomServer.Desk desk) { return 7; }
			public byte[] StationData(RoomServer room, RoomServer.Desk desk, RoomServer.Session user) { return new byte[] { 1, 2, 3 }; }
			public void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body)
			{
				// The body must hold at least four bytes, or ToInt32 throws.
				room.SendGame(user, assID + 1, BitConverter.GetBytes(BitConverter.ToInt32(body, 0) + 1));
			}
			public void OnGameBegin(RoomServer room, RoomServer.Desk desk)
			{
				// Ends the round 0.05 seconds after it begins, crediting 30 to every user at the
				// desk.
				room.After(0.05f, () => room.EndGame(desk, desk.Users.ToDictionary(u => u.UserID, u => 30L)));
			}
		}
	}
}
