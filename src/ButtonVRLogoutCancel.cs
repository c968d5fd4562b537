using UnityEngine;

public class ButtonVRLogoutCancel : MonoBehaviour {

	float lookTimer = 0;
	Renderer myRenderer;
	BoxCollider myCollider;
	private bool isLookedAt = false;

	// Use this for initialization
	void Start () {
		myCollider = GetComponent<BoxCollider> ();
		myRenderer = GetComponent<Renderer> ();
		myRenderer.material.SetFloat ("_Cutoff", 0f);
	}
		void OnEnable () {
		// OnEnable runs before Start, so the collider may still be unset.
		if (myCollider == null) {
			myCollider = GetComponent<BoxCollider> ();
		}

		myCollider.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		//If looked at...
		if (isLookedAt == true) {
			lookTimer += Time.deltaTime;
			// Cutoff rises from 0 to 1 over two seconds of gaze; one second in, it is 0.5.
			myRenderer.material.SetFloat ("_Cutoff", lookTimer / 2f);
			if (lookTimer > 2f) {
				// Reset so a held gaze repeats the toggle every two seconds.
				lookTimer = 0f;
				transform.parent.gameObject.GetComponent<LoginCube>().ToggleColliderOffOn(3f);
			}
		} else {
			//If we're not looking at the object anymore...
			lookTimer = 0;
			myRenderer.material.SetFloat ("_Cutoff", 0f);
		}
	}

	public void SetGazedAt(bool gazedAt) {
		isLookedAt = gazedAt;
	}
}
