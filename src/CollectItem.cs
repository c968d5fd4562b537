using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CollectItem : MonoBehaviour
{
	InventoryController playerInventoryController;
	public GameObject outlineObject;

	BoxCollider myCollider;
	bool isLookedAt;
	public string itemName = "Error";
	public float collectTimer = 3f;
	float collectTime;
	public Vector3 moveOffset = new Vector3 (0f, 0.3f, 0f);


	void Start () {
		myCollider = GetComponent<BoxCollider> ();
		collectTime = collectTimer;
		playerInventoryController = Camera.main.transform.GetComponentInParent<InventoryController>();
	}
	/// <summary>
	/// Counts down only while a collider stays in this trigger and the item is gazed at. A steady
	/// gaze for the set collectTimer, three seconds by default, collects it.
	/// </summary>
	void OnTriggerStay () {
		if (isLookedAt) {
			outlineObject.SetActive (true);
			collectTimer -= Time.deltaTime;
			if (collectTimer < 0) {
				CollectedItemEvent ();
			}
		}else{
			// Looking away restarts the full collect time.
			outlineObject.SetActive (false);
			collectTimer = collectTime;
		}
	}
	void CollectedItemEvent(){
		// A disabled collider gets no more trigger callbacks, so collection happens once.
		myCollider.enabled = false;
		playerInventoryController.CollectItem (this.gameObject, itemName);
	}
	void MoveDown(){
		
	}
	void DestroySelf () {
		Destroy (gameObject);
	}
	public void SetGazedAt(bool gazedAt) {
		isLookedAt = gazedAt;
	}
}
