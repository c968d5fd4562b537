/*
 * A gaze button: while SetGazedAt(true) holds, the material's _Cutoff rises with the look time.
 * After more than two seconds of gaze, the collider turns off and the player's MoveController
 * starts logging out with VRHeadset. Looking away resets both the timer and the cutoff.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ButtonVRLoginCancel : MonoBehaviour {

	public GameObject VRHeadset;

	float lookTimer;
	Renderer myRenderer;
	BoxCollider myCollider;
	bool isLookedAt;
	MoveController playerMoveController;

	// Use this for initialization
	void Start () {
		myCollider = GetComponent<BoxCollider>();
		myRenderer = GetComponent<Renderer>();
		myRenderer.material.SetFloat ("_Cutoff", 0f);

		playerMoveController = Camera.main.transform.GetComponentInParent<MoveController>();
	}
	/// <summary>
	/// OnEnable can run before Start, so the collider is fetched here if it is still unset.
	/// </summary>
	void OnEnable () {
		if (myCollider == null) {
			myCollider = GetComponent<BoxCollider> ();
		}
		myCollider.enabled = true;
	}

	// Update is called once per frame
	void Update () {
		if (isLookedAt) {
			lookTimer += Time.deltaTime;
			// The cutoff is lookTimer/2, so it reaches 1 at the two-second trigger; for example,
			// it is 0.5 after one second.
			myRenderer.material.SetFloat ("_Cutoff", lookTimer/2);
			if(lookTimer > 2.0){
				lookTimer = 0f;
				myCollider.enabled = false;
				playerMoveController.LogOutVRStep1(VRHeadset);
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
