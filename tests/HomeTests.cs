/*
 * Tests the home screen by loading scenes with Play.Load, sending clicks, waits and key presses
 * through Play.Command, and checking PlayerPrefs, UI objects and the text the engine prints to the
 * console. Each test gets a fresh Scene base, which resets PlayerPrefs, screen size, the quit flag
 * and console capture. Parallel runs are turned off at the assembly level because these values,
 * the console and HttpClient.DefaultProxy are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from empty PlayerPrefs and a tall screen, and reads what the engine prints.
public abstract class Scene {
	/// <summary>
	/// Collects everything written to the console after construction, so Output holds only this
	/// test's prints.
	/// </summary>
	readonly StringWriter output = new StringWriter ();

	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every test.
	/// </summary>
	protected Scene () {
		PlayerPrefs.DeleteAll ();
		Screen.width = 480;
		Screen.height = 800;
		Application.quit = false;
		// Console.SetOut swaps the writer for the whole process, which is one reason tests can't
		// run in parallel.
		Console.SetOut (output);
	}

	protected string Output { get { return output.ToString (); } }
}

public class HomeTests : Scene {
	HomeController home { get { return HomeController.Instance; } }

	[Fact]
	public void OpensWithStoredSoundAndModeAndFitsTheScreen () {
		PlayerPrefs.SetInt ("Mute", 1);
		PlayerPrefs.SetInt ("CurrentMode", 2);
		Screen.width = 768;
		Screen.height = 1024;
		Play.Load (0);
		Assert.True (home.soundOff.activeSelf && !home.soundOn.activeSelf);
		Assert.Equal ("DARKNESS", home.modeText.text);
		Assert.True (AdsController.Instance.bannerShown);
		// A 768x1024 screen gives the layer a width of 400, while the default 480x800 screen below
		// gives 0.
		Assert.Equal (400, ((RectTransform)home.layer.transform).sizeDelta.x);

		// With stored values cleared, the scene falls back to sound on and CLASSIC.
		PlayerPrefs.DeleteAll ();
		Screen.width = 480;
		Play.Load (0);
		Assert.True (home.soundOn.activeSelf && !home.soundOff.activeSelf);
		Assert.Equal ("CLASSIC", home.modeText.text);
		Assert.Equal (0, ((RectTransform)home.layer.transform).sizeDelta.x);
	}

	[Fact]
	public void SoundButtonMutesAndUnmutes () {
		Play.Load (0);
		Play.Command ("click soundOn");
		Assert.Equal (1, PlayerPrefs.GetInt ("Mute"));
		Assert.True (home.soundOff.activeSelf && !home.soundOn.activeSelf);
		AudioController.Instance.PlayerJump ();
		// While muted, playing a sound prints no "Played" line.
		Assert.DoesNotContain ("Played", Output);
		Play.Command ("click soundOff");
		Assert.Equal (0, PlayerPrefs.GetInt ("Mute"));
		Assert.True (home.soundOn.activeSelf);
	}

	[Fact]
	public void ModeButtonTogglesAndStores () {
		Play.Load (0);
		// Each click switches between mode 2 (DARKNESS) and mode 1 (CLASSIC) and stores the value.
		Play.Command ("click Mode");
		Assert.Equal ("DARKNESS", home.modeText.text);
		Assert.Equal (2, PlayerPrefs.GetInt ("CurrentMode"));
		Play.Command ("click Mode");
		Assert.Equal ("CLASSIC", home.modeText.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("CurrentMode"));
	}

	[Fact]
	public void PlayLoadsTheModesSceneBehindTheFade () {
		PlayerPrefs.SetInt ("CurrentMode", 2);
		Play.Load (0);
		Play.Command ("click Play");
		// Scene 2 loads after 0.6 s but by 0.7 s, partway through the fade, and the overlay is
		// fully clear 0.3 s later.
		Play.Command ("wait 0.6");
		Assert.DoesNotContain ("Scene 2 loaded", Output);
		Play.Command ("wait 0.1");
		Assert.Contains ("Scene 2 loaded", Output);
		Assert.InRange (GUI.color.a, 0.5f, 0.99f);
		Play.Command ("wait 0.3");
		Assert.Equal (0, GUI.color.a);
	}

	[Fact]
	public void ShopOpensAndGoesBack () {
		PlayerPrefs.SetInt ("Stars", 120);
		Play.Load (0);
		Play.Command ("click Shop");
		// The banner hides at once, while the menu switch waits about a second.
		Assert.False (AdsController.Instance.bannerShown);
		Assert.True (home.homeMenu.activeSelf);
		Play.Command ("wait 1");
		Assert.True (home.scrollView.activeSelf && !home.homeMenu.activeSelf);
		Assert.Equal ("120", home.totalStarText.text);
		Play.Command ("click buttonBack");
		Assert.True (AdsController.Instance.bannerShown);
		Play.Command ("wait 1");
		Assert.True (home.homeMenu.activeSelf && !home.scrollView.activeSelf);
	}

	[Fact]
	public void SkinsAreBoughtInTenthsSelectedAndWorn () {
		PlayerPrefs.SetInt ("Stars", 60);
		Play.Load (0);
		Play.Command ("click Shop");
		Play.Command ("wait 1");
		// Takes the second button found, the one for Skin2.
		PlayerButton skin2 = Object.FindObjectsOfType<PlayerButton> () [1];
		Assert.Equal ("50", skin2.starText.text);
		Assert.True (skin2.lockPlayer.activeSelf && !skin2.unlockPlayer.activeSelf);

		// With 60 stars, clicking Skin3 at its default price leaves it unbought.
		Play.Command ("click Skin3");
		Assert.Equal (0, PlayerPrefs.GetInt ("Player3"));
		// Prices that are no multiple of 10 or under 10 cost exactly that; stars still being
		// deducted can't pay for another skin.
		ShopManager shop = Object.FindObjectOfType<ShopManager> ();
		shop.playerList [1].stars = 42;
		shop.playerList [2].stars = 20;
		shop.playerList [3].stars = 5;
		Play.Command ("click Skin2");
		Assert.True (skin2.unlockPlayer.activeSelf && !skin2.lockPlayer.activeSelf);
		Play.Command ("wait 0.1");
		// A 42-star price takes 60 down to 55 after 0.1 s and to 18 (60 - 42) by 1.1 s.
		Assert.Equal (55, PlayerPrefs.GetInt ("Stars"));
		Play.Command ("click Skin3");
		Assert.Equal (0, PlayerPrefs.GetInt ("Player3"));
		Play.Command ("wait 1.1");
		Assert.Equal (18, PlayerPrefs.GetInt ("Stars"));
		// A 5-star price is below 10, so 18 - 5 leaves 13.
		Play.Command ("click Skin4");
		Play.Command ("wait 0.6");
		Assert.Equal (13, PlayerPrefs.GetInt ("Stars"));
		Assert.Equal ("13", home.totalStarText.text);

		// Clicking a skin that is already owned selects it and goes back to the home menu after a
		// second.
		Play.Command ("click Skin2");
		Assert.Equal (2, PlayerPrefs.GetInt ("CurrentPlayer"));
		Play.Command ("wait 1");
		Assert.True (home.homeMenu.activeSelf && !home.scrollView.activeSelf);
		Play.Load (1);
		Assert.Equal ("Skin2", Object.FindObjectOfType<SpriteRenderer> ().sprite.name);
	}

	[Fact]
	public void EscapeShowsTheExitMenu () {
		Play.Load (0);
		Play.Command ("escape");
		Assert.True (home.exitMenu.activeSelf);
		Play.Command ("click NoExit");
		Assert.False (home.exitMenu.activeSelf);
		Play.Command ("escape");
		Play.Command ("click Exit");
		Assert.True (Application.quit);
	}

	[Fact]
	public void RateOpensTheStore () {
		Play.Load (0);
		Play.Command ("click Rate");
		Assert.Contains ("Opened https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID", Output);
	}

	[Fact]
	public void LeaderboardReportsOnlyOnline () {
		PlayerPrefs.SetInt ("Bestscore1", 7);
		PlayerPrefs.SetInt ("Bestscore2", 9);
		Play.Load (0);
		// Without a reachable server, 500 ms of steps report no scores.
		RunFor (500);
		Assert.DoesNotContain ("reported", Output);

		// Port 0 lets the OS choose a free port, which is read back from LocalEndpoint below.
		TcpListener server = new TcpListener (IPAddress.Loopback, 0);
		server.Start ();
		// Earlier scenes' checks, still resolving, may come here too: each gets an answer.
		Task.Run (() => {
			while (true) {
				using TcpClient client = server.AcceptTcpClient ();
				_ = client.GetStream ().Read (new byte [4096]);
				client.GetStream ().Write (Encoding.ASCII.GetBytes ("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
			}
		});
		// Saves the process-wide proxy so the finally block can restore it for later tests.
		IWebProxy systemProxy = HttpClient.DefaultProxy;
		// HttpClient requests that use the default proxy now reach the local listener.
		HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		try {
			Play.Load (0);
			// Steps until the CAVE report shows up or 3 s have passed.
			RunFor (3000, () => Output.Contains ("YOUR_LEADERBOARD_ID_CAVE"));
		} finally {
			HttpClient.DefaultProxy = systemProxy;
			server.Stop ();
		}
		// Bestscore1 is reported to the CLASSIC board and Bestscore2 to the CAVE board.
		Assert.Contains ("Score 7 reported to YOUR_LEADERBOARD_ID_CLASSIC", Output);
		Assert.Contains ("Score 9 reported to YOUR_LEADERBOARD_ID_CAVE", Output);
		Play.Command ("click Leaderboard");
		Assert.Contains ("Board YOUR_LEADERBOARD_ID_CLASSIC: 7", Output);
	}

	/// <summary>
	/// Steps the engine about every 10 ms until the time runs out or done returns true; with no
	/// done, null?.Invoke() is never true, so it runs for the full time.
	/// </summary>
	static void RunFor (int milliseconds, Func<bool> done = null) {
		for (DateTime end = DateTime.Now.AddMilliseconds (milliseconds); DateTime.Now < end && done?.Invoke () != true; Thread.Sleep (10))
			Engine.Step ();
	}
}
