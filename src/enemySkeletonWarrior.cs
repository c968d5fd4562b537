/*
 * Drives a skeleton warrior. When the player enters its trigger, it disables the player's
 * waypoints, runs its waypoint path with iTween, then plays a fixed chain of slice, shield bash,
 * stab, slash and second stab, with each End callback arming the next hitbox. The shared
 * hitboxShield flag decides whether a strike is blocked with knockback, or kills the player and
 * resets the warrior after a short delay. A shield bash from the player kills it, drops coins and
 * gives the player's waypoints back.
 */
using UnityEngine;
using System.Collections;

public class enemySkeletonWarrior : MonoBehaviour {

	public GameObject hitbox1;
	public GameObject hitbox2;
	public GameObject hitbox3;
	public GameObject hitbox4;

	public TriggerMeshOnOff nearbyMeshTrigger;

	public float rate = 3.0f;

	public AudioClip swordShieldClip;
	public AudioClip swordPlayerClip;
	public AudioClip shieldEnemyClip;

	public AudioClip[] footstepClips;

	public Transform[] waypoints;
	int currentWaypoint  = 0;
	Vector3 originalPosition;

	MoveController playerMoveController;
	InventoryController playerInventoryController;
	GameObject shieldObject;

	[HideInInspector]
	public bool hitboxShield = false;

	/// <summary>
	/// Gates every chained attack step; it is cleared while the player-death sequence runs.
	/// </summary>
	bool bShouldAttack;

	Animator myAnim;
	SphereCollider myCollider;
	ParticleSystem shieldBlockParticle;
	ParticleSystem shieldAttackParticle;
	AudioSource myAudio;
	AudioSource childAudio;

	public GameObject coinPrefab;
	public int coinsInside;
	int coinCountdown;

	public Vector3 coinSpawnOffset;

	// Use this for initialization
	void Start () {
		originalPosition = transform.position;
		myAnim = GetComponent<Animator>();
		myCollider = GetComponent<SphereCollider>();
		myAudio = GetComponent<AudioSource>();
		childAudio = gameObject.transform.GetChild(0).gameObject.GetComponent<AudioSource>();
		playerMoveController = Camera.main.transform.GetComponentInParent<MoveController>();
		playerInventoryController = Camera.main.transform.GetComponentInParent<InventoryController>();

		shieldObject = Camera.main.transform.parent.GetChild(4).gameObject;
		shieldBlockParticle = shieldObject.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>();
		if(shieldBlockParticle == null)
		{
			Debug.Log("ERROR CANNOT FIND SHIELD BLOCK PARTICLE");
		}
		shieldAttackParticle = shieldObject.transform.GetChild(1).gameObject.GetComponent<ParticleSystem>();
		if(shieldAttackParticle == null)
		{
			Debug.Log("ERROR CANNOT FIND SHIELD ATTACK PARTICLE");
		}

		bShouldAttack = true;

		if (coinsInside > 0)
		{
			coinCountdown = coinsInside;
		}

		// This only ever activates the object; when Progress is lower, its active state stays as
		// set in the scene.
		if (GameControl.control.progressIntegers["Progress"] > 1)
		{
			this.gameObject.SetActive(true);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		
		if(other.gameObject.tag == "Player") {
			childAudio.Play();
			// This is paired with EnableWaypoints, which runs two seconds after the warrior dies.
			playerMoveController.DisableWaypoints();
			myAnim.SetBool("Running", true);
			MoveToWaypoint();

			hitbox1.SetActive(true);
		}

	}

	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Player") {
			PlayerPutAwayShield();
		}
	}



	void MoveToWaypoint() {
		// Waypoints must be non-empty; 9 units at rate 3 gives a 3-second linear move.
		float dist = Vector3.Distance(transform.position, waypoints[currentWaypoint].position);
		iTween.MoveTo (gameObject, iTween.Hash("position", waypoints[currentWaypoint], "time", dist/rate, "easetype", "linear", 
			"oncomplete", "AtWaypointEvent", "Looktarget", waypoints[currentWaypoint].position, "looktime", 0.4f));
	}

	void AtWaypointEvent() {

		currentWaypoint++;

		// Past the last waypoint, the index wraps to 0 and the attack chain begins.
		if(currentWaypoint > waypoints.Length - 1) {
			currentWaypoint = 0;
			AtDestination();
		}
		else {
			MoveToWaypoint();
		}
	}

	void AtDestination() {

		myCollider.enabled = false;
		myAnim.SetBool("Running", false);
		myAnim.SetTrigger("AttackSlice");

	}

	/// <summary>
	/// Each step clears hitboxShield as it arms its hitbox, so the player must equip the shield
	/// again for every strike.
	/// </summary>
	public void AttackSliceEnd() {
		if (bShouldAttack) {
		
			myAnim.SetTrigger("ShieldBash");
			hitboxShield = false;
			hitbox2.SetActive(true);
		}
	}

	public void EnemyShieldBashEnd() {
		if (bShouldAttack) {
			myAnim.SetTrigger("AttackStab");
		}

	}

	public void AttackStabEnd() {
		if (bShouldAttack) {
			myAnim.SetTrigger("AttackSlash");
			hitboxShield = false;
			hitbox3.SetActive(true);
		}
	}

	public void AttackSlashEnd() {
		if (bShouldAttack) {
			myAnim.SetTrigger("AttackStab2");
			hitboxShield = false;
			hitbox4.SetActive(true);
		}
	}
	/// <summary>
	/// This is empty, so the attack chain stops here.
	/// </summary>
	public void AttackStab2End() {

	}

	public void SwordHittingShieldEffect() {
		
		// A blocked strike gives the block sound, particles and knockback; otherwise every hitbox
		// is disarmed and the player-death sequence starts.
		if (hitboxShield) {
			myAudio.volume = 1.0f;
			myAudio.clip = swordShieldClip;
			myAudio.Play();
			shieldBlockParticle.Play();
			playerMoveController.PlayerKnockBack();
		}
		else {
			hitbox1.SetActive(false);
			hitbox2.SetActive(false);
			hitbox3.SetActive(false);
			hitbox4.SetActive(false);

			myAudio.volume = 1.0f;
			myAudio.clip = swordPlayerClip;
			myAudio.Play();

			StartCoroutine(PlayerDiedRestart());
		}
	}

	/// <summary>
	/// Marking the shield as raised makes any strike still landing count as blocked while the death
	/// animation plays.
	/// </summary>
	public void PlayerShieldBashAttack() {
		hitboxShield = true;

		myAudio.volume = 1.0f;
		myAudio.clip = shieldEnemyClip;
		myAudio.Play();
		playerMoveController.AttackShieldBash();
		shieldAttackParticle.Play();
		myAnim.SetTrigger("Death");
		StartCoroutine(EnemyDeadEnableWaypoints(2.0f));
		StartCoroutine(SpawnCoins(1.0f));
	}

	public void PlayerEquipShield() {
		playerMoveController.EquipPlayerShield();
		hitboxShield = true;
	}

	public void PlayerPutAwayShield() {
		playerMoveController.PutAwayShield();
		hitboxShield = false;
	}

	IEnumerator PlayerDiedRestart() {
		// Set before the wait, so no attack step fires during the 2.5 seconds until ResetEnemy
		// finishes.
		bShouldAttack = false;
		yield return new WaitForSeconds(0.4f);

		playerMoveController.PlayerDiedEvent();

		if(nearbyMeshTrigger != null)
		{
			nearbyMeshTrigger.EnableMeshes();
		}

		StartCoroutine(ResetEnemy());
	}

	IEnumerator ResetEnemy() {
		yield return new WaitForSeconds(2.1f);
		// The warrior goes back to its spawn point with the trigger on again; currentWaypoint was
		// already reset to 0 on arrival.
		transform.position = originalPosition;
		hitbox1.SetActive(false);
		hitbox2.SetActive(false);
		hitbox3.SetActive(false);
		hitbox4.SetActive(false);
		myCollider.enabled = true;
		bShouldAttack = true;
	}

	IEnumerator EnemyDeadEnableWaypoints(float delay) {
		yield return new WaitForSeconds(delay);
		playerMoveController.EnableWaypoints();
	}

	public void PlayFootstepSounds(int footstepNum) {

		// Values other than 0 and 1 are ignored.
		if (footstepNum == 0) {
			myAudio.clip = footstepClips[0];
			myAudio.Play();
		}
		else if (footstepNum == 1) {
			myAudio.clip = footstepClips[1];
			myAudio.Play();
		}

	}

	IEnumerator SpawnCoins(float delay) {
		yield return new WaitForSeconds(delay);

		// Each pass drops one coin, 0.3 seconds apart: with coinsInside 2, coins appear at 1.0 and
		// 1.3 seconds, and at 1.6 seconds CollectGold receives 2.
		if (coinCountdown > 0) {

			Debug.Log("Coin Count: "+coinCountdown);
			coinCountdown--;
			Instantiate(coinPrefab, transform.position + coinSpawnOffset, Quaternion.identity);
			StartCoroutine(SpawnCoins(0.3f));
		}
		else if (coinCountdown == 0) {
			playerInventoryController.CollectGold(coinsInside, true);
		}

	}

}
