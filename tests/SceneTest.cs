using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts with an empty scene and a new save folder.</summary>
public abstract class SceneTest : IDisposable {
	protected SceneTest () {
		Engine.Reset ();
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
	}

	public void Dispose () {
		Engine.Reset ();
		Directory.Delete (Application.persistentDataPath, true);
	}

	protected static string SaveFile (string name) { return Path.Combine (Application.persistentDataPath, "cbvr42" + name + ".dat"); }

	/// <summary>The player rig at a waypoint at the origin, after its first frames.</summary>
	protected static MoveController Player () {
		var waypoints = new GameObject ("Waypoints");
		GameObject start = Scene.Waypoint (waypoints.transform, Vector3.zero);
		MoveController player = Scene.Player (waypoints, start);
		Engine.Run (0.04f);
		return player;
	}

	/// <summary>A trigger box with the given size at a position.</summary>
	protected static GameObject Trigger (string name, Vector3 position, float size) {
		GameObject go = Scene.Add (name, null, position);
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.isTrigger = true;
		box.size = new Vector3 (size, size, size);
		return go;
	}
}
