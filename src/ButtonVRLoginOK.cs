/*
 * A gaze button: while SetGazedAt(true) holds, the material's _Cutoff rises with the look time.
 * After more than two seconds, it turns off its collider, clears the gaze, fires the parent
 * Animator's Disappear trigger and calls the player's VRLoadLevelStep1(0).
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ButtonVRLoginOK : MonoBehaviour {
	
	MoveController playerMoveController;
	
	float lookTimer;
	Renderer myRenderer;
	BoxCollider myCollider;
	bool isLookedAt;
	Animator loginButtonAnim;

	// Use this for initialization
	void OnEnable () {
		// On the first activation OnEnable runs before Start, so the collider is fetched here
		// while it is still unset.
		if (myCollider == null) {
			myCollider = GetComponent<BoxCollider> ();
		}
		myCollider.enabled = true;
	}
	void Start () {
		playerMoveController = Camera.main.transform.GetComponentInParent<MoveController>();
		myCollider = GetComponent<BoxCollider>();
		myRenderer = GetComponent<Renderer>();
		myRenderer.material.SetFloat ("_Cutoff", 0f);

		loginButtonAnim = transform.parent.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if (isLookedAt) {
			lookTimer += Time.deltaTime;
			myRenderer.material.SetFloat ("_Cutoff", lookTimer/2);
			if(lookTimer > 2.0){
				lookTimer = 0f;
				myCollider.enabled = false;
				// Clearing the flag sends the next frames to the reset branch until a new gaze
				// event sets it again.
				isLookedAt = false;
				loginButtonAnim.SetTrigger("Disappear");
				playerMoveController.VRLoadLevelStep1(0);
			}
		}else{
			lookTimer = 0f;
			myRenderer.material.SetFloat ("_Cutoff", 0f);
			
		}
	}
	public void SetGazedAt(bool gazedAt) {
		isLookedAt = gazedAt;
	}
}
