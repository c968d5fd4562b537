/*
 * Tests the two enemy scripts in a small built scene. Each test builds the GameControl and the
 * player, adds an inactive enemy with four hitboxes, two run waypoints, coins and an arrow prefab,
 * then activates it and walks the player into its trigger. It then drives the fight frame by frame
 * and checks the animator flags, the positions, the HUD fade and the credited gold. Engine.Reset
 * lets one test build the scene twice.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest {
	MoveController player;
	Animator hud;

	void Build (int progress, bool shield) {
		// The Shield flag is set on the control that Scene.Control returns, after it has woken, so
		// it replaces the false that Control put in.
		Scene.Control (progress, 0).inventoryBools ["Shield"] = shield;
		player = Player ();
		// The tests read FadeScreenBlack on this HUD Animator as the sign that the player was
		// killed.
		hud = player.HUDCanvasObject.GetComponent<Animator> ();
	}

	// An enemy at (0, 1, 6) with a trigger of radius 2, its voice as child 0, hitboxes of the given types, two
	// waypoints to run along, 2 coins and, for the archer, an arrow prefab.
	static T Enemy<T> (int enemyType, params int[] hitboxTypes) where T : MonoBehaviour, new() {
		// The enemy is built inactive, so its script does not wake until its hitboxes and fields
		// are set and SetActive(true) runs at the end.
		GameObject go = Scene.Add (typeof (T).Name, null, new Vector3 (0, 1, 6), false);
		SphereCollider trigger = go.AddComponent<SphereCollider> ();
		trigger.isTrigger = true;
		trigger.radius = 2;
		go.AddComponent<Animator> ();
		go.AddComponent<AudioSource> ();
		Scene.Add ("Voice", go.transform, Vector3.zero).AddComponent<AudioSource> ();
		T enemy = go.AddComponent<T> ();
		// hitboxTypes needs at least four entries. Entry i goes to the field hitbox(i+1), and each
		// hitbox starts inactive half a unit toward the player's side.
		for (int i = 0; i < 4; i++) {
			GameObject hitbox = Scene.Add ("Hitbox", go.transform, new Vector3 (0, 0, -0.5f), false);
			hitbox.AddComponent<BoxCollider> ();
			hitbox.AddComponent<Renderer> ();
			EnemyHitbox script = hitbox.AddComponent<EnemyHitbox> ();
			script.iEnemyType = enemyType;
			script.iHitBoxType = hitboxTypes [i];
			Set (enemy, "hitbox" + (i + 1), hitbox);
		}
		// From (0, 1, 6) to Run1 and on to Run2 is √5 + √5 ≈ 4.47 units, the distance that Enter
		// times.
		Set (enemy, "waypoints", new [] { Scene.Add ("Run1", null, new Vector3 (2, 1, 5)).transform, Scene.Add ("Run2", null, new Vector3 (0, 1, 4)).transform });
		Set (enemy, "coinsInside", 2);
		GameObject coin = Scene.Add ("Coin", null, Vector3.zero, false);
		coin.AddComponent<AudioSource> ();
		coin.AddComponent<coinInsideContainer> ();
		Set (enemy, "coinPrefab", coin);
		GameObject arrow = Scene.Add ("Arrow", null, Vector3.zero, false);
		arrow.tag = "Arrow";
		arrow.AddComponent<BoxCollider> ().size = new Vector3 (0.1f, 0.1f, 0.1f);
		arrow.AddComponent<ArrowFireAtPlayer> ();
		Set (enemy, "arrowPrefab", arrow);
		Set (enemy, "arrowSpawnLoc", Scene.Add ("Bow", go.transform, new Vector3 (0, 0, -0.5f)).transform);
		go.SetActive (true);
		return enemy;
	}

	// The enemy built after the first frames, with the player walked into its trigger.
	T Engage<T> (int progress, bool shield, int enemyType, params int[] hitboxTypes) where T : MonoBehaviour, new() {
		Build (progress, shield);
		T enemy = Enemy<T> (enemyType, hitboxTypes);
		// One frame passes with the enemy active and the player not yet moved into its trigger.
		Engine.Frame ();
		Enter (enemy);
		return enemy;
	}

	/// <summary>
	/// A field that the enemy type lacks is skipped, since GetField gives null, so one builder
	/// serves both enemy types.
	/// </summary>
	static void Set (object target, string field, object value) { target.GetType ().GetField (field)?.SetValue (target, value); }

	// Walks the player into the enemy's trigger and lets it run along its 4.47 units of waypoints at 3 a second.
	void Enter (Component enemy) {
		// At z 3.6 the player is 2.4 units from the enemy's centre. The stub's overlap adds both
		// colliders' half-sizes to the radius 2, so the player's own collider brings it inside.
		player.transform.position = new Vector3 (0, 1, 3.6f);
		Engine.Frame ();
		Assert.True (enemy.transform.GetChild (0).GetComponent<AudioSource> ().isPlaying);
		Assert.True (enemy.GetComponent<Animator> ().GetBool ("Running"));
		// 4.47 units at 3 a second take about 1.49 s, so Running is still set after 1.4 s and
		// cleared by 1.52 s.
		Engine.Run (1.4f);
		Assert.True (enemy.GetComponent<Animator> ().GetBool ("Running"));
		Engine.Run (0.12f);
		Assert.False (enemy.GetComponent<Animator> ().GetBool ("Running"));
		Assert.Equal (new Vector3 (0, 1, 4), enemy.transform.position);
		Assert.False (enemy.GetComponent<SphereCollider> ().enabled);
	}

	// A bash: death, 2 coins from 1 s on, the gold credited, the waypoints shown again 2 s after.
	void AssertBashKills (Component enemy) {
		Assert.True (enemy.GetComponent<Animator> ().GetBool ("Death"));
		// The head's child 4 is the shield, and the shield's child 1 is its attack particles.
		Assert.True (Camera.main.transform.parent.GetChild (4).GetChild (1).GetComponent<ParticleSystem> ().isPlaying);
		// The times add up to 1.04 s with one coin out, gold 2 by 1.64 s, and the waypoints back
		// by 2.04 s.
		Engine.Run (1.04f);
		Assert.Single (Object.FindObjectsOfType<coinInsideContainer> ());
		Engine.Run (0.6f);
		Assert.Equal (2, GameControl.control.progressIntegers ["Gold"]);
		Assert.False (player.masterParentWaypoint.activeSelf);
		Engine.Run (0.4f);
		Assert.True (player.masterParentWaypoint.activeSelf);
	}

	[Fact]
	public void TheWarriorRunsAtThePlayerWhoBlocksItsSliceThenBashesIt () {
		// Hitboxes 1 and 3 get type 0 and hitboxes 2 and 4 type 1. The test gazes at hitbox1 to
		// raise the shield and at hitbox2 to bash.
		enemySkeletonWarrior warrior = Engage<enemySkeletonWarrior> (1, true, 0, 0, 1, 0, 1);
		Assert.False (player.masterParentWaypoint.activeSelf);
		Assert.True (warrior.GetComponent<Animator> ().GetBool ("AttackSlice"));
		Scene.Gaze (warrior.hitbox1.GetComponent<EnemyHitbox> ().SetGazedAt, 0.04f);
		GameObject shield = Camera.main.transform.parent.GetChild (4).gameObject;
		Assert.True (shield.activeSelf && shield.GetComponent<Animator> ().GetBool ("ShieldEquipped"));
		Assert.False (warrior.hitbox1.activeSelf);

		// The test sends the warrior's messages itself, because the stub Animator plays no clip
		// that could raise them.
		warrior.gameObject.SendMessage ("SwordHittingShieldEffect");
		Assert.True (shield.GetComponent<Animator> ().GetBool ("ShieldKnockback"));
		Engine.Run (0.5f);
		// The knockback moves the player from x 0 to x 0.5 within the half second, and the player
		// is not killed.
		Assert.Equal (new Vector3 (0.5f, 1, 3.6f), player.transform.position);
		Assert.False (hud.GetBool ("FadeScreenBlack"));

		warrior.gameObject.SendMessage ("AttackSliceEnd");
		Assert.True (warrior.hitbox2.activeSelf);
		Scene.Gaze (warrior.hitbox2.GetComponent<EnemyHitbox> ().SetGazedAt, 0.04f);
		AssertBashKills (warrior);
	}

	[Fact]
	public void WithoutTheShieldTheHitboxesSwitchOffAndAHitKillsThePlayerThenTheWarriorResets () {
		enemySkeletonWarrior warrior = Engage<enemySkeletonWarrior> (1, false, 0, 0, 1, 0, 1);
		Assert.False (warrior.hitbox1.activeSelf);

		warrior.gameObject.SendMessage ("SwordHittingShieldEffect");
		// With no shield, the hit fades the screen within 0.42 s, and AttackSliceEnd brings no
		// bash.
		Engine.Run (0.42f);
		Assert.True (hud.GetBool ("FadeScreenBlack"));
		warrior.gameObject.SendMessage ("AttackSliceEnd");
		Assert.False (warrior.GetComponent<Animator> ().GetBool ("ShieldBash"));
		// The warrior stays disengaged until about 2.1 s after AttackSliceEnd. It is then back at
		// its start with its trigger on again.
		Engine.Run (2.06f);
		Assert.False (warrior.GetComponent<SphereCollider> ().enabled);
		Engine.Run (0.04f);
		Assert.Equal (new Vector3 (0, 1, 6), warrior.transform.position);
		Assert.True (warrior.GetComponent<SphereCollider> ().enabled);
	}

	[Fact]
	public void TheArcherShowsOnlyPastProgressOne () {
		Build (1, false);
		enemySkeletonArcher archer = Enemy<enemySkeletonArcher> (1, 1, 1, 1, 1);
		Engine.Frame ();
		Assert.False (archer.gameObject.activeSelf);

		// A fresh scene is needed, so that the second Build's control and archer do not meet the
		// first ones.
		Engine.Reset ();
		Build (2, false);
		archer = Enemy<enemySkeletonArcher> (1, 1, 1, 1, 1);
		Engine.Frame ();
		Assert.True (archer.gameObject.activeSelf);
	}

	[Fact]
	public void TheArchersArrowKillsAPlayerWhoStaysWhereItWasAimed () {
		enemySkeletonArcher archer = Engage<enemySkeletonArcher> (2, false, 1, 1, 1, 1, 1);
		Animator animator = archer.GetComponent<Animator> ();
		Assert.True (animator.GetBool ("FireBow"));

		archer.FireBowEvent ();
		// The fired arrow is taken to be the archer's last child.
		Assert.NotNull (archer.transform.GetChild (archer.transform.childCount - 1).GetComponent<ArrowFireAtPlayer> ());
		Engine.Frame ();
		// The player steps aside after the arrow's first frame, so the arrow that was aimed at x 0
		// misses.
		player.transform.position = new Vector3 (1, 1, 3.6f);
		Engine.Run (1.04f);
		Assert.Empty (Object.FindObjectsOfType<ArrowFireAtPlayer> ());
		Assert.False (hud.GetBool ("FadeScreenBlack"));
		// A set trigger stays true in the stub Animator until it is reset. Clearing it here shows
		// that FireBowEnd sets FireBow again within 1.02 s.
		animator.ResetTrigger ("FireBow");
		archer.FireBowEnd ();
		Engine.Run (1.02f);
		Assert.True (animator.GetBool ("FireBow"));

		// The player is still at x 1, where this second arrow was aimed, so it kills.
		archer.FireBowEvent ();
		Engine.Run (1.04f);
		Assert.True (hud.GetBool ("FadeScreenBlack"));
		Assert.False (archer.bShouldAttack);
		// It resets as after a sword kill, so walking back in starts the fight again.
		Engine.Run (5);
		Enter (archer);
		Assert.True (archer.bShouldAttack);
	}

	[Fact]
	public void TheShieldStopsAnArrowAndABashKillsTheArcher () {
		enemySkeletonArcher archer = Engage<enemySkeletonArcher> (2, true, 1, 1, 1, 1, 1);
		player.EquipPlayerShield ();
		ShieldScript shield = Camera.main.transform.parent.GetChild (4).GetComponent<ShieldScript> ();
		// The test gives the shield a clip, so that it can check that the arrow hit plays that
		// clip.
		shield.arrowHitShieldClip = new AudioClip ();
		Engine.Frame ();

		archer.FireBowEvent ();
		Engine.Run (0.9f);
		Assert.Empty (Object.FindObjectsOfType<ArrowFireAtPlayer> ());
		Assert.Same (shield.arrowHitShieldClip, shield.GetComponent<AudioSource> ().clip);
		// The shield's child 0 is its block particles.
		Assert.True (shield.transform.GetChild (0).GetComponent<ParticleSystem> ().isPlaying);
		Engine.Run (0.2f);
		Assert.False (hud.GetBool ("FadeScreenBlack"));

		// The test hides the waypoints itself, so that AssertBashKills sees them hidden and then
		// shown again. The warrior test already finds them hidden on engaging.
		player.DisableWaypoints ();
		Scene.Gaze (archer.hitbox1.GetComponent<EnemyHitbox> ().SetGazedAt, 0.04f);
		AssertBashKills (archer);
	}
}
