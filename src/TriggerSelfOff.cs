/*
 * Deactivates its own GameObject when a Player-tagged collider enters its trigger.
 */
using UnityEngine;

public class TriggerSelfOff : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			gameObject.SetActive(false);
		}
	}
}
