/*
 * Drives a skeleton archer. Once the player enters its trigger, it runs along the waypoints with
 * iTween and then loops a bow animation whose callback spawns arrows. The shared hitboxShield flag
 * decides whether a strike is blocked, which knocks the player back, or kills the player and
 * starts a timed reset. A shield bash from the player plays the death animation, drops coins and
 * later re-enables the player's waypoints. Throughout, bShouldAttack gates each chained attack
 * step.
 */
using UnityEngine;
using System.Collections;

public class enemySkeletonArcher : MonoBehaviour {

	public GameObject hitbox1;
	public GameObject hitbox2;
	public GameObject hitbox3;
	public GameObject hitbox4;

	public GameObject arrowPrefab;
	public Transform arrowSpawnLoc;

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

	/// <summary>
	/// True while the player's shield counts as raised; each attack step that arms a new hitbox
	/// clears it again.
	/// </summary>
	[HideInInspector]
	public bool hitboxShield = false;

	public bool bShouldAttack;

	Animator myAnim;
	SphereCollider myCollider;
	ParticleSystem shieldBlockParticle;
	ParticleSystem shieldAttackParticle;
	AudioSource myAudio;
	AudioSource childAudio;

	public GameObject coinPrefab;
	public int coinsInside;
	/// <summary>
	/// Set from coinsInside only when that value is positive; otherwise it stays 0.
	/// </summary>
	int coinCountdown;

	public Vector3 coinSpawnOffset;

	// Use this for initialization
	void Start () {
		originalPosition = transform.position;
		myAnim = GetComponent<Animator>();
		myCollider = GetComponent<SphereCollider>();
		myAudio = GetComponent<AudioSource>();
		// Assumes the first child holds the alert AudioSource, and that the shield is the fifth
		// child of the main camera's parent, with its block and attack particles as its first two
		// children.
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

		// The archer stays hidden unless the Progress counter exceeds 1.
		this.gameObject.SetActive(false);
		if (GameControl.control.progressIntegers["Progress"] > 1)
		{
			this.gameObject.SetActive(true);
		}
	}

	void OnTriggerEnter(Collider other)
	{

		if(other.gameObject.tag == "Player") {
			childAudio.Play();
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
		float dist = Vector3.Distance(transform.position, waypoints[currentWaypoint].position);
		// Travel time keeps the speed constant: 6 units at rate 3 takes 2 seconds, and on arrival
		// iTween calls AtWaypointEvent by name.
		iTween.MoveTo (gameObject, iTween.Hash("position", waypoints[currentWaypoint], "time", dist/rate, "easetype", "linear", 
			"oncomplete", "AtWaypointEvent", "Looktarget", waypoints[currentWaypoint].position, "looktime", 0.4f));
	}

	void AtWaypointEvent() {

		currentWaypoint++;

		// With three waypoints, index 3 wraps to 0 and the archer stops to fire instead of moving
		// on.
		if(currentWaypoint > waypoints.Length - 1) {
			currentWaypoint = 0;
			AtDestination();
		}
		else {
			MoveToWaypoint();
		}
	}

	void AtDestination() {

		// Disabling the trigger stops player enter and exit events while the archer fires.
		myCollider.enabled = false;
		myAnim.SetBool("Running", false);
		myAnim.SetTrigger("FireBow");
	}

	IEnumerator EnemyFireArrowAtPlayer(float delay) {
		yield return new WaitForSeconds(delay);
		myAnim.SetTrigger("FireBow");
	}

	public void FireBowEvent() {
		if (bShouldAttack) {
		
			GameObject arrow = Instantiate(arrowPrefab, arrowSpawnLoc.position, Quaternion.identity);
			arrow.transform.parent = this.gameObject.transform;


		}
	}

	/// <summary>
	/// Fires again after one second, so the bow loop continues until bShouldAttack is cleared.
	/// </summary>
	public void FireBowEnd() {
		if (bShouldAttack) {
			StartCoroutine(EnemyFireArrowAtPlayer(1.0f));
		}

	}

	public void EnemyShieldBashEnd() {
		if (bShouldAttack) {
			myAnim.SetTrigger("AttackStab");
		}

	}

	/// <summary>
	/// Clearing hitboxShield here means the shield must be equipped again to block this strike.
	/// </summary>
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
	public void AttackStab2End() {

	}

	public void SwordHittingShieldEffect() {

		// If the strike is not blocked, every hitbox is disarmed and the death-and-reset sequence
		// starts.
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
	/// Coins follow after 1 second and the player's waypoints after 2, while the death animation
	/// plays.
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
		// Cleared first, so attack callbacks do nothing for the 5.4 seconds until ResetEnemy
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
		// Re-enabling the trigger at the spawn point lets the player provoke the archer again.
		yield return new WaitForSeconds(5.0f);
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

		// Only 0 and 1 play a clip, so footstepClips needs at least two entries.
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

		// With coinsInside 3, coins drop 1.0, 1.3 and 1.6 seconds after the bash; at 1.9 the
		// countdown is 0 and CollectGold receives all 3 at once.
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
