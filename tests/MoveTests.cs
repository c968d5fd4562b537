/*
 * Tests waypoint movement. Build links three waypoints, hides all but the first and places the
 * player there. Each test gazes at a waypoint, a save trigger or a chair, then checks where the
 * player ends up, which waypoints are lit and how they fade in. The save test also checks that a
 * death returns the player to the stored waypoint.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MoveTests : SceneTest {
	GameObject home, next, far;
	MoveController player;

	// Three waypoints: home at the origin, next 3 units along x, far 4 units behind next.
	void Build (int progress) {
		Scene.Control (progress, 0);
		var waypoints = new GameObject ("Waypoints");
		home = Scene.Waypoint (waypoints.transform, Vector3.zero);
		next = Scene.Waypoint (waypoints.transform, new Vector3 (3, 0, 0));
		far = Scene.Waypoint (waypoints.transform, new Vector3 (3, 0, 4));
		// home links to next, and next links back to home and on to far, which only next reaches.
		Scene.Script (home).waypoint1 = next;
		Scene.Script (next).waypoint1 = home;
		Scene.Script (next).waypoint2 = far;
		// Both start hidden; the player's start shows next only at progress 1.
		next.SetActive (false);
		far.SetActive (false);
		player = Scene.Player (waypoints, home, next);
		// 0.04 s of engine time runs the player's first updates before any check.
		Engine.Run (0.04f);
	}

	[Fact]
	public void AtLaunchThePlayerStandsAtTheFirstWaypointWithItsNeighboursLitPastProgressZero () {
		Build (1);
		Assert.Equal (new Vector3 (0, 1, 0), player.transform.position);
		Assert.True (next.activeSelf);
		Assert.Equal (new [] { next }, player.nearbyWaypoints);

		// Reset clears the scene, so the same test can rebuild at progress 0.
		Engine.Reset ();
		Build (0);
		Assert.Equal (new Vector3 (0, 1, 0), player.transform.position);
		Assert.False (next.activeSelf);
		Assert.Empty (player.nearbyWaypoints);
	}

	[Fact]
	public void GazingAtAWaypointMovesThePlayerThereAndFadesInItsNeighbours () {
		Build (1);
		// 1.4 s gazes, even two in a row split by a frame, stay under the 1.5 s a waypoint needs,
		// so the player doesn't move.
		Scene.Gaze (Scene.Script (next).SetGazedAt, 1.4f);
		Engine.Frame ();
		Scene.Gaze (Scene.Script (next).SetGazedAt, 1.4f);
		Engine.Frame ();
		Assert.Equal (new Vector3 (0, 1, 0), player.transform.position);
		Assert.True (next.activeSelf);

		Scene.Gaze (Scene.Script (next).SetGazedAt, 1.6f);
		// At 1.6 s the gazed waypoint hides at once, and 0.2 s later its neighbours far and home
		// appear, still transparent.
		Assert.False (next.activeSelf);
		Assert.False (far.activeSelf);
		Engine.Run (0.2f);
		Assert.True (far.activeSelf && home.activeSelf);
		// The alpha is compared to 1 decimal place.
		Assert.Equal (0, far.transform.GetChild (0).GetComponent<Renderer> ().material.color.a, 1);
		Engine.Run (0.8f);
		// The move takes as many seconds as it is long, sqrt(10) from (0, 1, 0) to (3, 0, 0): 1.1 s in, x is 1.04.
		Assert.InRange (player.transform.position.x, 1.0f, 1.1f);
		Engine.Run (2.5f);
		Assert.Equal (new Vector3 (3, 1, 0), player.transform.position);
		// By 4.5 s the move has finished at the waypoint plus 1 unit of height, and the fade-in is
		// complete.
		Assert.Equal (Color.white, far.transform.GetChild (0).GetComponent<Renderer> ().material.color);
	}

	[Fact]
	public void TheWaypointGizmoIsAYellowHalfUnitSphereWhileDrawn () {
		GameObject go = Scene.Add ("Gizmo", null, new Vector3 (1, 2, 3));
		Waypoint waypoint = go.AddComponent<Waypoint> ();
		// With drawing off nothing is drawn, so the recorded radius stays 0.
		waypoint.drawGizmos = false;
		go.SendMessage ("OnDrawGizmos");
		Assert.Equal (0, Gizmos.wireSphereRadius);

		waypoint.drawGizmos = true;
		go.SendMessage ("OnDrawGizmos");
		Assert.Equal (Color.yellow, Gizmos.color);
		Assert.Equal (0.5f, Gizmos.wireSphereRadius);
		Assert.Equal (new Vector3 (1, 2, 3), Gizmos.wireSphereCenter);
	}

	[Fact]
	public void ASaveTriggerStoresItsWaypointAndADeathRespawnsThePlayerThere () {
		Build (1);
		// The 1-unit save trigger sits at (3, 1, 0), where the player stands after reaching next
		// at (3, 0, 0).
		Trigger ("Save", new Vector3 (3, 1, 0), 1).AddComponent<TriggerSave> ().waypointNumber = 1;
		Scene.Gaze (Scene.Script (next).SetGazedAt, 1.6f);
		Engine.Run (3.5f);
		Assert.Equal (1, GameControl.control.progressIntegers ["Waypoint"]);
		Assert.True (File.Exists (SaveFile ("PI")));

		// Moving on to far leaves the save trigger behind, so the respawn below can only come from
		// the stored waypoint.
		Scene.Gaze (Scene.Script (far).SetGazedAt, 1.6f);
		Engine.Run (4.5f);
		player.DisableWaypoints ();
		player.PlayerDiedEvent ();
		Animator hud = player.HUDCanvasObject.GetComponent<Animator> ();
		Assert.True (hud.GetBool ("FadeScreenBlack"));
		Engine.Run (1);
		// 1 s after death, under the black screen, the player has dropped to y 0.85.
		Assert.Equal (0.85f, player.transform.position.y, 2);
		Assert.False (hud.GetBool ("FadeScreenClear"));
		Engine.Run (1.1f);
		// After 2.1 s the player is back at waypoint 1's standing point, with next's neighbours
		// home and far lit again.
		Assert.Equal (new Vector3 (3, 1, 0), player.transform.position);
		Assert.True (player.masterParentWaypoint.activeSelf);
		Assert.True (home.activeSelf && far.activeSelf);
		Assert.True (hud.GetBool ("FadeScreenClear"));
	}

	[Fact]
	public void GazingAtTheChairSeatsThePlayerAndQueuesOnlyItsWaypoint () {
		Build (1);
		// A 1-unit box at (0, 1.2, 0) spans y 0.7 to 1.7, so it holds the player at (0, 1, 0).
		GameObject chair = Trigger ("Chair", new Vector3 (0, 1.2f, 0), 1);
		InteractItem item = chair.AddComponent<InteractItem> ();
		item.itemName = "Chair";
		item.outlineObject = Scene.Add ("Outline", chair.transform, Vector3.zero, false);
		item.waypointToEnable = far;
		// Two 1.9 s gazes fall short of the chair's 2 s.
		Scene.Gaze (item.SetGazedAt, 1.9f);
		Engine.Frame ();
		Scene.Gaze (item.SetGazedAt, 1.9f);
		Assert.Equal (new Vector3 (0, 1, 0), player.transform.position);

		Engine.Frame ();
		Scene.Gaze (item.SetGazedAt, 2.1f);
		Engine.Run (9);
		Assert.Equal (new Vector3 (-2.8f, 6.2f, 4.2f), player.transform.position);
		// Only waypointToEnable, far, is queued, and the other waypoints stay hidden.
		Assert.Equal (new [] { far }, player.nearbyWaypoints);
		Assert.False (home.activeSelf || next.activeSelf);
	}
}
