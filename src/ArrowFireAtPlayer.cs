/*
 * Flies this arrow in a straight line, over one second, to where the player stood when it spawned.
 * If by then the player is still within half a unit of that spot, the player dies and the parent
 * archer stops attacking and starts its ResetEnemy coroutine. The arrow is destroyed either way.
 */
using UnityEngine;

public class ArrowFireAtPlayer : MonoBehaviour {

	Transform player;
	MoveController playerMoveController;
	Vector3 originalPlayerLocation;

	// Use this for initialization
	void Start () {
		player = Camera.main.transform.parent.transform;
		playerMoveController = player.GetComponentInParent<MoveController>();
		originalPlayerLocation = player.position;

		transform.LookAt(player.position);
		iTween.MoveTo(gameObject, iTween.Hash("position", player.position, "time", 1f, "easetype", "linear", "oncomplete", "MoveCompleteEvent"));
	}
	void MoveCompleteEvent(){
		if(Vector3.Distance(player.position, originalPlayerLocation) < 0.5f){
			playerMoveController.PlayerDiedEvent();
			GetComponentInParent<enemySkeletonArcher>().bShouldAttack = false;
			GetComponentInParent<enemySkeletonArcher>().StartCoroutine("ResetEnemy");
		}
		DestroySelf();
	}
	public void DestroySelf () {
		Destroy (gameObject);
	}
}
