// The start: plays the part of the host engine. It builds the game's three scenes in code, wired
// as the Unity editor would wire them (art is a blank placeholder), runs the frames and reads
// typed commands: tap, escape, click NAME, wait SECONDS, show, quit.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Play {

	static void Main (string[] args) {
		// Two arguments set the screen size in pixels, for example "720 1280". int.Parse throws on
		// anything that is not an integer. With any other count the defaults in Screen stay.
		if (args.Length == 2) {
			Screen.width = int.Parse (args [0]);
			Screen.height = int.Parse (args [1]);
		}
		// Scene 0 is Home, so a session opens on the menu with its first frame already run.
		Load (0);
		string line;
		// Input stops when Application.Quit has set the flag, when standard input ends, or on a
		// line reading "quit".
		while (!Application.quit && (line = System.Console.ReadLine ()) != null && line.Trim () != "quit")
			Command (line);
	}

	public static void Load (int scene) {
		// The order of this array gives the build indices: 0 Home, 1 Classic, 2 Darkness.
		// GameController's LoadScene (0) relies on index 0 being Home.
		SceneManager.scenes = new System.Action[] { Home, Classic, Darkness };
		SceneManager.LoadScene (scene);
		// LoadScene only records the index. This Step clears the old scene, builds the new one and
		// runs its first frame. So Awake and Start have run, and singletons such as
		// GameController.Instance are set before Load returns.
		Engine.Step ();
	}

	public static void Command (string line) {
		// Splitting into at most two parts keeps everything after the first space as one argument,
		// so a button name may contain spaces. "click" or "wait" with no argument throws on words
		// [1].
		string[] words = line.Trim ().Split (' ', 2);
		switch (words [0]) {
		case "tap":
			// Input flags last one frame: Step clears them at its end, so the tap is seen only
			// during the Step at the bottom of this method.
			Input.mouseButtonDown = true;
			break;
		case "escape":
			Input.keyDown = KeyCode.Escape;
			break;
		case "click":
			// FindObjectsOfType skips inactive objects, so a button in a hidden menu (ExitMenu at
			// start) reports "No active button". If names repeat, the first in scene order wins.
			Button button = Object.FindObjectsOfType<Button> ().FirstOrDefault (b => b.gameObject.name == words [1]);
			if (button == null) {
				System.Console.WriteLine ("No active button " + words [1]);
				return;
			}
			button.onClick.Invoke ();
			break;
		case "wait":
			// Run steps whole frames of Time.deltaTime. "wait 0.1" with 0.02 s frames runs 5
			// frames. It returns so that no extra frame is added below.
			Engine.Run (float.Parse (words [1], CultureInfo.InvariantCulture));
			return;
		case "show":
			// Each active object prints its name, world x and y with up to two decimals, and its
			// Text, else its sprite's name. With neither, the last column is empty.
			foreach (Transform t in Object.FindObjectsOfType<Transform> ())
				System.Console.WriteLine (string.Format (CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##}) {3}", t.gameObject.name, t.position.x, t.position.y,
					t.GetComponent<Text> ()?.text ?? t.GetComponent<SpriteRenderer> ()?.sprite?.name));
			return;
		default:
			System.Console.WriteLine ("Unknown command " + words [0]);
			return;
		}
		// tap, escape and click each take effect in exactly one frame.
		Engine.Step ();
	}

	/// <summary>
	/// With no parent the object is a root, so x and y are world coordinates. Otherwise they are
	/// relative to the parent.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0) {
		GameObject made = new GameObject (name);
		made.transform.parent = parent?.transform;
		made.transform.localPosition = new Vector3 (x, y, 0);
		return made;
	}

	static GameObject Button (string name, GameObject parent, UnityAction click) {
		GameObject button = Make (name, parent);
		button.AddComponent<Button> ().onClick.AddListener (click);
		return button;
	}

	static Text Label (string name, GameObject parent, string text) {
		Text label = Make (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static void Common () {
		Make ("ScreenFader").AddComponent<ScreenFader> ().fadeOutTexture = new Texture2D { name = "Fade" };
		GameObject sound = Make ("AudioController");
		sound.AddComponent<AudioSource> ();
		AudioController audio = sound.AddComponent<AudioController> ();
		audio.jumpClip = new AudioClip { name = "Jump" };
		audio.starClip = new AudioClip { name = "Star" };
		audio.colorClip = new AudioClip { name = "Color" };
	}

	public static void Home () {
		Common ();
		Make ("AdsController").AddComponent<AdsController> ();
		LeaderboardController leaderboard = Make ("LeaderboardController").AddComponent<LeaderboardController> ();
		GameObject layer = Make ("Layer");
		// Adding a RectTransform replaces the object's Transform in slot 0 and keeps its parent
		// and position.
		layer.AddComponent<RectTransform> ();
		HomeController home = Make ("HomeController").AddComponent<HomeController> ();
		home.layer = layer.AddComponent<Image> ();
		home.homeMenu = Make ("HomeMenu");
		Button ("Play", home.homeMenu, home.PlayGame);
		home.soundOn = Button ("soundOn", home.homeMenu, home.ChangeSound);
		home.soundOff = Button ("soundOff", home.homeMenu, home.ChangeSound);
		// The Mode button gets a child ModeText label, which the controller fills in.
		home.modeText = Label ("ModeText", Button ("Mode", home.homeMenu, home.ChangeMode), "");
		Button ("Shop", home.homeMenu, home.ShopClick);
		Button ("Rate", home.homeMenu, home.RateClick);
		Button ("Leaderboard", home.homeMenu, leaderboard.showLeaderBoardsUI);
		home.exitMenu = Make ("ExitMenu");
		Button ("Exit", home.exitMenu, home.ExitClick);
		Button ("NoExit", home.exitMenu, home.NoExitClick);
		// Only the home menu is active at start. The exit menu's buttons cannot be clicked until
		// something activates it.
		home.exitMenu.SetActive (false);

		ShopManager shop = Make ("ShopManager").AddComponent<ShopManager> ();
		home.scrollView = Make ("ScrollView");
		home.bgShop = Make ("BgShop");
		// These shop parts are roots with no parent. Along with the scroll view they are hidden
		// below, so the shop's skin buttons cannot be clicked until the shop is opened.
		home.buttonBack = Button ("buttonBack", null, home.BackClick);
		home.shopText = Label ("ShopText", null, "SHOP").gameObject;
		// One Text serves as both the shop's star count and the home controller's total, so either
		// writer updates the same label.
		home.totalStarText = shop.starsText = Label ("StarText", null, "");
		home.starText = home.totalStarText.gameObject;
		home.starIcon = Make ("StarIcon");
		foreach (GameObject part in new[] { home.scrollView, home.bgShop, home.buttonBack, home.shopText, home.starText, home.starIcon })
			part.SetActive (false);
		shop.starParticle = Make ("StarParticle").AddComponent<ParticleSystem> ();
		// Four skins cost 0, 50, 100 and 250 stars, and their playerText is "1" to "4".
		shop.playerList = new[] { 0, 50, 100, 250 }.Select ((stars, i) => new ShopManager.Player { playerText = "" + (i + 1), stars = stars }).ToList ();
		// One button per skin, named Skin1 to Skin4 under ScrollView, each with Price, Lock and
		// Unlock children. The array follows playerList's order.
		shop.buttonPlayerList = shop.playerList.Select (skin => {
			GameObject button = Make ("Skin" + skin.playerText, home.scrollView);
			button.AddComponent<Button> ();
			PlayerButton playerButton = button.AddComponent<PlayerButton> ();
			playerButton.starText = Label ("Price", button, "");
			playerButton.lockPlayer = Make ("Lock", button);
			playerButton.unlockPlayer = Make ("Unlock", button);
			return button;
		}).ToArray ();
	}

	/// <summary>
	/// There are fifteen platform templates. Each template's index sets both its height and its
	/// colour rotation in Platform.
	/// </summary>
	static readonly string[] platforms = { "Circle", "Circle_3", "Line", "Plus", "Triangle_1", "Circle_5", "Line_3", "Triangle_2",
		"Circle_6", "Triangle_Circle", "Plus_3", "Line_4", "Circle_5_1", "Circle_6_1", "Line_2" };

	/// <summary>
	/// A platform is four coloured segments side by side, the one at x 0 in the middle of the
	/// jump; the Line ones slide right and wrap.
	/// </summary>
	static GameObject Platform (string name, int index, GameObject holder) {
		GameObject platform = Make (name, holder);
		// The height cycles 2, 3, 4 with the index. For example, "Line" at index 2 gets 4.
		platform.AddComponent<PlatformDestroyer> ().height = 2 + index % 3;
		for (int s = 0; s < 4; s++) {
			// Segments sit at local x -4, -2, 0 and 2, each 2 wide, so together they cover -5 to
			// 3.
			GameObject segment = Make ("Segment", platform, -4 + 2 * s, 0);
			segment.AddComponent<Collider2D> ().size = new Vector2 (2, 0.5f);
			// The colour rotates with the index. Circle (index 0) has colours 1, 2, 3, 4 from left
			// to right, and Circle_3 (index 1) has 2, 3, 4, 1.
			segment.AddComponent<PlatformController> ().color = 1 + (s + index) % 4;
			if (name.StartsWith ("Line")) {
				LinePlatform line = segment.AddComponent<LinePlatform> ();
				// Each segment of a Line platform is given the whole platform span, -5 to 3,
				// moving in direction 1.
				line.startPoint = new Vector3 (-5, 0, 0);
				line.endPoint = new Vector3 (3, 0, 0);
				line.direction = 1;
			}
		}
		return platform;
	}

	public static void Classic () {
		Common ();
		GameObject prefabs = Make ("Prefabs");
		// Templates under this inactive holder get no messages and are not found by
		// FindObjectsOfType. Their Instantiate copies are roots, so they are active.
		prefabs.SetActive (false);

		GameObject ball = Make ("Ball");
		ball.tag = "Player";
		// Gravity starts at 0, so the ball hangs still until the first tap.
		ball.AddComponent<Rigidbody2D> ().gravityScale = 0;
		ball.AddComponent<Collider2D> ().size = new Vector2 (0.5f, 0.5f);
		PlayerController player = ball.AddComponent<PlayerController> ();
		player.jumpforce = 5;
		player.listSpritePlayer = Enumerable.Range (1, 4).Select (i => new Sprite { name = "Skin" + i }).ToArray ();
		GameObject[] variants = Enumerable.Range (1, 4).Select (i => {
			GameObject variant = Make ("player" + i, ball);
			variant.AddComponent<SpriteRenderer> ();
			// Only the third variant is shown at start.
			variant.SetActive (i == 3);
			return variant;
		}).ToArray ();
		player.player1 = variants [0];
		player.player2 = variants [1];
		player.player3 = variants [2];
		player.player4 = variants [3];

		// The camera is a child of the ball, so it moves with it. The generator, a child of the
		// camera at y 6, stays 6 above the ball.
		GameObject camera = Make ("Main Camera", ball);
		camera.AddComponent<Camera> ();
		PlatformGenerator generator = Make ("PlatformGenerator", camera, 0, 6).AddComponent<PlatformGenerator> ();
		generator.pointGenerator = Make ("PointGenerator").transform;
		generator.star = Make ("Star", prefabs);
		generator.star.AddComponent<Collider2D> ().size = new Vector2 (0.5f, 0.5f);
		generator.star.AddComponent<StarController> ();
		// There are four colour-item templates. Each lists the colours it may give, for example
		// the first gives {1, 2}.
		generator.changeColorItems = new[] { new[] { 1, 2 }, new[] { 2, 3 }, new[] { 3, 4 }, new[] { 1, 2, 3, 4 } }.Select (colors => {
			GameObject item = Make ("ChangeColor", prefabs);
			item.AddComponent<Collider2D> ().size = new Vector2 (0.5f, 0.5f);
			item.AddComponent<ChangeColor> ().numberColor = colors.ToList ();
			return item;
		}).ToArray ();
		// The pool's template order matches the platforms array.
		Make ("ObjectPooler").AddComponent<ObjectPooler> ().poolObjects = platforms.Select ((name, i) => Platform (name, i, prefabs)).ToArray ();

		// The floor at y -4 is 10 wide and has a PlatformController with no colour set.
		GameObject bottom = Make ("Bottom", null, 0, -4);
		bottom.AddComponent<Collider2D> ().size = new Vector2 (10, 0.5f);
		bottom.AddComponent<PlatformController> ();

		GameController game = Make ("GameController").AddComponent<GameController> ();
		game.ball = ball;
		game.scoreText = Label ("Score", null, "0");
		// The "+1" template lives under Prefabs, so only its clones are seen.
		game.scoreEffect = Label ("ScoreEffect", prefabs, "+1").gameObject;
		game.starParticle = Make ("StarParticle").AddComponent<ParticleSystem> ();
	}

	public static void Darkness () {
		Classic ();
		// Step cleared the scene before building, so the only PlayerController found is the ball
		// Classic just made.
		Make ("Shadow").AddComponent<ShadowController> ().player = Object.FindObjectOfType<PlayerController> ().gameObject;
	}
}
