// Stands in for the Unity engine: its values, static services and built-in components, only the
// members the game calls. Nothing is drawn or heard: what a player would see or hear is printed.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion {
		public static Quaternion identity = new Quaternion ();
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Rect {
		/// <summary>
		/// The arguments are discarded, unlike Unity's Rect, which keeps them.
		/// </summary>
		public Rect (float x, float y, float width, float height) {
		}
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) { return Math.Min (Math.Max (value, min), max); }
		public static float Clamp01 (float value) { return Clamp (value, 0, 1); }
		public static int Min (int a, int b) { return Math.Min (a, b); }
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public static class Time {
		/// <summary>
		/// Every frame lasts a fixed 0.02 s here. In Unity, deltaTime is the measured length of the
		/// last frame.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Screen {
		public static int width = 480, height = 800;
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		// Set by the host for one frame: a tap, and a key pressed.
		public static bool mouseButtonDown;
		public static KeyCode keyDown;

		/// <summary>
		/// The button argument is ignored, so any button number reports the host's tap.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return mouseButtonDown; }
		public static bool GetKeyDown (KeyCode key) { return keyDown == key; }
	}

	public static class Application {
		public static bool quit;

		public static void Quit () {
			quit = true;
			Debug.Log ("Quit");
		}

		public static void OpenURL (string url) { Debug.Log ("Opened " + url); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int> ();

		/// <summary>
		/// Values live only in memory for this process. Unity keeps them between runs.
		/// </summary>
		public static int GetInt (string key, int defaultValue = 0) { return values.GetValueOrDefault (key, defaultValue); }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class GUI {
		public static Color color = new Color (1, 1, 1, 1);
		public static int depth;

		public static void DrawTexture (Rect position, Texture2D image) {
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// A real HTTP GET; HttpClient honours http_proxy.
	public class WWW {
		Task<string> request;

		public WWW (string url) { request = new HttpClient ().GetStringAsync (url); }

		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return request.Exception?.InnerException.Message; } }
	}

	// Stands in for the sign-in and leaderboard service: it keeps each board's best.
	public static class Social {
		public class LocalUser {
			public bool authenticated;

			public void Authenticate (Action<bool> callback) {
				// Sign-in always succeeds here.
				authenticated = true;
				callback (true);
			}
		}

		public static LocalUser localUser = new LocalUser ();
		public static Dictionary<string, long> boards = new Dictionary<string, long> ();

		public static void ReportScore (long score, string board, Action<bool> callback) {
			if (localUser.authenticated) {
				boards [board] = Math.Max (score, boards.GetValueOrDefault (board));
				Debug.Log ("Score " + score + " reported to " + board);
			}
			callback (localUser.authenticated);
		}

		public static void ShowLeaderboardUI () {
			foreach (KeyValuePair<string, long> board in boards)
				Debug.Log ("Board " + board.Key + ": " + board.Value);
		}
	}

	public class Sprite : Object {
	}

	public class Texture2D : Object {
	}

	public class AudioClip : Object {
	}

	public class Camera : Component {
		public static Camera main { get { return Object.FindObjectOfType<Camera> (); } }
	}

	public class Rigidbody2D : Component {
		public float gravityScale = 1;
		public Vector2 velocity;
		public bool simulated = true;
	}

	// A box of the given size around its transform.
	public class Collider2D : Component {
		public Vector2 size = new Vector2 (1, 1);

		internal bool Overlaps (Collider2D other) {
			Vector3 a = transform.position, b = other.transform.position;
			return Math.Abs (a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs (a.y - b.y) < (size.y + other.size.y) / 2;
		}
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class ParticleSystem : Component {
		public bool isPlaying;

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class AudioSource : Component {
		public bool mute;

		public void PlayOneShot (AudioClip clip) {
			if (!mute)
				Debug.Log ("Played " + clip.name);
		}
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public class UnityEvent {
		List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call) { listeners.Add (call); }
		public void Invoke () { listeners.ForEach (call => call ()); }
	}
}

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text;
	}

	public class Image : MonoBehaviour {
	}

	public class Button : MonoBehaviour {
		public Events.UnityEvent onClick = new Events.UnityEvent ();
	}
}
