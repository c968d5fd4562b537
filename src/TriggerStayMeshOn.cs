/*
 * Shows meshToTrigger only while a Player-tagged collider is inside this trigger, and hides it at
 * Start and when the player leaves.
 */
using UnityEngine;

public class TriggerStayMeshOn : MonoBehaviour {

	public GameObject meshToTrigger;

	void Start() {
		meshToTrigger.SetActive(false);
	}

	void OnTriggerEnter(Collider other) {

		if(other.gameObject.tag == "Player") {
			meshToTrigger.SetActive(true);
		}

	}

	/// <summary>
	/// Only the player staying inside re-shows the mesh.
	/// </summary>
	void OnTriggerStay(Collider other) {
		// This brings the mesh back if something else hid it while the player is still inside.
		if(other.gameObject.tag == "Player" && !meshToTrigger.activeSelf) {
		meshToTrigger.SetActive(true);
		}
	}

	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "Player") {
			meshToTrigger.SetActive(false);
		}
	}

}
