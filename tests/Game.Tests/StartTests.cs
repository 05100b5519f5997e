/*
 * Drives the real startup path from scene "Transitional" against local center, hall, web and
 * update servers, and checks which bundles the update server was asked for, what reached disk and
 * what got loaded. The constructor frees the platform socket, starts the servers and points the
 * platform config and persistent data path at them and at a temp folder unique to this instance.
 * Dispose stops the prefetch, waits until no download is left, then tears the servers down.
 * Restart stands for a fresh process: objects and the request log go but files stay, so a second
 * StartToLogin shows what was cached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AssetsManager;
using ClientPlat;
using HallUI;
using Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>[F5] The program's start from scene "Transitional" against the stand-in center, hall and update servers.</summary>
	public class StartTests : GameTest, IDisposable
	{
		/// <summary>
		/// Order matters: the first test compares this list, each entry prefixed with "Linux/",
		/// against the distinct requests in the order the update server recorded them.
		/// </summary>
		static readonly string[] StartupBundles = { "Linux", "hall/audioclip", "hall/roombase", "hall/gameiconbase", "games/11100200/gameicon", "games/11100500/gameicon", "hall/others" };

		readonly HallServer hall = new HallServer(0, 0, 60f);
		readonly WebServer web = new WebServer(0);
		/// <summary>
		/// Download and center servers need the web and hall ports, so they are built in the
		/// constructor after the field initializers have run.
		/// </summary>
		readonly DownloadServer download;
		readonly CenterServer center;
		/// <summary>
		/// A fresh folder per test instance keeps downloaded bundles from leaking between tests;
		/// Dispose deletes it.
		/// </summary>
		readonly string data = Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N"));

		public StartTests()
		{
			// Frees any platform socket left over before the new center port is set.
			PlatFormSocket.Free();
			download = new DownloadServer(web.Port).Start();
			center = new CenterServer(0, hall.Port, web.Port);
			PlatFormConfig.Instance.CenterPort = center.Port;
			Application.persistentDataPath = data;
			// On mobile data the background prefetch stays off, so only the start downloads.
			Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			// After its work Transitional moves on to "login" as a non-game level, which is what
			// StartToLogin waits for.
			TransitionalSence.NextLevelName = "login";
			TransitionalSence.IsGame = false;
		}

		public void Dispose()
		{
			// Resets reachability, which the constructor and the prefetch test change, so the next
			// test starts from the LAN value.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			AssetAutoDown.Instance.StopAutoDown();
			// The stopped prefetch calls back before the program goes (a quit clears the thread under its callback).
			Wait(() => !Downloads.Any);
			UIQuitGameControl.IsQuitGame = false;
			PlatFormSocket.Free();
			// The download server was built on the web server's port, so it is stopped before the
			// web server.
			download.Dispose();
			center.Dispose();
			web.Dispose();
			hall.Dispose();
			Player.Reset();
			// Deletion is best-effort; an IOException leaves the folder rather than failing the
			// test.
			try { Directory.Delete(data, true); } catch (IOException) { }
		}

		/// <summary>Whether any bundle is downloading (the program's one list of downloads).</summary>
		class Downloads : AssetDown { public static bool Any { get { return AssetDowning.Count > 0; } } }

		/// <summary>Runs frames in real time (downloads and sockets are real) until the condition holds.</summary>
		static void Wait(Func<bool> condition, float seconds = 60f)
		{
			// Sleeps one frame's worth of real time before each check so download and socket
			// threads can progress; a FrameTime of 0.02 gives 20 ms per frame.
			RunUntil(() => { Thread.Sleep((int)(Player.FrameTime * 1000)); return condition(); }, seconds);
		}

		/// <summary>Starts the program as Unity does: scene "Transitional", until "login" is on and Transitional gone.</summary>
		static void StartToLogin()
		{
			SceneManager.LoadScene("Transitional");
			// Requiring the Transitional instance to be gone as well ensures the transition has
			// fully finished, not just switched scenes.
			Wait(() => SceneManager.GetActiveScene().name == "login" && TransitionalSence.Instance == null);
		}

		/// <summary>A new run of the program: every object goes, the files stay.</summary>
		void Restart()
		{
			PlatFormSocket.Free();
			Player.Reset();
			// Cleared under the same lock the server records with, so BundleRequests after a
			// restart shows only the new run.
			lock (download.Requests) download.Requests.Clear();
		}

		/// <summary>The bundles asked for, in order (DownloadThread asks for the size, then for the bytes).</summary>
		List<string> BundleRequests()
		{
			// The app version file is requested on every start and is dropped; Distinct merges the
			// size and byte requests for one bundle, so ["Linux/Linux", "Linux/Linux"] becomes
			// ["Linux/Linux"].
			lock (download.Requests) return download.Requests.Where(r => r != AssetManager.AppVersion).Distinct().ToList();
		}

		[Fact]
		public void StartDownloadsAndLoadsTheHallBundlesThenLoginAndASecondStartDownloadsNothing()
		{
			StartToLogin();
			Assert.Equal(StartupBundles.Select(b => "Linux/" + b), BundleRequests());
			foreach (string bundle in StartupBundles)
			{
				Assert.True(File.Exists(AssetManager.Instance.GetWritePath(bundle)), bundle);
			}
			// Only these bundles are checked as loaded; the other startup bundles are checked only
			// on disk.
			foreach (string bundle in new[] { "hall/audioclip", "hall/gameiconbase", "hall/roombase", "hall/others", "games/11100200/gameicon" })
			{
				Assert.NotNull(AssetManager.Instance.GetAssetFromCache(bundle).Bundle);
			}
			Assert.NotNull(AssetManager.Instance.AssetBundleManifestObject);

			Restart();
			StartToLogin();
			// Every bundle is already on disk with a matching version, so the second start asks
			// for none.
			Assert.Empty(BundleRequests());
		}

		[Fact]
		public void AStartQuitDuringItsDownloadLeavesNothingInFlightForTheNextStart()
		{
			SceneManager.LoadScene("Transitional");
			// Seeing the app version request means the update check has begun.
			Wait(() => { lock (download.Requests) return download.Requests.Contains(AssetManager.AppVersion); });
			lock (download.Requests)
			{
				// The server holds the bundle's answer, so the program quits with the download in flight.
				Wait(() => AssetDown.Instance.AssetIsDowning("Linux"));
				// Restart takes the same lock again; C# locks are re-entrant on the same thread,
				// so this does not deadlock.
				Restart();
			}
			// The next start must still reach login despite the abandoned download.
			StartToLogin();
		}

		[Fact]
		public void ABundleNewerOnTheServerIsDownloadedAgain()
		{
			StartToLogin();
			// Raises the server's version of one bundle, so only that bundle is outdated locally.
			Server.Program.Operate("bump hall/others", hall, new RoomServer[0], download);

			Restart();
			StartToLogin();
			Assert.Equal(new[] { "Linux/hall/others" }, BundleRequests());
			// One bump takes the bundle to version 2, and the local version record follows once
			// the new file is written.
			Assert.Equal(2, AssetManager.Instance.LocalVersion.GetBundleVersion("hall/others"));
			Assert.True(AssetManager.Instance.LocalVersion.isWritingFinished("hall/others"));
		}

		[Fact]
		public void AnUpdateServerThatIsDownShowsTheNetworkErrorBox()
		{
			// With the update server stopped before the start, the update check cannot succeed.
			download.Dispose();
			SceneManager.LoadScene("Transitional");
			Wait(() => Player.Dump().Contains("网络异常，请重新进入游戏！"));
			// The error box keeps the program on Transitional instead of moving to login.
			Assert.Equal("Transitional", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void ANewerAppOnTheServerIsPromptedDownloadedWithProgressAndInstalled()
		{
			Server.Program.Operate("bump app", hall, new RoomServer[0], download);
			SceneManager.LoadScene("Transitional");
			Wait(() => Player.Dump().Contains("发现新版本"));
			// Confirms the new-version prompt, which starts the package download.
			Player.Command("click Canvas/BoxTip/SureButton");
			string package = PackageManager.Instance.GetSaveDir() + "/client.apk";
			// The package being opened as a URL marks the hand-off to installation.
			Wait(() => Application.OpenedUrls.Contains(package));
			// The saved file must be exactly the server's package size, so a partial write fails
			// here.
			Assert.Equal(download.PackageSize, new FileInfo(package).Length);
			Assert.Contains("正在下载安装包(100%)", Player.Dump());
			Assert.True(Player.QuitRequested);
		}

		[Fact]
		public void FromLoginTheSelectedGamesBundlesArePrefetchedInTheBackgroundThenTheOthersAlsoOnceTheHallIsOpen()
		{
			// On LAN the background prefetch is allowed, unlike the mobile-data setting from the
			// constructor.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			StartToLogin();
			// The hall, opened while the selected games are still coming, asks for the prefetch again.
			Player.Command("type Canvas/login_front/interaction/login/AccountInputField player1");
			Player.Command("type Canvas/login_front/interaction/login/PassInputField 123456");
			Player.Command("click Canvas/login_front/Buttons/login/loginButton");
			Wait(() => SceneManager.GetActiveScene().name == "Hall");
			List<string> games = GameManager.Instance.SelectedGames.SelectMany(AssetBundleStr.GetGameResourceBundles).ToList();
			// Icon bundles of games that are not available, i.e. the ones prefetched only after
			// the hall opens.
			List<string> others = GameManager.Instance.GetAllGames().Where(g => !GameManager.Instance.Avaiable(g)).Select(AssetBundleStr.GetGameIconBundle).ToList();
			Wait(() => others.Exists(b => File.Exists(AssetManager.Instance.GetWritePath(b))));
			// Once any other game's icon has arrived, all selected games' bundles must already be
			// on disk, which checks the order.
			Assert.True(games.TrueForAll(b => File.Exists(AssetManager.Instance.GetWritePath(b))));
		}

		[Fact]
		public void TheFirstStartPlaysTheHallMusicAloudAndChangedVolumesAreKept()
		{
			StartToLogin();
			AudioSource music = HNAudioManager.Instance.GetComponent<AudioSource>();
			Assert.True(music.isPlaying);
			// A first start with no saved settings plays at full volume.
			Assert.Equal(1f, music.volume);

			HNAudioManager.Instance.SetBackgroundVolume(0.3f);
			HNAudioManager.Instance.SetSoundVolume(0.6f);
			Restart();
			StartToLogin();
			Assert.Equal(0.3f, HNAudioManager.Instance.BackgroundVolume);
			Assert.Equal(0.6f, HNAudioManager.Instance.SoundVolume);
			// The playing source follows the background volume, not the sound volume.
			Assert.Equal(0.3f, HNAudioManager.Instance.GetComponent<AudioSource>().volume);
		}

		[Fact]
		public void LoadLevelLoadsAGamesBundlesThenItsSceneAndGoesBackToTheHall()
		{
			const int baccarat = (int)GameList.百家乐;
			// Registers a builder for the game's scene name so loading it creates a "GameRoot"
			// object.
			Player.Scenes[baccarat.ToString()] = () => Player.Root("GameRoot");
			StartToLogin();
			bool downloaded = false;
			// The game's bundles must be downloaded before its level can load them; the callback
			// flips the flag.
			new AssetMultiDown().BeginDownGame(baccarat, () => downloaded = true);
			Wait(() => downloaded);

			TransitionalSence.LoadLevel(baccarat.ToString(), true);
			Wait(() => SceneManager.GetActiveScene().name == baccarat.ToString());
			foreach (string bundle in AssetBundleStr.GetGameResourceBundles(baccarat))
			{
				Assert.NotNull(AssetManager.Instance.GetAssetFromCache(bundle).Bundle);
			}
			Assert.Equal(GameRunState.InGame, UIQuitGameControl.RunState);
			// The sprite resolves by name once the game's bundles are loaded.
			Assert.Equal("card", ResourceCacheManager.Instance.GetSprite("card").name);

			TransitionalSence.LoadLevel("Hall", false);
			Wait(() => SceneManager.GetActiveScene().name == "Hall");
			Assert.Equal(GameRunState.InGameList, UIQuitGameControl.RunState);
			// Going back to the hall unloads the game's resource bundle from the cache.
			Assert.Null(AssetManager.Instance.GetAssetFromCache(AssetBundleStr.GetGameResourceBundle(baccarat)));
		}
	}
}
