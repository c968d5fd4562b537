// Stand-in for the Unity engine, which no registry serves: its object model (Object, GameObject,
// Component, Behaviour, MonoBehaviour, Transform) as far as the game's scripts use it. Engine.cs runs it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator == (Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return o != null; }

		/// <summary>
		/// Unity delays actual destruction until after the current Update loop. This stub removes a
		/// component at once and passes a GameObject straight to Engine.Remove.
		/// </summary>
		public static void Destroy (Object obj) {
			if (obj is GameObject go) {
				Engine.Remove (go);
			} else if (obj is Component c && !c.destroyed) {
				c.gameObject.components.Remove (c);
				c.destroyed = true;
				c.Sync (false);
			}
		}
		public static void DestroyObject (Object obj) { Destroy (obj); }

		public static T[] FindObjectsOfType<T> () where T : Object {
			return Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().ToArray ();
		}

		/// <summary>
		/// This stub marks the root of the target's hierarchy as kept. Unity keeps only root
		/// objects and warns when given a child.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) { Owner (target).transform.root.gameObject.persistent = true; }

		/// <summary>Copies the object, its children and its components' fields (references within the copied
		/// hierarchy point at the copies), and activates the copy at the position.</summary>
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			var map = new Dictionary<Object, Object> ();
			GameObject copy = Copy (Owner (original), map, true);
			foreach (Component c in map.Values.OfType<Component> ()) {
				for (System.Type t = c.GetType (); t != typeof (Object); t = t.BaseType) {
					foreach (var f in t.GetFields (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)) {
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out Object to)) {
							f.SetValue (c, to);
						}
					}
				}
			}
			copy.name += "(Clone)";
			// The rotation argument is ignored here, while Unity gives the copy that rotation.
			copy.transform.position = position;
			// The copy is always activated here, even from an inactive original, whereas Unity's
			// copy keeps the original's active state.
			copy.SetActive (true);
			return (T)(original is GameObject ? copy : map [original]);
		}

		// The copy's root stays inactive until its fields are mapped, so nothing wakes before then.
		static GameObject Copy (GameObject original, Dictionary<Object, Object> map, bool root) {
			var copy = new GameObject (original.name) { tag = original.tag, layer = original.layer, active = !root && original.active };
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.eulerAngles = original.transform.eulerAngles;
			copy.transform.localScale = original.transform.localScale;
			map [original] = copy;
			map [original.transform] = copy.transform;
			foreach (Component c in original.components.Where (c => !(c is Transform))) {
				Component k = c.CopyTo (copy);
				copy.components.Add (k);
				map [c] = k;
			}
			foreach (Transform child in original.transform) {
				Copy (child.gameObject, map, false).transform.SetParent (copy.transform);
			}
			return copy;
		}

		static GameObject Owner (Object o) { return o as GameObject ?? ((Component)o).gameObject; }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true, persistent;

		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public void SetActive (bool value) {
			if (active != value) {
				active = value;
				foreach (Transform t in transform.Subtree ()) {
					t.gameObject.Refresh ();
				}
			}
		}

		// Tells each component whether its object is now active in the hierarchy.
		internal void Refresh () {
			foreach (Component c in components.ToArray ()) {
				c.Sync (activeInHierarchy);
			}
		}

		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add (c);
			c.Sync (activeInHierarchy);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T GetComponentInChildren<T> () { return transform.Subtree ().Select (t => t.GetComponent<T> ()).FirstOrDefault (c => c != null); }
		public T GetComponentInParent<T> () {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.GetComponent<T> ();
				if (c != null) {
					return c;
				}
			}
			return default (T);
		}

		/// <summary>Calls the named method on each MonoBehaviour of the object, with the argument where the
		/// method takes one.</summary>
		public void SendMessage (string methodName, object value = null) {
			if (!Engine.Send (this, methodName, value)) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
		public T GetComponentInParent<T> () { return gameObject.GetComponentInParent<T> (); }

		// Called as the object's active state in the hierarchy may have changed.
		internal virtual void Sync (bool active) {}

		internal virtual Component CopyTo (GameObject owner) {
			var c = (Component)MemberwiseClone ();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; Sync (gameObject.activeInHierarchy); } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, live;
		internal List<Coroutine> routines = new List<Coroutine> ();

		internal override void Sync (bool active) {
			if (active && !destroyed && !awoken) {
				awoken = true;
				Engine.Call (this, "Awake", null);
			}
			bool on = gameObject.activeInHierarchy && enabled && !destroyed;
			if (on != live) {
				live = on;
				// Coroutines are dropped here whenever the script goes off, including when only
				// enabled is set to false. Unity stops them when the object is deactivated or the
				// script destroyed, not when the script alone is disabled.
				if (!on) {
					routines.Clear ();
				}
				Engine.Call (this, on ? "OnEnable" : "OnDisable", null);
			}
		}

		internal override Component CopyTo (GameObject owner) {
			var c = (MonoBehaviour)base.CopyTo (owner);
			c.awoken = c.started = c.live = false;
			c.routines = new List<Coroutine> ();
			return c;
		}

		public Coroutine StartCoroutine (IEnumerator routine) {
			var c = new Coroutine { routine = routine };
			routines.Add (c);
			Engine.Resume (this, c);
			return c;
		}

		public Coroutine StartCoroutine (string methodName, object value = null) {
			return StartCoroutine ((IEnumerator)Engine.Call (this, methodName, value));
		}

		public static void print (object message) { Debug.Log (message); }
	}

	/// <summary>Positions compose by adding the parent's position; rotation and scale are kept but not
	/// composed.</summary>
	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform> ();

		public Vector3 localPosition;
		public Vector3 eulerAngles;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		// Keeps the world position, as Unity does.
		public Transform parent {
			get { return parentTransform; }
			set { Vector3 p = position; SetParent (value); position = p; }
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }

		/// <summary>
		/// This stub keeps the local position, so the world position moves with the new parent.
		/// Unity's one-argument SetParent keeps the world position, as the parent setter here does.
		/// </summary>
		public void SetParent (Transform p) {
			parentTransform?.children.Remove (this);
			parentTransform = p;
			p?.children.Add (this);
			foreach (Transform t in Subtree ()) {
				t.gameObject.Refresh ();
			}
		}

		public Transform GetChild (int index) { return children [index]; }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }

		public void Rotate (Vector3 eulers) { eulerAngles += eulers; }

		public void LookAt (Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			eulerAngles = new Vector3 (-(float)System.Math.Atan2 (d.y, System.Math.Sqrt (d.x * d.x + d.z * d.z)) * 57.29578f,
				(float)System.Math.Atan2 (d.x, d.z) * 57.29578f, 0);
		}

		internal IEnumerable<Transform> Subtree () {
			yield return this;
			foreach (Transform c in children.ToList ()) {
				foreach (Transform t in c.Subtree ()) {
					yield return t;
				}
			}
		}
	}
}
