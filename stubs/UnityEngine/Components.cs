// Stand-in for the Unity engine, which no registry serves: the built-in components that the game's
// scripts use. Nothing is drawn, heard or animated: each keeps what it is told, for the scripts and the host
// to read back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		/// <summary>The Camera whose active object is tagged "MainCamera".</summary>
		public static Camera main {
			get { return Engine.objects.Where (g => g.tag == "MainCamera" && g.activeInHierarchy).Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}
	}

	public class Material : Object {
		Dictionary<string, float> floats = new Dictionary<string, float> ();
		Dictionary<string, Color> colors = new Dictionary<string, Color> ();

		public Color color { get { return GetColor ("_Color"); } set { SetColor ("_Color", value); } }
		public void SetFloat (string name, float value) { floats [name] = value; }
		public float GetFloat (string name) { return floats.TryGetValue (name, out float v) ? v : 0; }
		public void SetColor (string name, Color value) { colors [name] = value; }
		public Color GetColor (string name) { return colors.TryGetValue (name, out Color c) ? c : Color.white; }

		internal Material Copy () {
			var m = (Material)MemberwiseClone ();
			m.floats = new Dictionary<string, float> (floats);
			m.colors = new Dictionary<string, Color> (colors);
			return m;
		}
	}

	/// <summary>One Material per Renderer, as Renderer.material gives in Unity.</summary>
	public class Renderer : Component {
		public Material material { get; set; } = new Material ();

		internal override Component CopyTo (GameObject owner) {
			var r = (Renderer)base.CopyTo (owner);
			r.material = material.Copy ();
			return r;
		}
	}

	public struct AnimatorStateInfo {
		public float normalizedTime { get; internal set; }
	}

	/// <summary>Keeps its parameters; a set trigger reads as true. The host sets the state's time.</summary>
	public class Animator : Behaviour {
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		internal AnimatorStateInfo state;

		public void SetBool (string name, bool value) { parameters [name] = value; }
		public void SetTrigger (string name) { parameters [name] = true; }
		public void ResetTrigger (string name) { parameters.Remove (name); }
		public void SetFloat (string name, float value) { parameters [name] = value; }
		public bool GetBool (string name) { return parameters.TryGetValue (name, out object v) && (bool)v; }
		public float GetFloat (string name) { return parameters.TryGetValue (name, out object v) ? (float)v : 0; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) { return state; }

		internal override Component CopyTo (GameObject owner) {
			var a = (Animator)base.CopyTo (owner);
			a.parameters = new Dictionary<string, object> (parameters);
			return a;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class TextMesh : Component {
		public string text;
	}

	/// <summary>Alive for its 5 s duration after Play or after its object is enabled.</summary>
	public class ParticleSystem : Component {
		float playedAt = float.NegativeInfinity;
		bool wasActive;

		public bool isPlaying { get { return IsAlive (true); } }
		public void Play () { playedAt = Time.time; }
		public bool IsAlive (bool withChildren) { return Time.time < playedAt + 5; }

		internal override void Sync (bool active) {
			if (active && !wasActive) {
				Play ();
			}
			wasActive = active;
		}
	}

	/// <summary>Marks what moves: colliders on its object or its children take part in triggers.</summary>
	public class Rigidbody : Component {
	}

	/// <summary>Bounds are axis-aligned boxes around the object's position: rotation and scale are not
	/// applied.</summary>
	public abstract class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		internal abstract Vector3 extents { get; }
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		internal bool Overlaps (Collider other) {
			Vector3 d = transform.position + center - other.transform.position - other.center, e = extents + other.extents;
			return System.Math.Abs (d.x) < e.x && System.Math.Abs (d.y) < e.y && System.Math.Abs (d.z) < e.z;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		internal override Vector3 extents { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		internal override Vector3 extents { get { return new Vector3 (radius, radius, radius); } }
	}
}
