// Stand-in for the Unity engine, which no registry serves: the player loop that Unity runs (frames,
// Start/Update/LateUpdate, coroutines, trigger messages, level loading). Engine is the host's side, which
// Unity's API lacks: the example and the tests build a scene, then run frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		internal static int frame;

		/// <summary>Runs one frame of 0.02 s: Start, trigger messages, WaitForFixedUpdate, Update, other
		/// coroutines, LateUpdate.</summary>
		public static void Frame () {
			frame++;
			Time.time = (float)(frame * (double)Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b.live && !b.started) {
					b.started = true;
					Call (b, "Start", null);
				}
			}
			Triggers ();
			// Fixed-step coroutines resume exactly once per frame here, unlike Unity, where the
			// fixed step can run zero or several times in one frame.
			Resume (true);
			Each ("Update");
			Resume (false);
			Each ("LateUpdate");
		}

		public static void Run (float seconds) {
			for (int i = (int)Math.Round (seconds / Time.deltaTime); i > 0; i--) {
				Frame ();
			}
		}

		public static void RegisterLevel (int level, Action build) { levels [level] = build; }

		/// <summary>Destroys every object but those kept by DontDestroyOnLoad and builds the level.</summary>
		public static void LoadLevel (int level) {
			foreach (GameObject go in objects.Where (g => g.transform.parent == null && !g.persistent).ToList ()) {
				Remove (go);
			}
			Application.loadedLevel = level;
			levels [level] ();
		}

		/// <summary>Empties the scene, the levels and the clock, for the next test.</summary>
		public static void Reset () {
			foreach (GameObject go in objects.ToList ()) {
				Remove (go);
			}
			levels.Clear ();
			touching.Clear ();
			frame = 0;
			Time.time = 0;
			Application.loadedLevel = 0;
			Gizmos.color = default (Color);
			Gizmos.DrawWireSphere (Vector3.zero, 0);
		}

		/// <summary>Sets the normalized time of the animator's current state, as its playing clip would.</summary>
		public static void SetNormalizedTime (Animator animator, float normalizedTime) { animator.state.normalizedTime = normalizedTime; }

		internal static void Remove (GameObject go) {
			if (go.destroyed) {
				return;
			}
			List<Transform> tree = go.transform.Subtree ().ToList ();
			go.transform.parent = null;
			foreach (Transform t in tree) {
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) {
					c.destroyed = true;
					c.Sync (false);
				}
				objects.Remove (t.gameObject);
			}
		}

		static List<MonoBehaviour> Behaviours () { return objects.SelectMany (g => g.components).OfType<MonoBehaviour> ().ToList (); }

		static void Each (string message) {
			foreach (MonoBehaviour b in Behaviours ()) {
				if (b.live && b.started) {
					Call (b, message, null);
				}
			}
		}

		static void Resume (bool fixedStep) {
			foreach (MonoBehaviour b in Behaviours ()) {
				foreach (Coroutine c in b.routines.ToList ()) {
					bool due = c.wait is WaitForFixedUpdate ? fixedStep
						: !fixedStep && frame > c.frame && (!(c.wait is WaitForSeconds w) || Time.time >= c.time + w.seconds - 1e-4f);
					if (due && b.live && b.routines.Contains (c)) {
						Resume (b, c);
					}
				}
			}
		}

		internal static void Resume (MonoBehaviour owner, Coroutine c) {
			if (Invoke (() => c.routine.MoveNext ())) {
				c.wait = c.routine.Current;
				c.frame = frame;
				c.time = Time.time;
			} else {
				owner.routines.Remove (c);
			}
		}

		// Each pair of enabled colliders on active objects, one a trigger and one under a Rigidbody, whose bounds
		// overlap.
		static void Triggers () {
			List<Collider> colliders = objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<Collider> ().Where (c => c.enabled).ToList ();
			var moving = new HashSet<Collider> (colliders.Where (c => c.GetComponentInParent<Rigidbody> () != null));
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders [i], b = colliders [j];
					if ((a.isTrigger || b.isTrigger) && (moving.Contains (a) || moving.Contains (b)) && a.gameObject != b.gameObject && a.Overlaps (b)) {
						now.Add ((a, b));
					}
				}
			}
			foreach (var pair in now) {
				Touch (pair, touching.Contains (pair) ? "OnTriggerStay" : "OnTriggerEnter");
			}
			foreach (var pair in touching.Where (p => !now.Contains (p) && p.Item1.Live && p.Item2.Live)) {
				Touch (pair, "OnTriggerExit");
			}
			touching = now;
		}

		static void Touch ((Collider a, Collider b) pair, string message) {
			if (pair.a.Live && pair.b.Live) {
				Send (pair.a.gameObject, message, pair.b);
			}
			if (pair.a.Live && pair.b.Live) {
				Send (pair.b.gameObject, message, pair.a);
			}
		}

		internal static bool Send (GameObject go, string message, object value) {
			bool found = false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ().ToList ()) {
				if (Method (b.GetType (), message) != null && !b.destroyed) {
					found = true;
					Call (b, message, value);
				}
			}
			return found;
		}

		internal static object Call (MonoBehaviour b, string message, object value) {
			MethodInfo m = Method (b.GetType (), message);
			if (m == null) {
				return null;
			}
			return Invoke (() => m.Invoke (b, m.GetParameters ().Length == 0 ? null : new [] { value }));
		}

		static MethodInfo Method (Type type, string name) {
			if (!methods.TryGetValue ((type, name), out MethodInfo m)) {
				for (Type t = type; m == null && t != typeof (MonoBehaviour); t = t.BaseType) {
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length <= 1);
				}
				methods [(type, name)] = m;
			}
			return m;
		}

		// A script's exception is thrown on to the host, not hidden in a reflection wrapper.
		static T Invoke<T> (Func<T> call) {
			try {
				return call ();
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				throw;
			}
		}
	}

	public sealed class Coroutine {
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal float time;
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate {
	}

	public static class Time {
		/// <summary>
		/// Time.deltaTime is always 0.02 s in this stub, unlike Unity, where it is the measured
		/// duration of the last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
	}

	public static class Application {
		public static string persistentDataPath { get; set; }
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// This stub loads the level at once, inside the call, unlike Unity, which completes the
		/// load in a later frame.
		/// </summary>
		public static void LoadLevel (int index) { Engine.LoadLevel (index); }
	}
}
