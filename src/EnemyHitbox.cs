/*
 * A gaze hitbox on a skeleton enemy. iEnemyType picks the warrior (0) or archer (1) parent, and
 * iHitBoxType picks a shield block (0) or a shield bash (1). When enabled, a block or bash box
 * stays active only if the player owns the Shield, and it then pulses its colour. On the first
 * frame it is gazed at, it calls the matching action on the parent and switches itself off.
 */
using UnityEngine;

public class EnemyHitbox : MonoBehaviour {

	public int iEnemyType;
	public int iHitBoxType;
	bool isLookedAt;

	enemySkeletonWarrior parentWarriorClass;
	enemySkeletonArcher parentArcherClass;

	// Use this for initialization
	void Start () {		
		if (iEnemyType == 0) {
			parentWarriorClass = GetComponentInParent <enemySkeletonWarrior>();
		}else if (iEnemyType == 1) {
			parentArcherClass = GetComponentInParent <enemySkeletonArcher>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isLookedAt) {
			if(iHitBoxType == 0){
				ShieldBlockAttack();
			}else if(iHitBoxType == 1){
				ShieldBashAttack();
			}
			// Clearing the flag and turning off both the object and its collider make each
			// enabling fire at most one action.
			isLookedAt = false;
			DisableSelf();
			GetComponent<BoxCollider>().enabled = false;
		}
	}
	void OnEnable () {
		if( iHitBoxType == 0 || iHitBoxType == 1){
			if(GameControl.control.inventoryBools["Shield"]){
				GetComponent<BoxCollider>().enabled = true;
				FadeToClear();
			}else{
				gameObject.SetActive(false);
			}
		}
	}
	void ShieldBlockAttack () {
		if (iEnemyType == 0) {
			parentWarriorClass.PlayerEquipShield();
		}else if (iEnemyType == 1) {
			parentArcherClass.PlayerEquipShield();
		}
	}
	void ShieldBashAttack () {
		if (iEnemyType == 0) {
			parentWarriorClass.PlayerShieldBashAttack();
		}else if (iEnemyType == 1) {
			parentArcherClass.PlayerShieldBashAttack();
		}
	}
	void DisableSelf () {
		gameObject.SetActive (false);
	}
	void FadeToClear (){
		// The two fades call each other on completion, so the red alternates between 0.2 and full
		// alpha every 0.2 seconds while the object is active.
		iTween.ColorTo(gameObject, iTween.Hash("color", new Color (1f,0f,0f,0.2f), "time", 0.2f, "oncomplete", "FadeToNormal"));
	}
	void FadeToNormal (){
		iTween.ColorTo(gameObject, iTween.Hash("color", new Color (1f,0f,0f,1f), "time", 0.2f, "oncomplete", "FadeToClear"));
	}
	public void SetGazedAt(bool gazedAt) {
		isLookedAt = gazedAt;
	}
}
