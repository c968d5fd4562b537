using UnityEngine;

/// <summary>
/// Keeps a mesh visible only while the player is inside this trigger.
/// </summary>
public class TriggerStayMeshOn : MonoBehaviour {

	public GameObject meshToTrigger;

	void Start() {
		// Hidden at start, so the mesh appears only after the player enters.
		meshToTrigger.SetActive(false);
	}

	void OnTriggerEnter(Collider other) {

		if(other.gameObject.tag == "Player") {
			meshToTrigger.SetActive(true);
		}

	}

	/// <summary>
	/// This has no collider parameter, so any collider staying inside re-shows the mesh, not only
	/// the player.
	/// </summary>
	void OnTriggerStay() {
		if(!meshToTrigger.activeSelf) {
		meshToTrigger.SetActive(true);
		}
	}

	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Player") {
			meshToTrigger.SetActive(false);
		}
	}

}
