/*
 * Drives the hall's windows end to end, as a player would, against hall, web, download and center
 * servers running in the same process. The constructor points the client at those servers by port,
 * gives each test its own save folder and clears the static and singleton state a previous test
 * could leave behind; Dispose undoes it. Each test enters the hall through EnterHall, then clicks
 * and types by hierarchy path and waits on UI text or event counts. It then asserts on the screen
 * and on the server's account records, so a check passes only when client and server agree.
 */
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
		/// <summary>
		/// Hierarchy path prefixes joined to the rest of a path; each ends with a slash, so a
		/// suffix is appended without one, and Box is the global message box's root.
		/// </summary>
		const string Windows = "Canvas/PropWindow/", Bar = "Canvas/Middle/Bottom/", Top = "Canvas/Middle/Top/SwitchPanel/", Box = "GloblePropWindow/ShowBox/";

		readonly HallServer hall = new HallServer(0, 0, 60f);
		readonly WebServer web = new WebServer(0);
		readonly DownloadServer download;
		readonly CenterServer center;
		readonly Account me, other;
		/// <summary>
		/// A fresh folder per test instance, so settings and downloaded files saved by one test are
		/// never read by the next.
		/// </summary>
		readonly string data = Path.Combine(Path.GetTempPath(), "hall-window-test-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Taken once at construction; it anchors the server clock, the sign-in date and the play
		/// records' times.
		/// </summary>
		readonly DateTime start = DateTime.Now;
		/// <summary>
		/// Kept so Dispose can put back the album picture that the promoter test replaces.
		/// </summary>
		readonly byte[] photo = AndroidJavaObject.Photo;

		public HallWindowTests()
		{
			// Frees the client socket left by an earlier test, so the next connection reaches this
			// test's servers.
			PlatFormSocket.Free();
			// The download server is started on the web server's port, so both are reached at one
			// address.
			download = new DownloadServer(web.Port).Start();
			// The center server is handed the hall and web ports, and the client is then pointed
			// at the center, which is how the login finds the others.
			center = new CenterServer(0, hall.Port, web.Port);
			PlatFormConfig.Instance.CenterPort = center.Port;
			web.Hall = hall;
			// Redirects saved data (settings, avatars) into the per-test folder, so the settings
			// test's "restart" reads back only what this test wrote.
			Application.persistentDataPath = data;
			// A mobile-data reachability is set here and switched back to local network in
			// Dispose.
			Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			// The transition scene reads these to go to the login scene rather than a game.
			TransitionalSence.NextLevelName = "login";
			TransitionalSence.IsGame = false;
			// The server's clock follows the game's, so timed awards come due as the game runs.
			hall.Now = () => start.AddSeconds(Time.time);
			// The first hall account is the one EnterHall logs in with as player1.
			me = hall.Accounts[0];
			// A bound phone and today's sign-in keep the forced bind box and the wheel away unless a test wants them.
			me.Phone = "13800000000";
			me.LastSign = start;
			// A second account, used as the transfer target, the other side of play records and
			// the holder of a clashing phone.
			other = hall.AddAccount("player2", HNEnctryptTools.MD5Encrypt("pw2"));
			// A bind box left open by an earlier run would hold the wheel back; the logic singletons listen on the socket they were made with.
			BindPhoneWindow.IsOpen = false;
			((HNSingleton<PersonalCenter>)PersonalCenter.Instance).DestroySelf();
			((HNSingleton<BankLogic>)BankLogic.Instance).DestroySelf();
			// These singletons are destroyed so they are made again, listening on the socket this
			// test opens.
			MissionLogic.Instance.DestroySelf();
			OnlineAwardLogic.Instance.DestroySelf();
			FeatureConfig.Instance.DestroySelf();
			((HNSingleton<ShareData.UserInfoModule>)ShareData.UserInfoModule.Instance).DestroySelf();
		}

		public void Dispose()
		{
			// Reverses the constructor's and tests' global changes before the servers go down, so
			// a frame run during teardown cannot reach a closed port.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			AndroidJavaObject.Photo = photo;
			// Auto-download is stopped before the download server is disposed.
			AssetsManager.AssetAutoDown.Instance.StopAutoDown();
			PlatFormSocket.Free();
			download.Dispose();
			center.Dispose();
			web.Dispose();
			hall.Dispose();
			// Player.Reset clears the scene objects, the same step the settings test uses to mimic
			// a new run.
			Player.Reset();
			// Deletion is best-effort; a file still held open raises an IOException, which is
			// ignored so teardown finishes.
			try { Directory.Delete(data, true); } catch (IOException) { }
		}

		/// <summary>Runs frames paced in real time (sockets and HTTP are real) until the condition holds.</summary>
		static void Wait(Func<bool> condition, float seconds = 30f)
		{
			// The 5 ms sleep per frame lets real socket and HTTP replies arrive between frames;
			// the limit is 30 seconds unless a caller passes more.
			RunUntil(() => { Thread.Sleep(5); return condition(); }, seconds);
		}

		/// <summary>Clicks as a player does, a frame after the last step (a window's Start has wired its controls).</summary>
		static void Click(string path)
		{
			// The extra frame lets a window opened by the previous step run Start and wire its
			// buttons before the click lands.
			Player.Frame();
			Player.Command("click " + path);
		}

		static void Type(string path, string text)
		{
			Player.Frame();
			Player.Command("type " + path + " " + text);
		}

		/// <summary>
		/// Throws if the path has no Text component or no object, so a missing window fails loudly.
		/// </summary>
		static string Text(string path) { return Player.Target(path).GetComponent<Text>().text; }

		/// <summary>
		/// Matches only a whole quoted string in the dump, so "5000" does not match "15000".
		/// </summary>
		static bool Shows(string text) { return Player.Dump().Contains("\"" + text + "\""); }

		/// <summary>Counts the events of that id from now on.</summary>
		static Func<int> Count(HallEvent.HNHallEventID id)
		{
			// The listener closes over this local, so each returned function counts only events
			// raised after Count was called.
			int count = 0;
			EventHandleModel.EventCenter.Instance.AddEventListener(id, e => count++, true);
			return () => count;
		}

		/// <summary>Starts the program, types the account on the login screen and waits for the hall's bar.</summary>
		void EnterHall()
		{
			// Loads the transition scene, which then moves to login on its own.
			SceneManager.LoadScene("Transitional");
			// Also waits for the transition object to be gone, so typing does not race its
			// teardown.
			Wait(() => SceneManager.GetActiveScene().name == "login" && TransitionalSence.Instance == null);
			Type("Canvas/login_front/interaction/login/AccountInputField", "player1");
			Type("Canvas/login_front/interaction/login/PassInputField", "123456");
			Click("Canvas/login_front/Buttons/login/loginButton");
			// The hall counts as ready only when the scene is active, the info window exists and
			// the nickname is on screen.
			Wait(() => SceneManager.GetActiveScene().name == "Hall" && PersonInfoWindow.Instance != null && Shows("player1"));
		}

		[Fact]
		public void BankStoresWithdrawsAndTransfersAndTheBarFollows()
		{
			// Sets the account before login, so the client's first bank read already sees 5000 and
			// the custom bank password.
			me.Bank = 5000;
			me.BankPass = HNEnctryptTools.MD5Encrypt("bankpw");
			EnterHall();
			const string bank = Windows + "BankWindow(Clone)/BG/", tab = bank + "content/Tab/";
			Func<int> opened = Count(HallEvent.HNHallEventID.Bank_Open_Event);
			Click(Bar + "SwitchPanel/Bank");
			// Waits for the open event, since the window is filled from the server's answer.
			Wait(() => opened() > 0);
			Assert.Equal("5000", Text(tab + "InfoPanel/bank/BankNum"));

			Click(bank + "ButtonTab/BankButton");
			Click(tab + "BankPanel/Operate/TogglePanel/SelecStore");
			// An amount typed and cleared is no amount.
			Type(tab + "BankPanel/StorePanel/StoreNum/InputField", "20000");
			Type(tab + "BankPanel/StorePanel/StoreNum/InputField", "");
			Click(tab + "BankPanel/StorePanel/Button/sure");
			Wait(() => Shows("请输入存入金额!"));
			Type(tab + "BankPanel/StorePanel/StoreNum/InputField", "1000");
			Click(tab + "BankPanel/StorePanel/Button/sure");
			Wait(() => Shows("存款成功"));
			// Gold starts at 10000; storing 1000 leaves 9000 on the bar and raises the bank from
			// 5000 to 6000, checked after the box is closed.
			Assert.Equal("9000", Text(Bar + "PersionInfo/Gold/GoldNum"));
			Click(Box + "SureButton");
			Assert.Equal("6000", Text(tab + "InfoPanel/bank/BankNum"));

			Click(bank + "ButtonTab/BankButton");
			Type(tab + "BankPanel/DrawPanel/DrawNum/InputField", "500");
			Type(tab + "BankPanel/DrawPanel/PassWord/InputField", "bad");
			Click(tab + "BankPanel/DrawPanel/Button/sure");
			// A wrong bank password gives the error box and moves nothing.
			Wait(() => Shows("错误密码"));
			Click(Box + "SureButton");
			Click(bank + "ButtonTab/BankButton");
			Type(tab + "BankPanel/DrawPanel/DrawNum/InputField", "500");
			Type(tab + "BankPanel/DrawPanel/PassWord/InputField", "bankpw");
			Click(tab + "BankPanel/DrawPanel/Button/sure");
			Wait(() => Shows("取款成功"));
			// With the right password, withdrawing 500 raises gold from 9000 to 9500 and leaves
			// the bank at 5500.
			Assert.Equal("9500", Text(Bar + "PersionInfo/Gold/GoldNum"));
			Click(Box + "SureButton");
			// Back on the draw panel, a confirm with the fields left empty withdraws nothing.
			Click(bank + "ButtonTab/BankButton");
			Click(tab + "BankPanel/DrawPanel/Button/sure");
			Wait(() => Shows("请输入取出金额!"));

			Click(bank + "ButtonTab/DonateButton");
			// Typing the target's user id makes the client look the user up; the nickname shown
			// confirms the lookup before the amount goes in.
			Type(tab + "DonatePanel/Target/InputField", other.UserID.ToString());
			Wait(() => Shows("昵称:(player2)"));
			Type(tab + "DonatePanel/DonateNum/InputField", "300");
			Type(tab + "DonatePanel/Password/InputField", "bankpw");
			Click(tab + "DonatePanel/Button/sure");
			// The first confirm only opens a box naming the target; money moves after its
			// SureButton is clicked.
			Assert.Contains("目标用户:昵称:player2(ID:" + other.UserID + ")", Text(Box + "Content"));
			Click(Box + "SureButton");
			// 5500 minus the 300 sent gives 5200, and the second box is the arrival notice.
			Wait(() => Text(tab + "InfoPanel/bank/BankNum") == "5200");
			Assert.StartsWith("到账通知,您已经给用户player2", Text(Box + "Content"));
			// The receiver's bank had nothing, so it holds exactly the 300 sent.
			Assert.Equal(300, other.Bank);
		}

		[Fact]
		public void TheSignInWheelStopsOnTheServersRewardAndTheMoneyFollowsOncePerDay()
		{
			// Clearing the last sign-in makes the check report that today's sign is not done, so
			// the wheel window opens.
			me.LastSign = default;
			EnterHall();
			const string wheel = Windows + "HallRotate(Clone)/";
			// The wheel is opened by the hall itself, so the test waits for its start button.
			Wait(() => Player.Target(wheel + "BarPanel/ball/StartButton") != null);
			Func<int> signed = Count(HallEvent.HNHallEventID.Hall_SignResult_Event);
			Click(wheel + "BarPanel/ball/StartButton");
			// A slow last turn of the wheel can take a couple of minutes of game time.
			RunUntil(() => signed() > 0, 300f);
			Wait(() => Shows("恭喜您中了" + HallServer.SignMoney + "游戏币"));
			// The pointer's slot (30 slots of 12 degrees) lies in the segment whose label is the reward.
			int[] weights = { 1, 6, 2, 4, 3, 4, 6, 4 };
			// The wheel's angle is turned into a pointer slot of 12 degrees: z = 264 gives (360 -
			// 264) / 12 = 8, and the final % 30 folds 360 back to slot 0.
			int slot = (int)((360f - Player.Target(wheel + "Rotate").transform.localEulerAngles.z) % 360f / 12f) % 30, segment = 0;
			// Walks the running sum until it passes the slot: for slot 8 the sums are 1, 7, 9, so
			// the loop stops at segment 2, which covers slots 7 and 8.
			for (int sum = weights[0]; slot >= sum; sum += weights[++segment]) { }
			Assert.Equal(HallServer.SignMoney.ToString(), Text(wheel + "Rotate/Odds/" + segment));
			// The bar is updated from the sign result; the server's account gets the same sum.
			Wait(() => Text(Bar + "PersionInfo/Gold/GoldNum") == (10000 + HallServer.SignMoney).ToString());
			Assert.Equal(10000 + HallServer.SignMoney, me.Money);

			// Back in the hall the same day the check finds the sign done: no wheel.
			Func<int> checks = Count(HallEvent.HNHallEventID.Hall_SignCheckResult_Event);
			// Reloading the hall scene runs the sign check again; one frame after its answer, no
			// wheel may exist.
			SceneManager.LoadScene("Hall");
			Wait(() => checks() > 0);
			Player.Frame();
			Assert.Null(GameObject.Find("HallRotate(Clone)"));
		}

		[Fact]
		public void RankShowsTheTopTwentyAndTheOwnRow()
		{
			// 25 richer accounts with banks from 20000 to 44000, all above player1.
			for (int i = 0; i < 25; i++) hall.AddAccount("rich" + i, "x").Bank = 20000 + i * 1000;
			EnterHall();
			const string rank = Windows + "RankWindow(Clone)/bg/";
			Click(Bar + "SwitchPanel/Rank");
			Wait(() => Shows("rich5"));
			RankItem[] rows = Player.Target(rank + "RankPanel/ScrollView/Viewport/Content").GetComponentsInChildren<RankItem>();
			// The list holds 20 rows, so the five poorest of the rich accounts and player1 stay
			// off it.
			Assert.Equal(20, rows.Length);
			// rich24 tops the list at 54000, which is 10000 above its bank of 44000.
			Assert.Equal(new[] { "rich24", "54000", "1" }, new[] { rows[0].NickNameText.text, rows[0].GoldNumText.text, rows[0].RankIdText.text });
			Assert.Equal("rich5", rows[19].NickNameText.text);
			// player1 ranks below every listed row, so its own row shows 20+ rather than a number.
			Assert.Equal(new[] { "player1", "10000", "20+" }, new[] { Text(rank + "MyRankItem/NickName"), Text(rank + "MyRankItem/GoldNum"), Text(rank + "MyRankItem/RankId") });
		}

		[Fact]
		public void TheOnlineAwardCountsDownThenPaysWithFlyingCoins()
		{
			EnterHall();
			const string online = Windows + "OnLineWindow(Clone)/WindowPanel/";
			Click(Top + "Task");
			// The window is ready when it shows the award's sum.
			Wait(() => Text(online + "Content/WaitingPanel/GoldNum") == HallServer.OnlineMoney.ToString());
			Player.RunFor(2f);
			// Two seconds in, the countdown reads 00:09:5x, so it runs down from just under ten
			// minutes in game time.
			Assert.StartsWith("00:09:5", Text(online + "Content/WaitingPanel/TimeCount"));
			// Waits in game time up to the award's duration plus a minute for the claim button to
			// show.
			RunUntil(() => Player.Target(online + "Content/GetButton").activeInHierarchy, HallServer.OnlineSeconds + 60);
			Click(online + "Content/GetButton");
			// The ninth coin's animation object showing proves the flying-coin effect ran before
			// the bar changed.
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
			// BGM3 is the selected tune before anything is saved.
			Assert.True(Player.Target(set + "Select/BGM3").GetComponent<Toggle>().isOn);
			Type(set + "music/Slider", "0.3");
			Type(set + "Sound/Slider", "0.6");
			Click(set + "Select/BGM1");
			// Slider and toggle changes apply at once to the audio manager's source, before any
			// restart.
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
			// A past round where player1 won 30 from player2, with start as its time.
			hall.Records.Add(new PlayRecord { NameID = (uint)GameList.百人牛牛, Password = "654321", Users = new[] { me.UserID, other.UserID }, Scores = new[] { 30, -30 }, Time = start });
			HNPlugin.HNSocialManager.Shares.Clear();
			AndroidJavaObject.Calls.Clear();
			EnterHall();
			const string item = Windows + "Record(Clone)/bg/recordListPanel/Scroll View/Viewport/Content/RecordItem(Clone)/";
			Click(Bar + "SwitchPanel/RecordBtn");
			Wait(() => Shows("654321"));
			// The expected time is start's UTC clock value, formatted the default way.
			Assert.Equal(new[] { "player1", "30", ((int)GameList.百人牛牛).ToString(), DateTime.FromFileTimeUtc(start.ToFileTimeUtc()).ToString() },
				new[] { Text(item + "bg/NickName"), Text(item + "bg/Score"), Text(item + "bg/NameID"), Text(item + "bg/Time") });
			// Clicking the item opens its detail panel, where the first detail row is the other
			// player.
			Click(item.TrimEnd('/'));
			Assert.Equal(new[] { "player2", "-30" }, new[] { Text(item + "RecordDetailPanel/DetailItem1/Name"), Text(item + "RecordDetailPanel/DetailItem1/Score") });

			// A later round shows when the window is opened again.
			Click(Windows + "Record(Clone)/bg/returnBtn");
			// Waits for the window to hide, so the next open asks the server again.
			Wait(() => !Player.Target(Windows + "Record(Clone)").activeSelf);
			hall.Records.Add(new PlayRecord { NameID = (uint)GameList.百人牛牛, Password = "112233", Users = new[] { other.UserID, me.UserID }, Scores = new[] { 50, -50 }, Time = start });
			Click(Bar + "SwitchPanel/RecordBtn");
			// The newer round is shown first in the first item, with player2 the winner this time.
			Wait(() => Text(item + "bg/DeskNo") == "112233");
			Assert.Equal(new[] { "player2", "50" }, new[] { Text(item + "bg/NickName"), Text(item + "bg/Score") });
			Click(item.TrimEnd('/'));
			Assert.Equal(new[] { "player1", "-50" }, new[] { Text(item + "RecordDetailPanel/DetailItem1/Name"), Text(item + "RecordDetailPanel/DetailItem1/Score") });

			// The login scene's end asked the web server for the service numbers.
			Wait(() => FeatureConfig.Instance.CustomTel != "400000000");
			Click(Top + "Customer");
			Click(Windows + "CustomerWindow(Clone)/TipWindow/Phone");
			Click(Windows + "CustomerWindow(Clone)/TipWindow/Email");
			// The phone and email buttons each make a callUtil device call; spaces mark the empty
			// fields.
			Assert.Contains("callUtil 0 4008001234  ", AndroidJavaObject.Calls);
			Assert.Contains("callUtil 2  service@127.0.0.1 ", AndroidJavaObject.Calls);

			Click(Bar + "SwitchPanel/share");
			// Sharing records one entry of title and link joined by a bar.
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
			// The shop list comes from the server, so the test waits for the first item's label.
			Wait(() => Shows("60000 金币"));
			Assert.Contains("\"6 钻石\"", Player.Dump(pay + "shopPanel"));
			Click(pay + "shopPanel/ScrollView/Viewport/Content/GoldShopItem(Clone)/BuyButton");
			Wait(() => AndroidJavaObject.Calls.Exists(c => c.StartsWith("weiXinPay ")));
			// Buying makes exactly one order on the web server before the device pay call.
			PayOrder order = Assert.Single(web.Orders);
			Assert.Equal(new[] { "player1", "微信支付" }, new[] { order.UserName, order.PayType });
			Assert.Equal(1, order.Good.ID);
			// The device call carries the order id, the price 6 and the pay page under the web
			// root.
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
			// The card details reach the web server once, as account, card number and password.
			Assert.Equal(new[] { "player1 88880001 123456" }, web.CardPays);
			// The money shown and the account stay at 10000 after the refusal.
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
			// The profile shows id, login name, nickname, gold, jewels and the bound phone from
			// the account.
			Assert.Equal(new[] { me.UserID.ToString(), "player1", "player1", "10000", "7", "13800000000" },
				new[] { Text(centre + "LeftPanel/UserId"), Text(right + "loginName/loginName"), Text(right + "nick/NickName"), Text(right + "Gold/GoldNum"), Text(right + "Diamonds/Diamonds"), Text(right + "phone/phoneNum") });

			// A preset head is uploaded; the server gives it a new logo id and the file is kept.
			Click(centre + "userHeadList/Viewport/Content/userHeadTemplate(Clone)");
			Wait(() => Shows("上传成功!"));
			// The server gives the upload logo id 2, and the client's own copy follows.
			Assert.Equal(2, me.LogoID);
			Assert.Equal(2, ShareData.PersonalData.Instance.UserInfo.LogoID);
			// The image the web server holds and the file saved in the per-test folder must be the
			// same bytes.
			Assert.Equal(web.Images["users/" + me.UserID + "_2.png"], File.ReadAllBytes(Path.Combine(data, me.UserID + "_2.png")));

			Click(right + "password/ModifyButton");
			const string modify = Windows + "ModifyPassWindow(Clone)/bg/";
			Type(modify + "InputPanel/OldPassInputField", "123456");
			Type(modify + "InputPanel/NewPassInputField", "654321");
			Type(modify + "InputPanel/SurePassInputField", "654321");
			Click(modify + "SureButton");
			Wait(() => Shows("修改密码成功"));
			// The account keeps the new password as its MD5 hash.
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
			// Waits for the server to issue a code and for the please-wait tip to go, so the field
			// is filled with a real code.
			Wait(() => hall.SmsCodes.ContainsKey("13912345678") && !Shows("正在获取验证码，请稍后..."));
			// The code is read straight from the server's table, as a phone would receive it.
			Type(bind + "InputPanel/VerifyCodeInputField", hall.SmsCodes["13912345678"]);
			Click(bind + "SureButton");
			Wait(() => Shows("绑定成功"));
			Assert.Equal("13912345678", me.Phone);
		}

		[Fact]
		public void TheForcedBindBoxBindsOnlyWithTheRequestedCodeAndSaysSoWhenTheServerRefuses()
		{
			me.Phone = null;
			EnterHall();
			const string bind = Windows + "BindPhoneWindow(Clone)/bg/";
			// The hall opens the bind box by itself when no phone is bound.
			Wait(() => Shows("获取校验码"));
			Type(bind + "InputPanel/PhoneInputField", "13912345678");
			// A code never requested is refused by the client, and the phone stays empty.
			Type(bind + "InputPanel/VerifyCodeInputField", "123456");
			Click(bind + "SureButton");
			Wait(() => Shows("验证码输入错误，请重新输入!"));
			Assert.Null(me.Phone);

			Click(bind + "InputPanel/GetCodeButton");
			Wait(() => hall.SmsCodes.ContainsKey("13912345678") && !Shows("正在获取验证码，请稍后..."));
			Type(bind + "InputPanel/VerifyCodeInputField", hall.SmsCodes["13912345678"]);
			// The server refuses a phone another account has bound, and the box says so.
			other.Phone = "13912345678";
			Click(bind + "SureButton");
			Wait(() => Shows("绑定失败"));
			Assert.Null(me.Phone);
			// The refusal also leaves the client's bind flag unset.
			Assert.False(ShareData.PersonalData.Instance.HallInfo.IsBindMobile);
			other.Phone = null;
			Click(bind + "SureButton");
			Wait(() => Shows("绑定成功"));
			Assert.Equal("13912345678", me.Phone);
		}

		[Fact]
		public void PrizesAreListedOneIsExchangedForTicketsAndTheHistoryShowsIt()
		{
			EnterHall();
			const string prizes = Windows + "ExchangeWindow(Clone)/";
			Click(Top + "Exchange");
			Wait(() => Shows("话费10元") && Shows("充电宝"));
			// The ticket count starts at 200; the first prize costs 100.
			Assert.Equal("200", Text(prizes + "Top/Ticket/bg/TicketNum"));
			Click(prizes + "GoodListScrollView/Viewport/Content/PrizeItem");
			Assert.Equal(new[] { "话费10元", "100" }, new[] { Text(prizes + "ExchangePanel/Name"), Text(prizes + "ExchangePanel/Cost") });
			Click(prizes + "ExchangePanel/SureButton");
			Wait(() => Shows("兑换成功"));
			Assert.Equal("100", Text(prizes + "Top/Ticket/bg/TicketNum"));
			// After the exchange both the account's tickets and the prize's stock drop: tickets
			// 200 to 100, stock to 9.
			Assert.Equal((100, 9L), (me.Tickets, web.Prizes[0].Num));

			Click(prizes + "Top/ReturnButton");
			Click(prizes + "TabPanel/HistoryButton");
			// The history is filled from the server, so the test waits for an item before reading
			// it.
			Wait(() => Player.Dump(prizes + "HistoryScrollView").Contains("HistoryItem(Clone)"));
			Assert.Equal("话费10元", Text(prizes + "HistoryScrollView/Viewport/Content/HistoryItem(Clone)/Name"));
		}

		[Fact]
		public void ThePromoterFormChecksItsFieldsThenTheApplicationIsSubmittedAndShownAsUnderReview()
		{
			EnterHall();
			const string spread = Windows + "SpeadWindow(Clone)/bg/", page = spread + "page1/", photos = spread + "page2/PhoneImage/";
			Click(Top + "SpreadButton");
			Wait(() => Shows("请您认真填写推广员信息"));
			Type(page + "RealName/InputField", "张三");
			// The form is checked field by field: this 17-character id fails first, while the
			// other fields would also fail later.
			Type(page + "IDCardNo/InputField", "11010119900307123");
			Type(page + "phoneNum/InputField", "1391234567");
			Type(page + "BankName/InputField", "工商银行");
			Type(page + "BankNo/InputField", "622202123456789");
			Type(page + "Address/InputField", "北京市");
			Click(spread + "Bottom/SureButton");
			Wait(() => Shows("身份证号码输入有误！"));
			// Each fix moves the error to the next field in order: id, phone, bank card, then the
			// photos.
			Type(page + "IDCardNo/InputField", "11010119900307123X");
			Click(spread + "Bottom/SureButton");
			Wait(() => Shows("手机号码输入有误！"));
			Type(page + "phoneNum/InputField", "13912345678");
			Click(spread + "Bottom/SureButton");
			Wait(() => Shows("银行卡号输入有误！"));
			Type(page + "BankNo/InputField", "6222021234567890");
			Click(spread + "Bottom/SureButton");
			Wait(() => Shows("请上传身份证正面照！"));

			// The device's album gives a different picture for each side.
			Click(photos + "front/uploadingButton");
			Wait(() => Shows("成功上传图片"));
			// A 200 by 100 picture replaces the album's, so the reverse side can be told from the
			// front by its height.
			AndroidJavaObject.Photo = new Texture2D(200, 100).EncodeToPNG();
			Click(photos + "reverse/uploadingButton");
			// Waits for the reverse side's image to become the new picture.
			Wait(() => Player.Target(photos + "reverse/Image").GetComponent<Image>().sprite?.texture.height == 100);
			Click(spread + "Bottom/SureButton");
			Wait(() => Shows("申请已提交，请等待审核"));
			// The server holds the application under the user's id.
			Spreader applied = web.Spreaders[me.UserID];
			Assert.Equal(new[] { "张三", "11010119900307123X", "6222021234567890" }, new[] { applied.RealName, applied.IDCard, applied.BankNo });

			// Back in the hall the window shows the application under review with both photos from the server.
			SceneManager.LoadScene("Hall");
			// Reloading the hall makes the window read the application from the server instead of
			// keeping it in memory.
			Wait(() => PersonInfoWindow.Instance != null && Shows("player1"));
			Click(Top + "SpreadButton");
			Wait(() => Shows("正在审核中..."));
			// Under review, the submit button is hidden and the fields show the stored values.
			Assert.False(Player.Target(spread + "Bottom/SureButton").activeSelf);
			Assert.Equal("张三", Player.Target(page + "RealName/InputField").GetComponent<InputField>().text);
			Wait(() => Player.Target(photos + "reverse/Image").GetComponent<Image>().sprite?.texture.height == 100);
			// The front photo loads from the server with height 200, so the two sides were not
			// swapped.
			Wait(() => Player.Target(photos + "front/Image").GetComponent<Image>().sprite?.texture.height == 200);
		}

		[Fact]
		public void TheCoinJewelWindowClampsTheAmountAndTheCountsFollowBothWays()
		{
			EnterHall();
			const string ex = Windows + "MnyExWidnow(Clone)/BG/";
			Click(Bar + "PersionInfo/Gold");
			Player.Frame();
			Assert.Equal(new[] { "10000", "0" }, new[] { Text(ex + "MoneyAndJewel/Money/Count"), Text(ex + "MoneyAndJewel/Jewel/Count") });
			Type(ex + "Exchange/MoneyInput/InputField", "50000");
			// An amount above the 10000 gold held is clamped to 10000 as it is typed.
			Assert.Equal("10000", Player.Target(ex + "Exchange/MoneyInput/InputField").GetComponent<InputField>().text);
			Type(ex + "Exchange/MoneyInput/InputField", "1500");
			Click(ex + "Exchange/exchBtn");
			// 1500 coins buy 15 jewels, 100 coins each, leaving 8500 in both the window and the
			// bar.
			Wait(() => Text(ex + "MoneyAndJewel/Jewel/Count") == "15");
			Assert.Equal(new[] { "8500", "8500" }, new[] { Text(ex + "MoneyAndJewel/Money/Count"), Text(Bar + "PersionInfo/Gold/GoldNum") });

			// The jewels just bought are the limit the other way.
			Click(ex + "Exchange/reverseBtn");
			Type(ex + "Exchange/MoneyInput/InputField", "20");
			// Reversed, the limit is the 15 jewels held, so 20 becomes 15.
			Assert.Equal("15", Player.Target(ex + "Exchange/MoneyInput/InputField").GetComponent<InputField>().text);
			Type(ex + "Exchange/MoneyInput/InputField", "-3");
			// A negative amount is clamped to 0.
			Assert.Equal("0", Player.Target(ex + "Exchange/MoneyInput/InputField").GetComponent<InputField>().text);
			Type(ex + "Exchange/MoneyInput/InputField", "5");
			Click(ex + "Exchange/exchBtn");
			// Turning 5 jewels back gives 500 coins: 8500 + 500 = 9000, jewels 15 - 5 = 10, and
			// the field is cleared to 0.
			Wait(() => Text(ex + "MoneyAndJewel/Jewel/Count") == "10");
			Assert.Equal(new[] { "9000", "0", "9000" }, new[] { Text(ex + "MoneyAndJewel/Money/Count"), Player.Target(ex + "Exchange/MoneyInput/InputField").GetComponent<InputField>().text, Text(Bar + "PersionInfo/Gold/GoldNum") });
			// The server's account agrees with what the window shows.
			Assert.Equal((9000L, 10), (me.Money, me.Jewels));
		}

		[Fact]
		public void TheAwardsWindowShowsTheBoxRewardsAndEachIsClaimed()
		{
			EnterHall();
			const string awards = Windows + "AllAwardWindow(Clone)/WindowPanel/Content/AwardPanel/";
			Click(Bar + "PersionInfo/Award");
			// Waits until the three reward sums are all shown, so every row is filled.
			Wait(() => Shows(HallServer.FirstRegMoney.ToString()) && Shows(HallServer.BindPhoneMoney.ToString()) && Shows(HallServer.ShareMoney.ToString()));
			Assert.Equal(HallServer.FirstRegMoney.ToString(), Text(awards + "FirstReg/Amount"));
			// One flag guards every claim until its answer, whose tip shows after the last one's has gone.
			void Claim(string award)
			{
				Wait(() => !Shows("领取奖励完成"));
				Click(awards + award + "/Hook");
				Wait(() => Shows("领取奖励完成"));
			}
			Claim("FirstReg");
			Claim("BindPhone");
			Assert.Equal(10000 + HallServer.FirstRegMoney + HallServer.BindPhoneMoney, me.Money);
			Claim("Shared");
			Assert.Equal(10000 + HallServer.FirstRegMoney + HallServer.BindPhoneMoney + HallServer.ShareMoney, me.Money);
			// A reward already taken is refused.
			Click(awards + "FirstReg/Hook");
			Wait(() => Shows("领取奖励失败"));
		}

		[Fact]
		public void AnOnlineClaimStillPendingWhenTheAwardsWindowClosesLeavesClaimsOpenOnReopening()
		{
			EnterHall();
			const string window = Windows + "AllAwardWindow(Clone)/WindowPanel/";
			Func<int> answered = Count(HallEvent.HNHallEventID.Hall_OnLineAwardDoResult_Event);
			Click(Bar + "PersionInfo/Award");
			Wait(() => Shows(HallServer.FirstRegMoney.ToString()));
			// The server answers the claim only after the window has closed.
			Func<DateTime> now = hall.Now;
			using (ManualResetEventSlim answer = new ManualResetEventSlim())
			{
				// The server's next reading of the clock blocks until answer is set, holding back
				// the claim's answer.
				hall.Now = () => { answer.Wait(); return now(); };
				Click(window + "Content/AwardPanel/Online/Hook");
				Click(window + "CloseButton");
				// One second of frames with the window closed and the answer still held.
				Player.RunFor(1f);
				// The clock is put back before the release, so only the call already held waits on
				// the event.
				hall.Now = now;
				answer.Set();
				// Exactly one answer arrives, after the window has gone.
				Wait(() => answered() == 1);
			}
			// Reopening and claiming again must give a second answer, so the late answer did not
			// leave claims blocked.
			Click(Bar + "PersionInfo/Award");
			Click(window + "Content/AwardPanel/Online/Hook");
			Wait(() => answered() == 2);
		}

		[Fact]
		public void NoticesTickTheListShowsOneFamilyNoticesOpenAndAPushedNoticeJoinsTheTicker()
		{
			web.AddFamily("家族公告", "本周家族赛周六晚八点开始。");
			EnterHall();
			const string ticker = "Canvas/Middle/SysNotice/notice";
			// The ticker first shows the web server's first notice.
			Wait(() => Text(ticker) == web.Notices[0].Content);

			const string list = Windows + "SysNoticePanel(Clone)/bg/noticePanel/";
			Click(Top + "SysNoticeButton");
			// The list item shows the title and the added date.
			Assert.Equal(new[] { "欢迎", "2017-01-01" }, new[] { Text(list + "Viewport/ItemParent/NoticeItem(Clone)/Title"), Text(list + "Viewport/ItemParent/NoticeItem(Clone)/addTime") });
			Click(list + "Viewport/ItemParent/NoticeItem(Clone)");
			Assert.Equal(web.Notices[0].Content, Text(list + "NoticeContent/content"));

			const string family = Windows + "HallFamilyWindow(Clone)/noticePanel/Viewport/ItemParent/FamilyNoticeItem(Clone)";
			Click(Bar + "PersionInfo/Family");
			Wait(() => Shows("家族公告"));
			// Waits for the family notice's icon to load from the server, 64 pixels wide.
			Wait(() => Player.Target(family + "/IconPanel/icon").GetComponent<RawImage>().texture?.width == 64);
			Click(family);
			Assert.Equal("本周家族赛周六晚八点开始。", Text(Box + "Content"));

			// A notice the hall server pushes scrolls by once the one on show has passed.
			RealSysNoticeControl notices = HallUIControl.Instance.realSysNotice;
			// The server pushes a notice as if an operator had typed it, with no room servers.
			Server.Program.Operate("今晚十点停机维护", hall, new RoomServer[0], null);
			// The pushed notice is first queued behind the one on show.
			Wait(() => notices.message.Count > 0);
			// It comes onto the ticker only after the current notice has scrolled by, so the wait
			// runs up to 120 seconds.
			RunUntil(() => Text(ticker) == "今晚十点停机维护", 120f);
		}

		[Fact]
		public void TheBankRefusesTooMuchChangesItsPasswordAndTransfersByNickname()
		{
			me.Bank = 1000;
			EnterHall();
			const string bank = Windows + "BankWindow(Clone)/BG/", tab = bank + "content/Tab/";
			Func<int> opened = Count(HallEvent.HNHallEventID.Bank_Open_Event);
			Click(Bar + "SwitchPanel/Bank");
			Wait(() => opened() > 0);
			Click(bank + "ButtonTab/BankButton");
			Click(tab + "BankPanel/Operate/TogglePanel/SelecStore");
			Type(tab + "BankPanel/StorePanel/StoreNum/InputField", "20000");
			Click(tab + "BankPanel/StorePanel/Button/sure");
			// Storing 20000 with 10000 gold is refused by the client.
			Wait(() => Shows("金币不足!"));
			Click(tab + "BankPanel/Operate/TogglePanel/SelectDraw");
			Type(tab + "BankPanel/DrawPanel/DrawNum/InputField", "5000");
			Type(tab + "BankPanel/DrawPanel/PassWord/InputField", "123456");
			Click(tab + "BankPanel/DrawPanel/Button/sure");
			// Withdrawing 5000 from a bank of 1000 is refused with a box that must be closed.
			Wait(() => Shows("余额不足"));
			Click(Box + "SureButton");

			// The bank password starts as the login password.
			Click(bank + "ButtonTab/BankButton");
			Click(tab + "BankPanel/Operate/TogglePanel/SelecMotifyPsd");
			Type(tab + "BankPanel/MotifyPsdPanel/OldPsd/InputField", "bad");
			Type(tab + "BankPanel/MotifyPsdPanel/newPsd/InputField", "safe99");
			Click(tab + "BankPanel/MotifyPsdPanel/Button/sure");
			// A wrong old password is refused, and the bank password stays unchanged.
			Wait(() => Shows("修改银行密码失败，旧银行不正确！"));
			Type(tab + "BankPanel/MotifyPsdPanel/OldPsd/InputField", "123456");
			Type(tab + "BankPanel/MotifyPsdPanel/newPsd/InputField", "safe99");
			Click(tab + "BankPanel/MotifyPsdPanel/Button/sure");
			Wait(() => Shows("修改银行密码成功！请妥善保管新密码。"));
			Assert.Equal(HNEnctryptTools.MD5Encrypt("safe99"), me.BankPass);

			Click(bank + "ButtonTab/DonateButton");
			// Switching to nickname changes the target field's title and makes the lookup show the
			// user id.
			Click(tab + "DonatePanel/SelectType/SelectNickName");
			Assert.Equal("对方昵称:", Text(tab + "DonatePanel/Target/Title"));
			Type(tab + "DonatePanel/Target/InputField", "player2");
			Wait(() => Shows("Uid:(" + other.UserID + ")"));
			Type(tab + "DonatePanel/DonateNum/InputField", "400");
			Type(tab + "DonatePanel/Password/InputField", "safe99");
			Click(tab + "DonatePanel/Button/sure");
			Click(Box + "SureButton");
			// 1000 minus the 400 sent leaves 600, and the receiver holds 400.
			Wait(() => Text(tab + "InfoPanel/bank/BankNum") == "600");
			Assert.Equal(400, other.Bank);
		}

		[Fact]
		public void TheExchangeWindowStillFollowsAfterItWasClosedAndOpenedAgain()
		{
			EnterHall();
			const string ex = Windows + "MnyExWidnow(Clone)/BG/";
			Click(Bar + "PersionInfo/Gold");
			// Closing and reopening the window must keep it following the server's answers.
			Click(ex + "closeBtn");
			Click(Bar + "PersionInfo/Gold");
			Type(ex + "Exchange/MoneyInput/InputField", "300");
			Click(ex + "Exchange/exchBtn");
			// 300 coins buy 3 jewels and leave 9700.
			Wait(() => Text(ex + "MoneyAndJewel/Jewel/Count") == "3");
			Assert.Equal("9700", Text(ex + "MoneyAndJewel/Money/Count"));
		}

		[Fact]
		public void AnOrderATestMarksPaidIsCreditedAfterTheDeviceReportsSuccess()
		{
			AndroidJavaObject.Calls.Clear();
			EnterHall();
			const string pay = Windows + "payWindow(Clone)/bg/";
			Click(Bar + "SwitchPanel/Recharge");
			Click(pay + "payTypeSelect/aliPay");
			Wait(() => Shows("60000 金币"));
			Click(pay + "shopPanel/ScrollView/Viewport/Content/GoldShopItem(Clone)/BuyButton");
			Wait(() => AndroidJavaObject.Calls.Exists(c => c.StartsWith("aliPay ")));
			// The order is marked paid on the server before the device reports success, so the
			// client's check finds it paid.
			web.Orders[0].Paid = true;
			// Sends the device's pay result to the client as the platform would.
			AndroidJavaObject.SendToUnity("AndroidPlatformUtil", "PayResult", "Success");
			Wait(() => Shows("充值成功"));
			// The bought item adds 60000 to the 10000 held, giving 70000 on the bar, in the window
			// and on the account.
			Wait(() => Text(Bar + "PersionInfo/Gold/GoldNum") == "70000");
			Assert.Equal("70000", Text(pay + "money"));
			Assert.Equal(70000, me.Money);
		}
	}
}
