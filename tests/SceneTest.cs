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

	/// <summary>A trigger box with the given size at a position.</summary>
	protected static GameObject Trigger (string name, Vector3 position, float size) {
		GameObject go = Scene.Add (name, null, position);
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.isTrigger = true;
		box.size = new Vector3 (size, size, size);
		return go;
	}
}
