// Stands in for the Unity engine: its objects, components and hierarchy, only as far as the game
// calls them. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		// Every object of the current scene, parents before their children.
		internal static List<GameObject> scene = new List<GameObject> ();

		/// <summary>
		/// Copies the whole tree with its components, points references inside the copy at the copy
		/// and puts the copy at the scene's root as "NAME(Clone)".
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object {
			// Only a GameObject can be copied here. Unity's Instantiate also accepts a component
			// and returns the copy's matching component.
			GameObject source = original as GameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
			foreach (GameObject part in scene.Where (g => g.IsUnder (source)).ToList ()) {
				GameObject copy = new GameObject (part.name) { tag = part.tag, activeSelf = part.activeSelf };
				copies [part] = copy;
				copy.components = part.components.Select (c => (Component)(copies [c] = c.CopyTo (copy))).ToList ();
			}
			foreach (Component c in copies.Values.OfType<Component> ())
				for (Type t = c.GetType (); t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue (c) is Object o && copies.TryGetValue (o, out Object inCopy))
							f.SetValue (c, inCopy);
			GameObject root = (GameObject)copies [source];
			root.transform.parent = null;
			root.name = source.name + "(Clone)";
			return root as T;
		}

		public static void Destroy (Object obj) {
			GameObject gone = (GameObject)obj;
			// The object leaves the scene at once here, and a component argument fails the cast.
			// Unity accepts any Object and destroys it after the current Update loop.
			gone.activeSelf = false;
			scene.RemoveAll (g => g.IsUnder (gone));
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return scene.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}

		public static T FindObjectOfType<T> () where T : Object {
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			scene.Add (this);
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool IsUnder (GameObject root) {
			return this == root || (transform.parent != null && transform.parent.gameObject.IsUnder (root));
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public bool CompareTag (string value) {
			return tag == value;
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			if (component is Transform replacing && components.Count > 0) {
				replacing.parent = transform.parent;
				replacing.localPosition = transform.localPosition;
				components [0] = component;
			} else {
				components.Add (component);
			}
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awake, started;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal Component CopyTo (GameObject owner) {
			Component copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			copy.awake = copy.started = false;
			return copy;
		}
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine (System.Collections.IEnumerator routine) {
			Engine.StartCoroutine (this, routine);
		}
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion rotation;

		public Vector3 position {
			// Parents' rotation and scale are ignored here. Unity's position applies them.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void Translate (Vector3 translation) {
			localPosition += translation;
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}
}
