using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using AssetsManager;
using ClientPlat;
using DataModel;
using EventHandleModel;
using GameAdapter;
using HallEvent;
using Server;
using ShareData;
using Sockets;
using Tools;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
	/// <summary>
	/// A seat at a fish game's desk of the stand-in room server (the three fish games share it):
	/// logged in, seated at desk 0 seat 0 and with the game's bundle loaded, as the hall leaves it
	/// before the game's scene loads; other players come on plain sockets.
	/// </summary>
	public abstract class FishTest : GameTest, IDisposable
	{
		protected const int Me = 1001, Other = 1002;
		protected static readonly string Pass = HNEnctryptTools.MD5Encrypt("123456");

		protected readonly HallServer hall = new HallServer(0, 0, 60f);
		protected readonly RoomServer server;
		protected readonly FishGame game;
		protected readonly uint nameID;
		readonly List<RawUser> others = new List<RawUser>();
		bool loggedIn;

		protected FishTest(uint nameID, FishGame game)
		{
			this.nameID = nameID;
			this.game = game;
			// Fish every 0.3 s, no formations, no catches nor energy unless a test asks.
			game.TraceSeconds = 0.3f;
			game.SceneSeconds = 0f;
			game.CatchChance = 0;
			game.IonChance = 0;
			hall.AddAccount("player2", Pass);
			ComRoomInfo room = new ComRoomInfo();
			room.uNameID = nameID;
			room.uRoomID = 5;
			room.uDeskCount = 2;
			room.uDeskPeople = 6;
			room.uMaxPeople = 100;
			room.uLessPoint = 100;
			room.szServiceIP = HNNetToolKit.Instance.StringToSbyteArray("127.0.0.1").Concat(new sbyte[32]).Take(32).ToArray();
			room.szGameRoomName = HNNetToolKit.Instance.StringToSbyteArray("捕鱼场").Concat(new sbyte[64]).Take(64).ToArray();
			server = new RoomServer(room, hall, 0);
			server.Game = game;
			EventCenter.Instance.AddEventListener(new HNRoomLoginEvent().EventType, e => loggedIn |= ((HNRoomLoginEvent)e).IsFinished);
			Login(Me);
			// The game's bundle, as Transitional loads it before the game's scene.
			HNSingleton<ResourceCacheManager>.Instance.SetGameResourceBundleName((int)nameID);
			string bundle = AssetBundleStr.GetGameResourceBundle((int)nameID);
			if (!AssetManager.Instance.AssetIsCached(bundle)) AssetManager.Instance.AddLoadedAsset(new AssetInfo(bundle) { Bundle = AssetBundle.LoadFromMemory(new byte[0]) });
			// The hall's main-thread dispatcher, tip, confirm box and quit control outlive the game's scene.
			Loom.Init();
			UnityEngine.Object.DontDestroyOnLoad(Player.Root("TextTip", typeof(TextTip)));
			UnityEngine.Object.DontDestroyOnLoad(Player.Root("UIShowBox", typeof(UIShowBox)));
			UnityEngine.Object.DontDestroyOnLoad(Player.Root("UIQuitGameControl", typeof(UIQuitGameControl)));
		}

		/// <summary>Logs the user into the room and sits it at seat 0, as the hall does before the game's scene.</summary>
		protected void Login(int userID)
		{
			PersonalData.Instance.UserInfo.UserID = userID;
			PersonalData.Instance.UserInfo.MD5PassWord = Pass;
			loggedIn = false;
			ComRoomInfo room = server.Room;
			room.uServicePort = (uint)server.Port;
			RoomSocket.Instance.OpenRoom(new RoomInfo(room));
			RunUntil(() => loggedIn);
			RoomSocket.Instance.RequestSit(0, 0);
			RunUntil(() => PersonalData.Instance.UserInfo.DeskNo == 0 && PersonalData.Instance.UserInfo.LogicSeat == 0 && server.Desks[0].Seats[0]?.UserID == userID);
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(RoomSocket.Instance);
		}

		/// <summary>The hall's super user takes the local player's place.</summary>
		protected void LoginAsSuperUser()
		{
			RoomSocket.Free();
			RunUntil(() => server.Desks[0].Seats[0] == null);
			Login(HallServer.SuperUserID);
		}

		public virtual void Dispose()
		{
			RoomSocket.Free();
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(null);
			foreach (RawUser p in others) p.Tcp.Close();
			server.Dispose();
			hall.Dispose();
			GameListAdapter.isWithHall = false;
			Player.Scenes.Remove("Transitional");
		}

		/// <summary>Runs frames, a few real milliseconds each, until the condition holds.</summary>
		protected static new void RunUntil(Func<bool> condition)
		{
			GameTest.RunUntil(() => { System.Threading.Thread.Sleep(2); return condition(); });
		}

		/// <summary>Runs frames for some game seconds, a few real milliseconds each.</summary>
		protected static void RunFor(float seconds)
		{
			float end = Time.time + seconds;
			RunUntil(() => Time.time >= end);
		}

		/// <summary>Loads the game's scene (as the hall does once seated).</summary>
		protected void LoadScene()
		{
			SceneManager.LoadScene(nameID.ToString());
			Player.Frame();
		}

		/// <summary>Clicks a control of the table UI.</summary>
		protected static void Click(string path)
		{
			Player.Command("click FishGameUI/" + path);
		}

		/// <summary>A screen point (pixels) of a world point, through the game's scene camera.</summary>
		protected static void Tap(Camera camera, Vector3 world)
		{
			Vector3 p = camera.WorldToScreenPoint(world);
			Player.Command(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
		}

		/// <summary>Another player at the desk, on a plain socket: logs in, sits and sends game messages.</summary>
		protected RawUser Sit(int seat)
		{
			RawUser p = new RawUser(server.Port, Other, nameID);
			others.Add(p);
			RunUntil(() => p.Has(RoomSocket.MDM_GR_LOGON, RoomSocket.ASS_GR_SEND_FINISH));
			MSG_GR_S_UserSit sit = new MSG_GR_S_UserSit();
			sit.bDeskIndex = 0;
			sit.bDeskStation = (byte)seat;
			p.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_SIT, sit);
			RunUntil(() => server.Desks[0].Seats[seat] != null);
			return p;
		}

		public class RawUser
		{
			public readonly TcpClient Tcp;
			readonly List<HNPackage> received = new List<HNPackage>();
			readonly uint checkCode;

			public RawUser(int port, int id, uint nameID)
			{
				Tcp = new TcpClient("127.0.0.1", port);
				byte[] head = new byte[HNPackage.HeadSize];
				Tcp.GetStream().ReadExactly(head);
				byte[] body = new byte[HNPackage.ReadSize(head) - HNPackage.HeadSize];
				Tcp.GetStream().ReadExactly(body);
				checkCode = (uint)((((MSG_S_ConnectSuccess)HNNetToolKit.Instance.BytesToStruct(body, typeof(MSG_S_ConnectSuccess))).i64CheckCode - PlatFormConfig.Instance.SecretKey) / 23);
				new System.Threading.Thread(Read) { IsBackground = true }.Start();
				MSG_GR_S_RoomLogon logon = new MSG_GR_S_RoomLogon();
				logon.uNameID = nameID;
				logon.dwUserID = id;
				sbyte[] pass = HNNetToolKit.Instance.StringToSbyteArray(Pass);
				Array.Copy(pass, logon.szMD5Pass, pass.Length);
				Send(RoomSocket.MDM_GR_LOGON, RoomSocket.ASS_GR_LOGON_BY_ID, logon);
			}

			public void Send(uint main, uint ass, object body)
			{
				byte[] data = body == null ? null : body as byte[] ?? HNNetToolKit.Instance.StructToBytes(body);
				byte[] bytes = new HNPackage(main, ass, 0, checkCode, data).Getpackage();
				Tcp.GetStream().Write(bytes, 0, bytes.Length);
			}

			/// <summary>Sends a game message (main id 180).</summary>
			public void SendGame(uint ass, object body)
			{
				Send(MainId.MDM_GM_GAME_NOTIFY, ass, body);
			}

			public bool Has(uint main, uint ass)
			{
				lock (received) return received.Any(p => p.MainID == main && p.AssID == ass);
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
						lock (received) received.Add(HNPackage.Parse(head, body));
					}
				}
				catch (Exception) { }
			}
		}
	}
}
