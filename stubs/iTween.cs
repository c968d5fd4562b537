// Stand-in for the iTween tween library, which no registry serves. Each call adds an iTween component to
// the tweened object, so the engine's frames drive it and it stops with its object. Keys are read with
// their case ignored; the end value is set exactly, then oncomplete is sent. A tween's clock runs only in the
// frames when its object is active. When it begins, after its delay, it stops the other begun tweens of its
// kind (move, rotate, scale, colour) on its object.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	string kind;
	Hashtable args;
	float delay, time;
	int frames;
	bool running;
	Vector3 from, to;
	Color fromColor, toColor;
	Renderer tinted;

	public static Hashtable Hash (params object[] args) {
		var hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash [args [i]] = args [i + 1];
		}
		return hash;
	}

	public static void MoveTo (GameObject target, Vector3 position, float time) { MoveTo (target, Hash ("position", position, "time", time)); }
	public static void MoveTo (GameObject target, Hashtable args) { Add (target, "position", args); }
	public static void MoveBy (GameObject target, Hashtable args) { Add (target, "amount", args); }
	public static void RotateTo (GameObject target, Vector3 rotation, float time) { Add (target, "rotation", Hash ("rotation", rotation, "time", time)); }
	public static void ScaleTo (GameObject target, Vector3 scale, float time) { Add (target, "scale", Hash ("scale", scale, "time", time)); }
	public static void ColorTo (GameObject target, Color color, float time) { ColorTo (target, Hash ("color", color, "time", time)); }
	public static void ColorTo (GameObject target, Hashtable args) { Add (target, "color", args); }

	static void Add (GameObject target, string kind, Hashtable args) {
		var tween = target.AddComponent<iTween> ();
		tween.kind = kind;
		tween.args = new Hashtable ();
		foreach (DictionaryEntry e in args) {
			tween.args [((string)e.Key).ToLowerInvariant ()] = e.Value;
		}
		tween.delay = tween.Number ("delay", 0);
	}

	float Number (string key, float otherwise) { return args.ContainsKey (key) ? Convert.ToSingle (args [key]) : otherwise; }

	Vector3 Point (string key) { return args [key] is Transform t ? t.position : (Vector3)args [key]; }

	bool Local { get { return args.ContainsKey ("islocal") && (bool)args ["islocal"]; } }

	string Group { get { return kind == "amount" ? "position" : kind; } }

	// As the engine starts new scripts before any Update, a tween without delay begins before the one it stops
	// can run on.
	void Start () {
		if (delay < 1e-4f) {
			Begin ();
		}
	}

	void Begin () {
		running = true;
		foreach (iTween other in gameObject.components.OfType<iTween> ().Where (o => o != this && o.running && o.Group == Group).ToList ()) {
			Destroy (other);
		}
		if (kind == "color") {
			tinted = GetComponent<Renderer> ();
			fromColor = tinted != null ? tinted.material.color : Color.clear;
			toColor = (Color)args ["color"];
		} else {
			from = kind == "rotation" ? transform.eulerAngles : kind == "scale" ? transform.localScale : Local ? transform.localPosition : transform.position;
			to = kind == "amount" ? from + (Vector3)args ["amount"] : Point (kind);
		}
		time = Number ("time", args.ContainsKey ("speed") ? Vector3.Distance (from, to) / Number ("speed", 1) : 1);
		if (args.ContainsKey ("looktarget")) {
			transform.LookAt (Point ("looktarget"));
		}
		Callback ("onstart");
	}

	void Update () {
		float elapsed = ++frames * Time.deltaTime;
		if (!running) {
			if (elapsed < delay - 1e-4f) {
				return;
			}
			Begin ();
		}
		// Timed from the end of the delay, in the frames that the tween has run.
		float t = time <= 0 ? 1 : Math.Max (0, Math.Min (1, (elapsed - delay) / time));
		if (t > 1 - 1e-4f) {
			t = 1;
		}
		Apply (Ease (t));
		if (t == 1) {
			Destroy (this);
			Callback ("oncomplete");
		}
	}

	float Ease (float t) {
		switch (args ["easetype"] as string) {
		case "easeInQuad":
			return t * t;
		case "easeOutQuad":
			return t * (2 - t);
		default:
			return t;
		}
	}

	void Apply (float t) {
		if (kind == "color") {
			if (tinted != null) {
				tinted.material.color = Color.Lerp (fromColor, toColor, t);
			}
			return;
		}
		Vector3 v = t == 1 ? to : Vector3.Lerp (from, to, t);
		if (kind == "rotation") {
			transform.eulerAngles = v;
		} else if (kind == "scale") {
			transform.localScale = v;
		} else if (Local) {
			transform.localPosition = v;
		} else {
			transform.position = v;
		}
	}

	// Sent with SendMessage to the tweened object, or to the named target.
	void Callback (string name) {
		if (args [name] is string method) {
			GameObject target = args [name + "target"] as GameObject ?? gameObject;
			if (target != null) {
				target.SendMessage (method, args [name + "params"]);
			}
		}
	}
}
