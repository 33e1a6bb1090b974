// Stands in for the Unity engine: the frame loop that the host (the start, the tests) runs, with
// its messages, coroutines, 2D physics and scene loading. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Engine {
		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wait;

			public bool Next () {
				if (!steps.MoveNext ())
					return false;
				wait = steps.Current is WaitForSeconds w ? w.seconds : 0;
				return true;
			}
		}

		static List<Routine> routines = new List<Routine> ();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)> ();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator steps) {
			Routine routine = new Routine { owner = owner, steps = steps };
			if (routine.Next ())
				routines.Add (routine);
		}

		/// <summary>
		/// Sends a message, the private method Unity calls by name, to each behaviour of the objects.
		/// </summary>
		static void Send (IEnumerable<GameObject> objects, string message, params object[] args) {
			foreach (MonoBehaviour behaviour in objects.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ()) {
				if (!behaviour.gameObject.activeInHierarchy)
					continue;
				Type type = behaviour.GetType ();
				if (!messages.TryGetValue ((type, message), out MethodInfo method))
					messages [(type, message)] = method = type.GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (message == "Awake" ? behaviour.awake : message == "Start" && behaviour.started)
					continue;
				behaviour.awake |= message == "Awake";
				behaviour.started |= message == "Start";
				method?.Invoke (behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : args, null);
			}
		}

		public static void Step () {
			if (SceneManager.loading >= 0) {
				Object.scene.Clear ();
				routines.Clear ();
				contacts.Clear ();
				SceneManager.scenes [SceneManager.loading] ();
				Debug.Log ("Scene " + SceneManager.loading + " loaded");
				SceneManager.loading = -1;
				// OnLevelWasLoaded always gets 0 here, whatever scene was built. Unity passes the
				// loaded level's index.
				Send (Object.scene, "OnLevelWasLoaded", 0);
			}
			List<GameObject> objects = Object.scene.ToList ();
			Send (objects, "Awake");
			Send (objects, "Start");
			Send (objects, "FixedUpdate");
			Physics ();
			Send (objects, "Update");
			foreach (Routine routine in routines.ToList ()) {
				if (!routine.owner.gameObject.activeInHierarchy || (routine.wait -= Time.deltaTime) > 0.0001f
					|| (routine.steps.Current is WWW www && !www.isDone))
					continue;
				if (!routine.Next ())
					routines.Remove (routine);
			}
			Send (objects, "OnGUI");
			Input.mouseButtonDown = false;
			Input.keyDown = KeyCode.None;
		}

		public static void Run (float seconds) {
			for (float t = 0; t < seconds - 0.0001f; t += Time.deltaTime)
				Step ();
		}

		static void Physics () {
			Collider2D[] colliders = Object.FindObjectsOfType<Collider2D> ();
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D> ().Where (b => b.simulated)) {
				body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
				body.transform.position += (Vector3)body.velocity * Time.deltaTime;
			}
			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();
			foreach (Collider2D a in colliders.Where (c => c.GetComponent<Rigidbody2D> ()?.simulated == true))
				foreach (Collider2D b in colliders.Where (c => c != a && c.Overlaps (a)))
					touching.Add (a.GetHashCode () < b.GetHashCode () ? (a, b) : (b, a));
			foreach ((Collider2D a, Collider2D b) in touching.Except (contacts).ToList ()) {
				// Every overlap counts as a trigger here, and nothing is pushed apart. Unity sends
				// OnTriggerEnter2D only when one collider is marked as a trigger.
				Send (new[] { a.gameObject }, "OnTriggerEnter2D", b);
				Send (new[] { b.gameObject }, "OnTriggerEnter2D", a);
			}
			contacts = touching;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// The scene builders, by build index; the host registers them.
		public static Action[] scenes;
		internal static int loading = -1;

		public static void LoadScene (int sceneBuildIndex) {
			loading = sceneBuildIndex;
		}
	}
}
