/*
 * Lets other components or events switch this whole GameObject off or on.
 */
using UnityEngine;

public class EnableDisableSelf : MonoBehaviour {

	public void DisableSelf () {
		gameObject.SetActive (false);
	}
	public void EnableSelf () {
		gameObject.SetActive (true);
	}
}
