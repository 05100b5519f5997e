using System;
using System.IO;
using System.Threading;
using ClientPlat;
using HallUI;
using Server;
using Tools;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>[F8] The hall's windows, driven as a player from the start scene against the stand-in servers.</summary>
	public class HallWindowTests : GameTest, IDisposable
	{
		const string Windows = "Canvas/PropWindow/", Bar = "Canvas/Middle/Bottom/", Top = "Canvas/Middle/Top/SwitchPanel/", Box = "GloblePropWindow/ShowBox/";

		readonly HallServer hall = new HallServer(0, 0, 60f);
		readonly WebServer web = new WebServer(0);
		readonly DownloadServer download;
		readonly CenterServer center;
		readonly Account me, other;
		readonly string data = Path.Combine(Path.GetTempPath(), "hall-window-test-" + Guid.NewGuid().ToString("N"));
		readonly DateTime start = DateTime.Now;

		public HallWindowTests()
		{
			PlatFormSocket.Free();
			download = new DownloadServer(web.Port).Start();
			center = new CenterServer(0, hall.Port, web.Port);
			PlatFormConfig.Instance.CenterPort = center.Port;
			web.Hall = hall;
			Application.persistentDataPath = data;
			Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			TransitionalSence.NextLevelName = "login";
			TransitionalSence.IsGame = false;
			// The server's clock follows the game's, so timed awards come due as the game runs.
			hall.Now = () => start.AddSeconds(Time.time);
			me = hall.Accounts[0];
			// A bound phone and today's sign-in keep the forced bind box and the wheel away unless a test wants them.
			me.Phone = "13800000000";
			me.LastSign = start;
			other = hall.AddAccount("player2", HNEnctryptTools.MD5Encrypt("pw2"));
			// A bind box left open by an earlier run would hold the wheel back; the logic singletons listen on the socket they were made with.
			BindPhoneWindow.IsOpen = false;
			((HNSingleton<PersonalCenter>)PersonalCenter.Instance).DestroySelf();
			((HNSingleton<BankLogic>)BankLogic.Instance).DestroySelf();
			MissionLogic.Instance.DestroySelf();
			OnlineAwardLogic.Instance.DestroySelf();
			FeatureConfig.Instance.DestroySelf();
			((HNSingleton<ShareData.UserInfoModule>)ShareData.UserInfoModule.Instance).DestroySelf();
		}

		public void Dispose()
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			AssetsManager.AssetAutoDown.Instance.StopAutoDown();
			PlatFormSocket.Free();
			download.Dispose();
			center.Dispose();
			web.Dispose();
			hall.Dispose();
			Player.Reset();
			try { Directory.Delete(data, true); } catch (IOException) { }
		}

		/// <summary>Runs frames paced in real time (sockets and HTTP are real) until the condition holds.</summary>
		static void Wait(Func<bool> condition, float seconds = 30f)
		{
			RunUntil(() => { Thread.Sleep(5); return condition(); }, seconds);
		}

		/// <summary>Clicks as a player does, a frame after the last step (a window's Start has wired its controls).</summary>
		static void Click(string path)
		{
			Player.Frame();
			Player.Command("click " + path);
		}

		static void Type(string path, string text)
		{
			Player.Frame();
			Player.Command("type " + path + " " + text);
		}

		static string Text(string path) { return Player.Target(path).GetComponent<Text>().text; }

		static bool Shows(string text) { return Player.Dump().Contains("\"" + text + "\""); }

		/// <summary>Counts the events of that id from now on.</summary>
		static Func<int> Count(HallEvent.HNHallEventID id)
		{
			int count = 0;
			EventHandleModel.EventCenter.Instance.AddEventListener(id, e => count++, true);
			return () => count;
		}

		/// <summary>Starts the program, types the account on the login screen and waits for the hall's bar.</summary>
		void EnterHall()
		{
			SceneManager.LoadScene("Transitional");
			Wait(() => SceneManager.GetActiveScene().name == "login" && TransitionalSence.Instance == null);
			Type("Canvas/login_front/interaction/login/AccountInputField", "player1");
			Type("Canvas/login_front/interaction/login/PassInputField", "123456");
			Click("Canvas/login_front/Buttons/login/loginButton");
			Wait(() => SceneManager.GetActiveScene().name == "Hall" && PersonInfoWindow.Instance != null && Shows("player1"));
		}

		[Fact]
		public void BankStoresWithdrawsAndTransfersAndTheBarFollows()
		{
			me.Bank = 5000;
			me.BankPass = HNEnctryptTools.MD5Encrypt("bankpw");
			EnterHall();
			const string bank = Windows + "BankWindow(Clone)/BG/", tab = bank + "content/Tab/";
			Func<int> opened = Count(HallEvent.HNHallEventID.Bank_Open_Event);
			Click(Bar + "SwitchPanel/Bank");
			Wait(() => opened() > 0);
			Assert.Equal("5000", Text(tab + "InfoPanel/bank/BankNum"));

			Click(bank + "ButtonTab/BankButton");
			Click(tab + "BankPanel/Operate/TogglePanel/SelecStore");
			Type(tab + "BankPanel/StorePanel/StoreNum/InputField", "1000");
			Click(tab + "BankPanel/StorePanel/Button/sure");
			Wait(() => Shows("存款成功"));
			Assert.Equal("9000", Text(Bar + "PersionInfo/Gold/GoldNum"));
			Click(Box + "SureButton");
			Assert.Equal("6000", Text(tab + "InfoPanel/bank/BankNum"));

			Click(bank + "ButtonTab/BankButton");
			Type(tab + "BankPanel/DrawPanel/DrawNum/InputField", "500");
			Type(tab + "BankPanel/DrawPanel/PassWord/InputField", "bad");
			Click(tab + "BankPanel/DrawPanel/Button/sure");
			Wait(() => Shows("错误密码"));
			Click(Box + "SureButton");
			Click(bank + "ButtonTab/BankButton");
			Type(tab + "BankPanel/DrawPanel/DrawNum/InputField", "500");
			Type(tab + "BankPanel/DrawPanel/PassWord/InputField", "bankpw");
			Click(tab + "BankPanel/DrawPanel/Button/sure");
			Wait(() => Shows("取款成功"));
			Assert.Equal("9500", Text(Bar + "PersionInfo/Gold/GoldNum"));
			Click(Box + "SureButton");

			Click(bank + "ButtonTab/DonateButton");
			Type(tab + "DonatePanel/Target/InputField", other.UserID.ToString());
			Wait(() => Shows("昵称:(player2)"));
			Type(tab + "DonatePanel/DonateNum/InputField", "300");
			Type(tab + "DonatePanel/Password/InputField", "bankpw");
			Click(tab + "DonatePanel/Button/sure");
			Assert.Contains("目标用户:昵称:player2(ID:" + other.UserID + ")", Text(Box + "Content"));
			Click(Box + "SureButton");
			Wait(() => Text(tab + "InfoPanel/bank/BankNum") == "5200");
			Assert.StartsWith("到账通知,您已经给用户player2", Text(Box + "Content"));
			Assert.Equal(300, other.Bank);
		}

		[Fact]
		public void TheSignInWheelStopsOnTheServersRewardAndTheMoneyFollowsOncePerDay()
		{
			me.LastSign = default;
			EnterHall();
			const string wheel = Windows + "HallRotate(Clone)/";
			Wait(() => Player.Target(wheel + "BarPanel/ball/StartButton") != null);
			Func<int> signed = Count(HallEvent.HNHallEventID.Hall_SignResult_Event);
			Click(wheel + "BarPanel/ball/StartButton");
			// A slow last turn of the wheel can take a couple of minutes of game time.
			RunUntil(() => signed() > 0, 300f);
			Wait(() => Shows("恭喜您中了" + HallServer.SignMoney + "游戏币"));
			// The pointer's slot (30 slots of 12 degrees) lies in the segment whose label is the reward.
			int[] weights = { 1, 6, 2, 4, 3, 4, 6, 4 };
			int slot = ((int)((360f - Player.Target(wheel + "Rotate").transform.localEulerAngles.z) % 360f / 12f) + 1) % 30, segment = 0;
			for (int sum = weights[0]; slot >= sum; sum += weights[++segment]) { }
			Assert.Equal(HallServer.SignMoney.ToString(), Text(wheel + "Rotate/Odds/" + segment));
			Wait(() => Text(Bar + "PersionInfo/Gold/GoldNum") == (10000 + HallServer.SignMoney).ToString());
			Assert.Equal(10000 + HallServer.SignMoney, me.Money);

			// Back in the hall the same day the check finds the sign done: no wheel.
			Func<int> checks = Count(HallEvent.HNHallEventID.Hall_SignCheckResult_Event);
			SceneManager.LoadScene("Hall");
			Wait(() => checks() > 0);
			Player.Frame();
			Assert.Null(GameObject.Find("HallRotate(Clone)"));
		}

		[Fact]
		public void RankShowsTheTopTwentyAndTheOwnRow()
		{
			for (int i = 0; i < 25; i++) hall.AddAccount("rich" + i, "x").Bank = 20000 + i * 1000;
			EnterHall();
			const string rank = Windows + "RankWindow(Clone)/bg/";
			Click(Bar + "SwitchPanel/Rank");
			Wait(() => Shows("rich5"));
			RankItem[] rows = Player.Target(rank + "RankPanel/ScrollView/Viewport/Content").GetComponentsInChildren<RankItem>();
			Assert.Equal(20, rows.Length);
			Assert.Equal(new[] { "rich24", "54000", "1" }, new[] { rows[0].NickNameText.text, rows[0].GoldNumText.text, rows[0].RankIdText.text });
			Assert.Equal("rich5", rows[19].NickNameText.text);
			Assert.Equal(new[] { "player1", "10000", "20+" }, new[] { Text(rank + "MyRankItem/NickName"), Text(rank + "MyRankItem/GoldNum"), Text(rank + "MyRankItem/RankId") });
		}

		[Fact]
		public void TheOnlineAwardCountsDownThenPaysWithFlyingCoins()
		{
			EnterHall();
			const string online = Windows + "OnLineWindow(Clone)/WindowPanel/";
			Click(Top + "Task");
			Wait(() => Text(online + "Content/WaitingPanel/GoldNum") == HallServer.OnlineMoney.ToString());
			Player.RunFor(2f);
			Assert.StartsWith("00:09:5", Text(online + "Content/WaitingPanel/TimeCount"));
			RunUntil(() => Player.Target(online + "Content/GetButton").activeInHierarchy, HallServer.OnlineSeconds + 60);
			Click(online + "Content/GetButton");
			Wait(() => Player.Dump().Contains("Ani_Coin9"));
			Wait(() => Text(Bar + "PersionInfo/Gold/GoldNum") == (10000 + HallServer.OnlineMoney).ToString());
			Assert.Equal(10000 + HallServer.OnlineMoney, me.Money);
			// The next award counts down again.
			Assert.StartsWith("00:09:", Text(online + "Content/WaitingPanel/TimeCount"));
		}

		[Fact]
		public void SettingsKeepTheVolumesAndTheBackgroundTuneOverARestart()
		{
			const string set = Windows + "SoundSettingWindow(Clone)/Content/";
			EnterHall();
			Click(Top + "Settings");
			Player.Frame();
			Assert.True(Player.Target(set + "Select/BGM3").GetComponent<Toggle>().isOn);
			Type(set + "music/Slider", "0.3");
			Type(set + "Sound/Slider", "0.6");
			Click(set + "Select/BGM1");
			AudioSource music = HNAudioManager.Instance.GetComponent<AudioSource>();
			Assert.Equal(0.3f, music.volume);
			Assert.Equal("BGM1", music.clip.name);

			// A new run of the program: every object goes, the saved settings stay.
			PlatFormSocket.Free();
			Player.Reset();
			EnterHall();
			Click(Top + "Settings");
			Player.Frame();
			Assert.Equal(0.3f, Player.Target(set + "music/Slider").GetComponent<Slider>().value);
			Assert.Equal(0.6f, Player.Target(set + "Sound/Slider").GetComponent<Slider>().value);
			Assert.True(Player.Target(set + "Select/BGM1").GetComponent<Toggle>().isOn);
			Assert.False(Player.Target(set + "Select/BGM3").GetComponent<Toggle>().isOn);
		}

		[Fact]
		public void PlayRecordsCustomerServiceAndShareReachTheServerAndTheDevice()
		{
			hall.Records.Add(new PlayRecord { NameID = (uint)GameList.百人牛牛, Password = "654321", Users = new[] { me.UserID, other.UserID }, Scores = new[] { 30, -30 }, Time = start });
			web.ShareInfo["ShareUrl"] = "http://127.0.0.1/share";
			web.ShareInfo["ShareContent"] = "一起来玩";
			HNPlugin.HNSocialManager.Shares.Clear();
			AndroidJavaObject.Calls.Clear();
			EnterHall();
			const string item = Windows + "Record(Clone)/bg/recordListPanel/Scroll View/Viewport/Content/RecordItem(Clone)/";
			Click(Bar + "SwitchPanel/RecordBtn");
			Wait(() => Shows("654321"));
			Assert.Equal(new[] { "player1", "30", ((int)GameList.百人牛牛).ToString(), DateTime.FromFileTimeUtc(start.ToFileTimeUtc()).ToString() },
				new[] { Text(item + "bg/NickName"), Text(item + "bg/Score"), Text(item + "bg/NameID"), Text(item + "bg/Time") });
			Click(item.TrimEnd('/'));
			Assert.Equal(new[] { "player2", "-30" }, new[] { Text(item + "RecordDetailPanel/DetailItem1/Name"), Text(item + "RecordDetailPanel/DetailItem1/Score") });

			Click(Top + "Customer");
			Click(Windows + "CustomerWindow(Clone)/TipWindow/Phone");
			Assert.Contains("callUtil 0 " + FeatureConfig.Instance.CustomTel + "  ", AndroidJavaObject.Calls);

			Click(Bar + "SwitchPanel/share");
			Assert.Equal(new[] { "一起来玩|http://127.0.0.1/share" }, HNPlugin.HNSocialManager.Shares);
		}

		[Fact]
		public void TheShopCreatesAnOrderThatStaysUnpaidAndTheRechargeCardIsRefused()
		{
			AndroidJavaObject.Calls.Clear();
			EnterHall();
			const string pay = Windows + "payWindow(Clone)/bg/";
			Click(Bar + "SwitchPanel/Recharge");
			Click(pay + "payTypeSelect/weiXinPay");
			Wait(() => Shows("60000 金币"));
			Assert.Contains("\"6 钻石\"", Player.Dump(pay + "shopPanel"));
			Click(pay + "shopPanel/ScrollView/Viewport/Content/GoldShopItem(Clone)/BuyButton");
			Wait(() => AndroidJavaObject.Calls.Exists(c => c.StartsWith("weiXinPay ")));
			PayOrder order = Assert.Single(web.Orders);
			Assert.Equal(new[] { "player1", "微信支付" }, new[] { order.UserName, order.PayType });
			Assert.Equal(1, order.Good.ID);
			Assert.Equal("weiXinPay " + order.OrderID + " 6 " + WebConfig.Instance.WebRootAddress + "Manage/Pay/WePay/WxPay_Mobile.aspx ", AndroidJavaObject.Calls.Find(c => c.StartsWith("weiXinPay ")));
			// The device answered unpaid: nothing asks for the order and no money comes.
			Player.RunFor(6f);
			Assert.False(order.Paid);
			Assert.Equal(10000, me.Money);

			Click(pay + "ReturnButton");
			Click(pay + "payTypeSelect/cardPay");
			const string card = pay + "CardPayPanel/InputPanel/";
			Type(card + "Account/InputField", "player1");
			Type(card + "SureAccount/InputField", "player1");
			Type(card + "CardNo/InputField", "88880001");
			Type(card + "CardPsd/InputField", "123456");
			Click(pay + "CardPayPanel/SureButton");
			Wait(() => Shows("充值卡未支付，充值失败"));
			Assert.Equal(new[] { "player1 88880001 123456" }, web.CardPays);
			Assert.Equal("10000", Text(pay + "money"));
			Assert.Equal(10000, me.Money);
		}

		[Fact]
		public void PersonalCentreShowsTheProfileChangesAvatarAndPasswordAndUnbindsAndBindsThePhone()
		{
			me.Jewels = 7;
			EnterHall();
			const string centre = Windows + "PersonalCenterWindow(Clone)/bg/", right = centre + "RightPanel/";
			Click(Bar + "PersionInfo/Icon");
			Assert.Equal(new[] { me.UserID.ToString(), "player1", "player1", "10000", "7", "13800000000" },
				new[] { Text(centre + "LeftPanel/UserId"), Text(right + "loginName/loginName"), Text(right + "nick/NickName"), Text(right + "Gold/GoldNum"), Text(right + "Diamonds/Diamonds"), Text(right + "phone/phoneNum") });

			// A preset head is uploaded; the server gives it a new logo id and the file is kept.
			Click(centre + "userHeadList/Viewport/Content/userHeadTemplate(Clone)");
			Wait(() => Shows("上传成功!"));
			Assert.Equal(2, me.LogoID);
			Assert.Equal(2, ShareData.PersonalData.Instance.UserInfo.LogoID);
			Assert.Equal(web.Images["users/" + me.UserID + "_2.png"], File.ReadAllBytes(Path.Combine(data, me.UserID + "_2.png")));

			Click(right + "password/ModifyButton");
			const string modify = Windows + "ModifyPassWindow(Clone)/bg/";
			Type(modify + "InputPanel/OldPassInputField", "123456");
			Type(modify + "InputPanel/NewPassInputField", "654321");
			Type(modify + "InputPanel/SurePassInputField", "654321");
			Click(modify + "SureButton");
			Wait(() => Shows("修改密码成功"));
			Assert.Equal(HNEnctryptTools.MD5Encrypt("654321"), me.MD5Pass);

			Click(Bar + "PersionInfo/Icon");
			Click(right + "phone/CancelBindButton");
			Wait(() => Shows("解绑成功"));
			Assert.Null(me.Phone);
			Assert.Equal("未绑定", Text(right + "phone/phoneNum"));
			Click(right + "phone/BindButton");
			const string bind = Windows + "BindPhoneWindow(Clone)/bg/";
			Type(bind + "InputPanel/PhoneInputField", "13912345678");
			Click(bind + "InputPanel/GetCodeButton");
			Wait(() => hall.SmsCodes.ContainsKey("13912345678"));
			Type(bind + "InputPanel/VerifyCodeInputField", hall.SmsCodes["13912345678"]);
			Click(bind + "SureButton");
			Wait(() => Shows("绑定成功"));
			Assert.Equal("13912345678", me.Phone);
		}
	}
}
