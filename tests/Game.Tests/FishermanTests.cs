/*
 * Drives the 渔夫码头 client through its fish game against a room server in the same process, with a
 * FishermanGame as the server-side game. The local player is already logged in and seated at desk
 * 0 seat 0 by the base. Each test tunes the server game, then calls Join to load the scene and
 * wait for the station. Tests shoot by tapping, use the table UI by clicking, and bring other
 * players in on RawUser sockets. They check the client's objects against the hall accounts and the
 * server game's state. Dispose restores the scene statics before the base frees sockets and
 * servers, so every test begins like a fresh launch. Beyond the shared fish tests, it covers this
 * game's coin pillar and a special fish caught through the super user's list.
 */
using System;
using System.Linq;
using ClientPlat;
using GameAdapter;
using Fisherman;
using Server;
using Tools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameConfig = Fisherman.GameConfig;

namespace Game.Tests
{
	/// <summary>Fisherman (渔夫码头) at a desk of the stand-in room server.</summary>
	public class FishermanTests : FishTest
	{
		/// <summary>
		/// GameList.渔夫码头 gives the name ID that becomes the room's uNameID, selects the asset
		/// bundle and names the scene opened by LoadScene.
		/// </summary>
		public FishermanTests() : base((uint)GameList.渔夫码头, new FishermanGame()) { }

		public override void Dispose()
		{
			// The implicit bool test leaves ClearData out when no manager is alive, as in tests
			// whose scene never loaded.
			if (FishGameManager.instance) FishGameManager.instance.ClearData();
			GameLogicTable.Instance.DestroySelf();
			// The statics the next start waits for, as a fresh start has them.
			FishGameScene.sceneKind = -1;
			// The base runs last: it frees the room socket, closes raw sockets and disposes both
			// servers.
			base.Dispose();
		}

		/// <summary>Loads the scene and waits for the station and the own platform.</summary>
		ShootPlatform Join()
		{
			LoadScene();
			// Dispose left sceneKind at -1, so a value of 0 or more shows this scene has its
			// station. Platform 0 is the local seat. The further 0.1 s lets the following frames
			// settle.
			RunUntil(() => FishGameScene.sceneKind >= 0 && FishGameUI.instance != null && FishGameUI.instance.platforms[0].gameObject.activeSelf);
			RunFor(0.1f);
			return FishGameUI.instance.platforms[0];
		}

		[Fact]
		public void EnterSetsUpThePlatformsFromTheStationAndShowsOtherPlayersCannons()
		{
			// Setting the range and seating seat 2 before Join puts both into the station the
			// scene receives.
			game.MinMultiple = 20;
			game.MaxMultiple = 500;
			Sit(2);
			ShootPlatform mine = Join();
			Assert.Equal((20, 500), (ShootPlatform.minMul, ShootPlatform.maxMul));
			Assert.Equal("10000", mine.moneyLabel.text);
			Assert.True(FishManager.fishSpeedConfig.All(s => s == 3));
			Assert.True(mine.connon.selfPlayer);
			ShootPlatform other = FishGameUI.instance.platforms[2];
			Assert.True(other.gameObject.activeSelf);
			Assert.NotNull(other.connon);
			Assert.False(other.connon.selfPlayer);
			Assert.Empty(Player.Errors);
		}

		/// <summary>The first living fish the server sent, once on the screen.</summary>
		Fish AFish()
		{
			Fish fish = null;
			// GetFishById is null for fish the client has not made yet or has removed. The check
			// |x| < 8 skips fish still far out at their trace's start.
			RunUntil(() => (fish = game.FishIds(0).Select(id => FishManager.instance.GetFishById(id)).FirstOrDefault(f => f != null && Mathf.Abs(f.transform.position.x) < 8f)) != null);
			return fish;
		}

		[Fact]
		public void FishSwimOnTheirTracesAndEachFormationComesWithASceneSwitch()
		{
			// Formations appear only with a nonzero SceneSeconds, since the base sets 0. The loop
			// then collects five formations with distinct names.
			game.SceneSeconds = 0.2f;
			game.ArraySeconds = 3.5f;
			Join();
			Fish fish = AFish();
			Vector3 start = fish.transform.position;
			RunFor(0.2f);
			Assert.NotEqual(start, fish.transform.position);

			System.Collections.Generic.HashSet<string> formations = new System.Collections.Generic.HashSet<string>();
			while (formations.Count < 5)
			{
				FishArrayBase array = null;
				// Names already seen are skipped, so a formation left over from the last round is
				// not counted again.
				RunUntil(() => (array = FishGameScene.instance.fishList.GetComponentsInChildren<FishArrayBase>().FirstOrDefault(a => !formations.Contains(a.name))) != null);
				formations.Add(array.name);
				// Read right when the formation shows, so drawn holds its fish, whose removal ends
				// the round.
				int[] drawn = game.FishIds(0);
				Assert.Contains(drawn, id => FishManager.instance.GetFishById(id) != null);
				// The scene switched: the new background only.
				Assert.Equal("bg" + (FishGameScene.sceneKind + 1), FishGameScene.instance.bg.GetChild(0).name);
				Assert.Equal(1, FishGameScene.instance.bg.childCount);
				// The formation ends: its fish go.
				RunUntil(() => !drawn.Any(id => FishManager.instance.GetFishById(id) != null));
			}
			Assert.Empty(Player.Errors);
		}

		[Fact]
		public void ATapFiresFromTheOwnCannonAndCostsTheMultipleAnOtherPlayersShotShows()
		{
			// Seating before Join puts the other player in the station at seat 1, which is
			// platform 1.
			RawUser other = Sit(1);
			ShootPlatform mine = Join();
			AFish();
			// A tap before any fish is out only shows a tip, so AFish comes first. The point (0,
			// 2, 0) is turned into a screen tap by the scene camera.
			Tap(FishGameUI.instance.sceneCamera, new Vector3(0f, 2f, 0f));
			// Firing at the starting multiple takes 10 off 10000.
			RunUntil(() => mine.moneyLabel.text == "9990");
			Bullect bullet = FishGameScene.instance.bulletList.GetComponentsInChildren<Bullect>().Single();
			Assert.Same(mine.connon, bullet.myConnon);
			// The server takes the shot's cost as it answers, the label may show it first.
			RunUntil(() => hall.Accounts.Find(a => a.UserID == Me).Money == 9990);

			ShootPlatform his = FishGameUI.instance.platforms[1];
			CMD_C_UserFire fire = new CMD_C_UserFire { bullet_kind = 1, bullet_mulriple = 30, bullet_id = 7, angle = 0.2f };
			other.SendGame(ProtocolID.SUB_C_USER_FIRE, fire);
			// 9970 expects the other player to start from the same 10000 and pay the 30 sent. bid
			// 7 ties the bullet to the sent bullet_id.
			RunUntil(() => his.moneyLabel.text == "9970");
			Assert.Contains(FishGameScene.instance.bulletList.GetComponentsInChildren<Bullect>(), b => b.myConnon == his.connon && b.bid == 7);
			Assert.Empty(Player.Errors);
		}

		[Fact]
		public void NoShotLeavesBeforeTheFishComeOut()
		{
			// With a 30 s trace interval, no fish comes during the 0.3 s the test runs.
			game.TraceSeconds = 30f;
			Join();
			Tap(FishGameUI.instance.sceneCamera, new Vector3(0f, 2f, 0f));
			RunFor(0.3f);
			Assert.Equal("鱼儿还没出来，别着急！", TextTip.Instance.transform.Find("Content/Text").GetComponent<Text>().text);
			Assert.Empty(FishGameScene.instance.bulletList.GetComponentsInChildren<Bullect>());
		}

		[Fact]
		public void FiringWithoutTheMoneyIsRefused()
		{
			game.MinMultiple = 1000;
			game.MaxMultiple = 20000;
			ShootPlatform mine = Join();
			AFish();

			// The multiple steps by the minimum, so ten plus clicks make 1000 into 11000. That is
			// more than the 10000 held, so nothing flies and the hall account stays at 10000.
			for (int i = 0; i < 10; i++) Click("platform0/mulripleBut/PlusButton");
			Assert.Equal(11000, mine.bullet_mulriple);
			Tap(FishGameUI.instance.sceneCamera, new Vector3(0f, 2f, 0f));
			RunFor(0.5f);
			Assert.Equal("子弹不足!", TextTip.Instance.transform.Find("Content/Text").GetComponent<Text>().text);
			Assert.Empty(FishGameScene.instance.bulletList.GetComponentsInChildren<Bullect>());
			Assert.Equal(10000, hall.Accounts.Find(a => a.UserID == Me).Money);
		}

		/// <summary>Waits for a fish of the kind well inside the screen, then taps where it will be when the bullet gets there.</summary>
		Fish ShootAt(int kind, ShootPlatform mine)
		{
			Fish fish = null;
			RunUntil(() => (fish = game.FishIds(0).Select(id => FishManager.instance.GetFishById(id)).FirstOrDefault(f => f != null && f.kind == kind && Mathf.Abs(f.transform.position.x) < 5f)) != null);
			Vector3 p = fish.transform.position;
			Player.Frame();
			// The fish's velocity is taken from its move over one frame, and the flight time from
			// the distance divided by iShotSpeed. The tap aims at the predicted point. For
			// example, 2 units/s over a 4-unit flight at speed 8 means a 1-unit lead. The |x| < 5
			// pick leaves room for that lead on screen.
			Vector3 v = (fish.transform.position - p) / Time.deltaTime;
			float t = Vector3.Distance(mine.connon.shootPoint.position, fish.transform.position) / GameConfig.Instance.iShotSpeed;
			Tap(FishGameUI.instance.sceneCamera, fish.transform.position + v * t);
			return fish;
		}

		[Fact]
		public void AHitFishIsCaughtItsCoinsFlyToThePlatformAndItsScoreIsAdded()
		{
			// Every trace carries kind 5, and catching is on with CatchChance 1, where the base
			// had 0.
			game.OnlyKind = 5;
			game.CatchChance = 1;
			ShootPlatform mine = Join();
			ShootAt(5, mine);
			// killedFishList keeps a count per kind. The caught fish stays in the hierarchy but is
			// gone from GetFishById.
			RunUntil(() => FishManager.instance.killedFishList[5] == 1);
			Fish caught = FishGameScene.instance.fishList.GetComponentsInChildren<Fish>().Single(f => f.isDead);
			Assert.Null(FishManager.instance.GetFishById(caught.fishId));
			RunUntil(() => mine.moneyLabel.GetComponentsInChildren<Coin>().Any());
			// Multiple 6 of kind 5 at bullet multiple 10, less the shot.
			RunUntil(() => mine.moneyLabel.text == "10050");
			Assert.Equal(10050, hall.Accounts.Find(a => a.UserID == Me).Money);
			// The coins fly to the money label and go.
			RunUntil(() => !mine.moneyLabel.GetComponentsInChildren<Coin>().Any());
			Assert.Empty(Player.Errors);
		}

		[Fact]
		public void ABombSweepsTheFishOnTheScreenAndTheRoomSeesTheBanner()
		{
			// At least six kind-1 fish fill the screen first; then kind 23, the bomb here, is put
			// on the traces.
			game.OnlyKind = 1;
			game.CatchChance = 1;
			ShootPlatform mine = Join();
			RunUntil(() => game.FishIds(0).Length >= 6);
			game.OnlyKind = 23;
			Fish bomb = ShootAt(23, mine);
			RunUntil(() => bomb.isDead && FishGameUI.instance.global.gameObject.activeSelf);
			Text banner = FishGameUI.instance.global.GetComponentsInChildren<Text>().Single();
			Assert.StartsWith("系统消息：渔夫码头1号桌的鱼23被player1捕获，获得了", banner.text);
			// The amount sits after the last 了, with 鱼币 removed. It has to exceed 100 times the
			// multiple of 10, and the label becomes 10000 - 10 + won.
			long won = long.Parse(banner.text.Substring(banner.text.LastIndexOf('了') + 1).Replace("鱼币", ""));
			Assert.True(won > 100 * 10);
			RunUntil(() => mine.moneyLabel.text == (10000 - 10 + won).ToString());
			Assert.Empty(Player.Errors);
		}

		[Fact]
		public void TheRingBombBurstsARingOfNewFishWhereItWasCaught()
		{
			// Kind 31 is the ring bomb in this game.
			game.OnlyKind = 31;
			game.CatchChance = 1;
			ShootPlatform mine = Join();
			ShootAt(31, mine);
			Fish bomb = null;
			RunUntil(() => (bomb = FishGameScene.instance.fishList.GetComponentsInChildren<Fish>().FirstOrDefault(f => f.isDead && f.kind == 31)) != null);
			Vector3 at = bomb.transform.position;
			// From now on the traces carry kind 9; the ring's fish are of kinds 0-7.
			game.OnlyKind = 9;
			Fish[] ring = null;
			// The test waits for exactly 12 fish of kinds 0 to 7 and measures each in x and y
			// only, within 3 units of where the bomb died.
			RunUntil(() => (ring = game.FishIds(0).Select(id => FishManager.instance.GetFishById(id)).Where(f => f != null && f.kind < 8).ToArray()).Length == 12);
			Assert.All(ring, f => Assert.True(Vector3.Distance(new Vector3(at.x, at.y, 0f), new Vector3(f.transform.position.x, f.transform.position.y, 0f)) < 3f));
			Assert.Empty(Player.Errors);
		}

		[Fact]
		public void LockingATappedFishAimsTheCannonAndTheBulletsAtIt()
		{
			// CatchChance stays 0, so the locked fish survives and the lock holds while bullets
			// fly.
			game.OnlyKind = 5;
			ShootPlatform mine = Join();
			Click("LockFishButton");
			Assert.True(FishGameUI.instance.lockedBg.activeSelf);
			Fish fish = null;
			RunUntil(() => (fish = game.FishIds(0).Select(id => FishManager.instance.GetFishById(id)).FirstOrDefault(f => f != null && Mathf.Abs(f.transform.position.x) < 5f)) != null);
			Tap(FishGameUI.instance.sceneCamera, fish.transform.position);
			RunUntil(() => mine.connon.lockFish == fish);
			Assert.True(mine.transform.Find("lockFish").gameObject.activeSelf);
			RunUntil(() => FishGameScene.instance.bulletList.GetComponentsInChildren<Bullect>().Any());
			// The first bullet after the lock carries the locked fish in its lockFish.
			Assert.Same(fish, FishGameScene.instance.bulletList.GetComponentsInChildren<Bullect>().First().lockFish);

			// Clicking the lock button again clears the lock and its background at once, with no
			// frame in between.
			Click("LockFishButton");
			Assert.Null(mine.connon.lockFish);
			Assert.False(FishGameUI.instance.lockedBg.activeSelf);
		}

		[Fact]
		public void AutoFireShootsWhileFishSwimAndRapidFireHalvesTheInterval()
		{
			ShootPlatform mine = Join();
			AFish();
			Click("SpeedAttackFishButton");
			// This game keeps the interval in inputSpeed, halved from 0.3 to 0.15 by rapid fire.
			// Auto fire runs until at least five shots of 10 are paid.
			Assert.Equal(0.15f, InputManager.instance.inputSpeed);
			Assert.True(FishGameUI.instance.SpeedAttackEff.activeSelf);
			Click("AutoAttackFishButton");
			Assert.True(GameConfig.Instance.IsAutoAttack);
			RunUntil(() => hall.Accounts.Find(a => a.UserID == Me).Money <= 10000 - 5 * 10);
			Click("AutoAttackFishButton");
			Click("SpeedAttackFishButton");
			// 0.3 s after switching off lets answers in transit arrive, and then a full second
			// must pass with no change.
			RunFor(0.3f);
			Assert.Equal(0.3f, InputManager.instance.inputSpeed);
			long money = hall.Accounts.Find(a => a.UserID == Me).Money;
			RunFor(1f);
			Assert.Equal(money, hall.Accounts.Find(a => a.UserID == Me).Money);
		}

		[Fact]
		public void TheBulletMultipleStepsByTheMinimumAndWrapsTheBiggestGun()
		{
			game.MinMultiple = 10;
			game.MaxMultiple = 30;
			ShootPlatform mine = Join();
			Assert.True(mine.transform.Find("mulripleBut").gameObject.activeSelf);
			// With a range of 10 to 30, two plus clicks reach 30, which is gun type 1. Another
			// plus wraps to 10, and a minus from 10 wraps to 30.
			Click("platform0/mulripleBut/PlusButton");
			Click("platform0/mulripleBut/PlusButton");
			Assert.Equal(("30", 1), (mine.multipleText.text, mine.GetGunTypeByBullet(mine.bullet_mulriple)));
			Click("platform0/mulripleBut/PlusButton");
			Assert.Equal("10", mine.multipleText.text);
			Click("platform0/mulripleBut/MinusButton");
			Assert.Equal("30", mine.multipleText.text);
			AFish();
			Tap(FishGameUI.instance.sceneCamera, new Vector3(0f, 2f, 0f));
			// Firing at 30 leaves 9970 and draws bullet_3.
			RunUntil(() => mine.moneyLabel.text == "9970");
			Assert.Equal("bullet_3", FishGameScene.instance.bulletList.GetComponentsInChildren<Bullect>().Single().name);
		}

		[Fact]
		public void AnEnergyCatchPowersTheCannonThroughAMultipleStepUntilTheServerEndsIt()
		{
			game.OnlyKind = 5;
			game.CatchChance = 1;
			// With IonChance 1 the catch brings the energy cannon, which lasts IonSeconds 2. One
			// plus click, then a shot must draw bullet_5 before the server switches the power off.
			game.IonChance = 1;
			game.IonSeconds = 2f;
			ShootPlatform mine = Join();
			ShootAt(5, mine);
			RunUntil(() => FishManager.instance.killedFishList[5] == 1);
			Assert.True(mine.superPower.gameObject.activeSelf);
			Click("platform0/mulripleBut/PlusButton");
			Tap(FishGameUI.instance.sceneCamera, new Vector3(0f, 2f, 0f));
			RunUntil(() => FishGameScene.instance.bulletList.GetComponentsInChildren<Bullect>().Any(b => b.name == "bullet_5"));
			RunUntil(() => !mine.superPower.gameObject.activeSelf);
		}

		[Fact]
		public void ACoinPillarRisesThenSlidesOneStepASecond()
		{
			game.OnlyKind = 10;
			game.CatchChance = 1;
			ShootPlatform mine = Join();
			// 3.1 s pass before the shot. The catch then puts a pillar named CoinPillar_1 under
			// the money label.
			RunFor(3.1f);
			ShootAt(10, mine);
			Transform pillar = null;
			RunUntil(() => (pillar = mine.moneyLabel.transform.Cast<Transform>().FirstOrDefault(t => t.name == "CoinPillar_1")) != null);
			// It rises for half a second, slides 26 left 0.8 s later, then once a second.
			RunFor(1.6f);
			// Whichever moment the 0.8 s counts from, the next slide is still later than 1.6 s. So
			// only one 26-step has happened, and x stands at 45 - 26 = 19, checked to one decimal.
			Assert.Equal(45f - 26f, pillar.localPosition.x, 1);
		}

		[Fact]
		public void PlayersWhoSitDownGetACannonAndLoseItWhenTheyLeave()
		{
			Join();
			// Seat 3 is empty, so platform 3 is hidden until Sit(3).
			ShootPlatform his = FishGameUI.instance.platforms[3];
			Assert.False(his.gameObject.activeSelf);
			RawUser other = Sit(3);
			RunUntil(() => his.gameObject.activeSelf && his.connon != null);
			Assert.Equal("player2", his.UserNameLabel.text);
			// Seats 3-5 face down the table.
			Assert.Equal(180f, his.connon.transform.localEulerAngles.z, 3);
			// A user-up action without a body stands the raw player up, which hides the platform
			// and removes its cannons.
			other.Send(MainId.ASS_GR_USER_ACTION, Cmd.ASS_GR_USER_UP, null);
			RunUntil(() => !his.gameObject.activeSelf);
			Assert.Empty(his.connonList.GetComponentsInChildren<Connon>());
		}

		[Fact]
		public void TheSettlementCountsTheCatchesAndTheConfirmedExitGoesBackToTheHall()
		{
			game.OnlyKind = 5;
			game.CatchChance = 1;
			ShootPlatform mine = Join();
			Fish fish = ShootAt(5, mine);
			RunUntil(() => mine.moneyLabel.text == "10050");
			// A bare Canvas root stands in for the Transitional scene's content, and isWithHall
			// routes the exit to the hall. The base Dispose clears both.
			Player.Scenes["Transitional"] = () => Player.Root("Canvas");
			GameListAdapter.isWithHall = true;

			Click("ReturnHallButton");
			Transform panel = FishGameUI.instance.transform.Find("CalcPanel");
			Assert.Equal("x1", panel.Find("FishList/fish (5)/num").GetComponent<Text>().text);
			Assert.Equal("x0", panel.Find("FishList/fish (4)/num").GetComponent<Text>().text);
			// This game's panel labels its totals GetMoney and TotalMoney. One kind-5 catch at 10
			// gives 6 × 10 = 60, and the balance is 10050.
			Assert.Equal(("60", "10050"), (panel.Find("GetMoney").GetComponent<Text>().text, panel.Find("TotalMoney").GetComponent<Text>().text));
			Assert.Equal("15", CalcPanel.instance.timeCount.GetComponent<Text>().text);
			RunFor(2f);
			// Counting down from 15, one a second, the panel reads 13 after 2 s.
			Assert.Equal("13", CalcPanel.instance.timeCount.GetComponent<Text>().text);

			Click("CalcPanel/Button");
			Assert.Equal("确定退出到大厅?", UIShowBox.Instance.transform.Find("Content").GetComponent<Text>().text);
			Player.Command("click UIShowBox/SureButton");
			// The desk empties as the room is left. The next level is then Hall and the room
			// socket holds no consumer.
			RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Transitional" && !server.Desks[0].Users.Any());
			Assert.Equal("Hall", HallUI.TransitionalSence.NextLevelName);
			Assert.Null(RoomSocket.Instance.GetConsumercs());
		}

		[Fact]
		public void TheSettlementClosesItselfWhenItsCountdownEnds()
		{
			Join();
			Click("ReturnHallButton");
			CalcPanel panel = CalcPanel.instance;
			RunFor(15.5f);
			// A destroyed panel compares equal to null only under Unity's ==, which is why
			// Assert.Null is not used. The check comes after 15 s plus 0.5 s.
			Assert.True(panel == null);
		}

		[Fact]
		public void TheHelpShowsEachKindsMultipleAndTheSettingsSetTheVolumes()
		{
			Join();
			// The help panel fills its texts a frame after it opens, hence the extra frame.
			Click("OpenHelpPanelButton");
			Player.Frame();
			// Kind 18 shows its top multiple of 120 in this game's help layout.
			Assert.Equal("X 120", FishGameUI.instance.helpObj.transform.Find("item(18)/num").GetComponent<Text>().text);
			Click("helpObj/CloseButton");
			Assert.False(FishGameUI.instance.helpObj.activeSelf);

			Click("OpenSettingPanelButton");
			Assert.True(FishGameUI.instance.settingPanel.activeSelf);
			// Each type command sets a slider's value, which the audio manager must reflect
			// immediately.
			Player.Command("type FishGameUI/settingPanel/soundVolumeSlider 0.25");
			Player.Command("type FishGameUI/settingPanel/backgroundVolumeSlider 0.5");
			Assert.Equal((0.25f, 0.5f), (HNAudioManager.Instance.SoundVolume, HNAudioManager.Instance.BackgroundVolume));
			Click("settingPanel/CloseButton");
			Assert.False(FishGameUI.instance.settingPanel.activeSelf);
		}

		/// <summary>The texts of a list's rows (the copies of its hidden row) at a path in each row.</summary>
		static string[] Rows(Transform demo, string path)
		{
			// Only active siblings other than the demo row are read, so the hidden template never
			// counts as a row.
			return demo.parent.Cast<Transform>().Where(t => t != demo && t.gameObject.activeSelf).Select(t => t.Find(path).GetComponent<Text>().text).ToArray();
		}

		[Fact]
		public void TheSuperUsersPanelListsOnlineUsersAndOperatesStockControlsAndSpecialFish()
		{
			// The super user takes seat 0 before Join and 1002 sits at seat 1, so two users are
			// online.
			LoginAsSuperUser();
			Sit(1);
			Join();
			Transform superBtn = FishGameUI.instance.transform.Find("superBtn");
			RunUntil(() => superBtn.gameObject.activeSelf);
			FishGameUI.instance.SuperAccount();
			SuperPanel panel = FishGameUI.instance.superPanel.GetComponent<SuperPanel>();
			RunUntil(() => Rows(panel.userInfoDemo, "id").Length == 2);
			// Sorting as strings keeps the check independent of row order.
			Assert.Equal(new[] { "1000", "1002" }, Rows(panel.userInfoDemo, "id").OrderBy(x => x));

			panel.OtherControl();
			panel.AddStock();
			// From the starting 100000 kept by the last test, AddStock gives 110000 and DelStock
			// gives 0.
			RunUntil(() => panel.stockText.text == "当前库存：110000");
			panel.DelStock();
			RunUntil(() => panel.stockText.text == "当前库存：0");

			panel.WinControl();
			panel.active.isOn = true;
			panel.EnableWinControl();
			// Here the server's answer must also show the win-control toggle on before the add
			// button is used.
			RunUntil(() => panel.winControlAddBtn.interactable && panel.winControlActive.isOn);
			panel.ID.text = "1002";
			panel.Score.text = "500";
			panel.rate.text = "40";
			panel.win.value = 1;
			panel.AddWinControl();
			RunUntil(() => Rows(panel.winControlDemo, "id").Length == 1);
			Assert.Equal(new[] { "赢" }, Rows(panel.winControlDemo, "win"));
			// Index 1 of the win dropdown shows 赢 and is stored as true, with rate 40 and score
			// 500 for 1002.
			Assert.Equal((1002, true, 40, 500L), game.Controls.Single());

			panel.FishControl();
			panel.SpecalFishActive.isOn = true;
			panel.EnablefishControl();
			RunUntil(() => panel.fishControlAddBtn.interactable);
			panel.fishID.text = "1000";
			panel.fishNumber.text = "3";
			panel.fishRate.text = "100";
			panel.fishDrop.value = 2;
			panel.AddFishControlItem();
			RunUntil(() => Rows(panel.specialUserDemo, "id").Length == 1);
			// Drop index 2 becomes kind 20 on the server, with 3 left for the super user.
			Assert.Equal((HallServer.SuperUserID, (byte)20, 3), (game.Specials[0].UserID, game.Specials[0].Kind, game.Specials[0].Left));
		}

		[Fact]
		public void ASwitchedOnSpecialFishIsCaughtAtItsRateUntilItsCountIsUsed()
		{
			game.OnlyKind = 5;
			// CatchChance is still the base's 0, so only the switched-on special entry for Me, at
			// rate 100, can make this catch.
			game.SpecialSwitch = true;
			game.Specials.Add(new FishGame.Special { UserID = Me, Kind = 5, Left = 1, Rate = 100 });
			ShootPlatform mine = Join();
			ShootAt(5, mine);
			RunUntil(() => FishManager.instance.killedFishList[5] == 1);
			// The special's single count is used up by that one catch.
			Assert.Equal(0, game.Specials.Single().Left);
		}

		[Fact]
		public void AnOrdinaryUserHasNoSuperButtonAndTheServerIgnoresItsSuperRequests()
		{
			Join();
			RunFor(0.3f);
			Assert.False(FishGameUI.instance.transform.Find("superBtn").gameObject.activeSelf);
			FishGameUI.instance.SuperAccount();
			Assert.False(FishGameUI.instance.superPanel.activeSelf);
			GameLogicTable.Instance.UpdateStock(new CMD_C_StockOperate { operate_code = 1 });
			RunFor(0.3f);
			// No super button shows for a plain user, and SuperAccount opens no panel. A direct
			// stock request leaves the server's Stock at its 100000.
			Assert.Equal(100000, game.Stock);
		}
	}
}
