// Stand-in for the Unity engine, which no registry serves: its value types and static services (Vector3,
// Quaternion, Color, Random, Screen, Debug, Gizmos) and the attributes the game's scripts carry.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		// Equal within 1e-5, as in Unity.
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		/// <summary>
		/// Equals uses the same 1e-5 tolerance here, while Unity's Vector3.Equals compares the
		/// components exactly.
		/// </summary>
		public override bool Equals (object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode () { return (x, y, z).GetHashCode (); }

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		/// <summary>
		/// t is not clamped here, while Unity's Vector3.Lerp clamps it to 0..1.
		/// </summary>
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public override string ToString () { return string.Format ("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color black { get { return new Color (0, 0, 0, 1); } }
		public static Color clear { get { return new Color (0, 0, 0, 0); } }
		public static Color yellow { get { return new Color (1, 0.92f, 0.016f, 1); } }

		/// <summary>
		/// t is not clamped here, unlike Unity's Color.Lerp, which clamps it to 0..1.
		/// </summary>
		public static Color Lerp (Color x, Color y, float t) {
			return new Color (x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
		public override string ToString () { return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();
		public static float Range (float min, float max) { return min + (float)random.NextDouble () * (max - min); }
		/// <summary>The maximum is excluded.</summary>
		public static int Range (int min, int max) { return min < max ? random.Next (min, max) : min; }
	}

	public static class Screen {
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.Error.WriteLine (message); }
	}

	/// <summary>Keeps what it was last asked to draw, as the editor's view would show it.</summary>
	public static class Gizmos {
		public static Color color { get; set; }
		public static Vector3 wireSphereCenter { get; private set; }
		public static float wireSphereRadius { get; private set; }

		public static void DrawWireSphere (Vector3 center, float radius) {
			wireSphereCenter = center;
			wireSphereRadius = radius;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public RequireComponent (Type requiredComponent) {}
	}
}

namespace UnityEngine.UI {
	/// <summary>Unity's UI text; here only so that the scripts' using of this namespace resolves.</summary>
	public class Text : Behaviour {
	}
}
