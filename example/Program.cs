// The start: does the host's part that Unity's player and the headset would do. It builds one small scene as
// the game's scene holds it, gazes at the waypoint by the chest until the player has moved there, gazes at
// the chest until its coins are credited, and prints the result and the save files.
using System;
using System.IO;
using UnityEngine;

Application.persistentDataPath = args.Length > 0 ? args [0] : Path.Combine (Directory.GetCurrentDirectory (), "save");
Directory.CreateDirectory (Application.persistentDataPath);

Scene.Control (1, 0, "Chest");
GameObject waypoints = new GameObject ("Waypoints");
GameObject home = Scene.Waypoint (waypoints.transform, Vector3.zero);
GameObject byChest = Scene.Waypoint (waypoints.transform, new Vector3 (4, 0, 0));
Scene.Script (home).waypoint1 = byChest;
Scene.Script (byChest).waypoint1 = home;
MoveController player = Scene.Player (waypoints, home, byChest);
InteractContainer chest = Scene.Chest ("Chest", new Vector3 (5.5f, 0, 0), 5);

Engine.Frame ();
Scene.Gaze (Scene.Script (byChest).SetGazedAt, 1.6f);
Engine.Run (5);
Console.WriteLine ("Player moved to " + player.transform.position);
Scene.Gaze (chest.SetGazedAt, 3.1f);
Engine.Run (3);
Console.WriteLine ("Gold: " + GameControl.control.progressIntegers ["Gold"]);
foreach (string file in Directory.GetFiles (Application.persistentDataPath, "cbvr42*.dat")) {
	Console.WriteLine ("Saved " + file);
}

/// <summary>Builds the scene's objects as the game's scripts look them up.</summary>
public static class Scene {
	public static GameObject Add (string name, Transform parent, Vector3 localPosition, bool active = true) {
		var go = new GameObject (name);
		go.SetActive (active);
		go.transform.SetParent (parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>The scene's GameControl with its starting keys, set before it wakes and loads the save files.
	/// Returns the control in charge, which is the first one where one is kept from an earlier level.</summary>
	public static GameControl Control (int progress, int gold, params string[] containers) {
		GameObject go = Add ("GameControl", null, Vector3.zero, false);
		GameControl control = go.AddComponent<GameControl> ();
		control.progressIntegers ["Progress"] = progress;
		control.progressIntegers ["Gold"] = gold;
		control.progressIntegers ["Waypoint"] = 0;
		foreach (string item in new [] { "Shield", "Sword", "GrappleHook" }) {
			control.inventoryBools [item] = false;
		}
		foreach (string container in containers) {
			control.containerStatus [container] = false;
		}
		go.SetActive (true);
		return GameControl.control;
	}

	/// <summary>A waypoint: a parent with a SphereCollider whose child 0 holds WaypointScript, an Animator and
	/// a Renderer.</summary>
	public static GameObject Waypoint (Transform parent, Vector3 position) {
		GameObject waypoint = Add ("Waypoint", parent, position);
		waypoint.AddComponent<SphereCollider> ();
		GameObject marker = Add ("Marker", waypoint.transform, Vector3.zero);
		marker.AddComponent<Animator> ();
		marker.AddComponent<Renderer> ();
		marker.AddComponent<WaypointScript> ();
		return waypoint;
	}

	public static WaypointScript Script (GameObject waypoint) { return waypoint.transform.GetChild (0).GetComponent<WaypointScript> (); }

	/// <summary>The player rig, with its Rigidbody: child 0 is the head, holding the main camera, the HUD, the bag, the "+N" text
	/// and, as child 4, the shield with its block and attack particles; child 1 is the portal fade box.</summary>
	public static MoveController Player (GameObject masterWaypoint, params GameObject[] saveableWaypoints) {
		GameObject player = Add ("Player", null, Vector3.zero, false);
		player.tag = "Player";
		player.AddComponent<BoxCollider> ();
		player.AddComponent<Rigidbody> ();
		player.AddComponent<AudioSource> ();
		GameObject head = Add ("Head", player.transform, Vector3.zero);
		Add ("Camera", head.transform, Vector3.zero).AddComponent<Camera> ().tag = "MainCamera";
		GameObject hud = Add ("HUD", head.transform, Vector3.zero);
		hud.AddComponent<Animator> ();
		GameObject bag = Add ("Bag", head.transform, new Vector3 (0, -0.3f, 0.6f), false);
		GameObject coinText = Add ("CoinText", head.transform, new Vector3 (0, 0.4f, 0.6f), false);
		coinText.AddComponent<TextMesh> ();
		GameObject shield = Add ("Shield", head.transform, new Vector3 (0, -0.1f, 0.3f));
		shield.AddComponent<Animator> ();
		shield.AddComponent<AudioSource> ();
		shield.AddComponent<BoxCollider> ().isTrigger = true;
		Add ("BlockParticles", shield.transform, Vector3.zero).AddComponent<ParticleSystem> ();
		Add ("AttackParticles", shield.transform, Vector3.zero).AddComponent<ParticleSystem> ();
		shield.AddComponent<ShieldScript> ();
		Add ("PortalFade", player.transform, Vector3.zero, false).AddComponent<Renderer> ();

		InventoryController inventory = player.AddComponent<InventoryController> ();
		inventory.playerBag = bag;
		inventory.coinTextObject = coinText;
		MoveController move = player.AddComponent<MoveController> ();
		move.masterParentWaypoint = masterWaypoint;
		move.masterBedroomWaypoint = masterWaypoint;
		move.HUDCanvasObject = hud;
		move.saveableWaypoints = saveableWaypoints;
		move.moveOffset = new Vector3 (0, 1, 0);
		move.VRLoginMeshDisable = move.VRLoginMeshEnable = move.VRLogoutMeshDisable = move.VRLogoutMeshEnable = move.VRGameLevels = new GameObject[0];
		player.SetActive (true);
		return move;
	}

	/// <summary>A chest under a parent of the given name, its trigger around it, with coins to spawn.</summary>
	public static InteractContainer Chest (string name, Vector3 position, int coins) {
		GameObject box = Add ("Box", Add (name, null, position).transform, Vector3.zero);
		box.AddComponent<BoxCollider> ().isTrigger = true;
		box.GetComponent<BoxCollider> ().size = new Vector3 (3, 3, 3);
		box.AddComponent<AudioSource> ();
		InteractContainer container = box.AddComponent<InteractContainer> ();
		container.ContainerTop = Add ("Lid", box.transform, Vector3.zero);
		container.ContainerTop.AddComponent<Animator> ();
		container.outlineObject = Add ("Outline", box.transform, Vector3.zero, false);
		container.coinsInside = coins;
		container.coinPrefab = Add ("Coin", null, Vector3.zero, false);
		container.coinPrefab.AddComponent<AudioSource> ();
		container.coinPrefab.AddComponent<coinInsideContainer> ();
		return container;
	}

	/// <summary>The headset's gaze: SetGazedAt(true), frames for the given seconds, SetGazedAt(false).</summary>
	public static void Gaze (Action<bool> setGazedAt, float seconds) {
		setGazedAt (true);
		Engine.Run (seconds);
		setGazedAt (false);
	}
}
