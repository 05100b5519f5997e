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
using UnityEngine.SceneManagement;
using Xunit;
using Zalnevel;

namespace Game.Tests
{
	/// <summary>[G8] Zalnevel (roulette): the game's scene against the stand-in room server's roulette round.</summary>
	public class ZalnevelTests : GameTest, IDisposable
	{
		const int Me = 1001, Other = 1002;
		static readonly string Pass = HNEnctryptTools.MD5Encrypt("123456");
		readonly HallServer hall = new HallServer(0, 0, 60f);
		readonly RoomServer room;
		readonly ZalnevelGame game = new ZalnevelGame(7) { FreeTime = 2, BetTime = 6, SendTime = 9, ShowResultTime = 2, PayTime = 3, TimeScale = 0.25f };
		readonly List<RawUser> raws = new List<RawUser>();

		Roulette Table { get { return Roulette.Instance; } }
		PlayerManual Me0 { get { return (PlayerManual)Table.CurrentPlayer; } }

		public ZalnevelTests()
		{
			hall.AddAccount("player2", Pass);
			ComRoomInfo info = new ComRoomInfo();
			info.uNameID = ZalnevelGame.NameID;
			info.uRoomID = 9;
			info.uDeskCount = 1;
			info.uDeskPeople = GameConst.PlayerCount;
			info.uMaxPeople = GameConst.PlayerCount;
			info.szServiceIP = HNNetToolKit.Instance.StringToSbyteArray("127.0.0.1").Concat(new sbyte[32]).Take(32).ToArray();
			info.szGameRoomName = HNNetToolKit.Instance.StringToSbyteArray("轮盘").Concat(new sbyte[64]).Take(64).ToArray();
			room = new RoomServer(info, hall, 0) { Game = game };
			info.uServicePort = (uint)room.Port;
			PersonalData.Instance.UserInfo.UserID = Me;
			PersonalData.Instance.UserInfo.MD5PassWord = Pass;
			GloblePropWindow.CheckLoad();
			// The game's bundle, as the Transitional scene leaves it loaded for the game.
			HNSingleton<ResourceCacheManager>.Instance.SetGameResourceBundleName((int)ZalnevelGame.NameID);
			string bundle = AssetBundleStr.GetGameResourceBundle((int)ZalnevelGame.NameID);
			AssetManager.Instance.AddLoadedAsset(new AssetInfo(bundle) { Bundle = AssetBundle.LoadFromMemory(new byte[0]) });
			RoomSocket.Instance.OpenRoom(new RoomInfo(info));
			Until(() => UserInfoModule.Instance.FindUser(Me) != null);
			RoomSocket.Instance.RequestSit(0, 0);
			Until(() => PersonalData.Instance.UserInfo.DeskNo == 0);
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(RoomSocket.Instance);
		}

		public void Dispose()
		{
			GameLogicTable.Instance.DestroySelf();
			RoomSocket.Free();
			HNSingleton<GameListAdapter>.Instance.SetSocketSevice(null);
			foreach (RawUser r in raws) r.Tcp.Close();
			room.Dispose();
			hall.Dispose();
		}

		/// <summary>Runs frames at four times real time, as the server's round runs.</summary>
		static void Until(Func<bool> condition, float seconds = 120f)
		{
			RunUntil(() => { System.Threading.Thread.Sleep(5); return condition(); }, seconds);
		}

		void Join()
		{
			SceneManager.LoadScene(ZalnevelGame.NameID.ToString());
			Until(() => Table != null && Table.CurrentState != GameStateEnum.InitState);
		}

		[Fact]
		public void Smoke()
		{
			Join();
			Player.RunFrames(20);
			Player.Out.WriteLine(Player.Dump("ZalnevelUI"));
			foreach (Exception e in Player.Errors) Player.Out.WriteLine(e);
			Assert.Empty(Player.Errors);
		}

		/// <summary>Another player at the table, through its own connection.</summary>
		public class RawUser
		{
			public readonly TcpClient Tcp;
			readonly uint checkCode;

			public RawUser(int port, int id)
			{
				Tcp = new TcpClient("127.0.0.1", port);
				byte[] head = new byte[HNPackage.HeadSize];
				Tcp.GetStream().ReadExactly(head);
				byte[] body = new byte[HNPackage.ReadSize(head) - HNPackage.HeadSize];
				Tcp.GetStream().ReadExactly(body);
				checkCode = (uint)((((MSG_S_ConnectSuccess)HNNetToolKit.Instance.BytesToStruct(body, typeof(MSG_S_ConnectSuccess))).i64CheckCode - PlatFormConfig.Instance.SecretKey) / 23);
				new System.Threading.Thread(() => { try { Tcp.GetStream().CopyTo(System.IO.Stream.Null); } catch (Exception) { } }) { IsBackground = true }.Start();
				MSG_GR_S_RoomLogon logon = new MSG_GR_S_RoomLogon();
				logon.uNameID = ZalnevelGame.NameID;
				logon.dwUserID = id;
				sbyte[] pass = HNNetToolKit.Instance.StringToSbyteArray(Pass);
				Array.Copy(pass, logon.szMD5Pass, pass.Length);
				Send(RoomSocket.MDM_GR_LOGON, RoomSocket.ASS_GR_LOGON_BY_ID, logon);
			}

			public void Send(uint main, uint ass, object body)
			{
				byte[] data = body == null ? null : HNNetToolKit.Instance.StructToBytes(body);
				byte[] bytes = new HNPackage(main, ass, 0, checkCode, data).Getpackage();
				Tcp.GetStream().Write(bytes, 0, bytes.Length);
			}
		}
	}
}
