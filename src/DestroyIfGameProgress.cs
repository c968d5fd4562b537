/*
 * On start, removes this object once the saved Progress value has reached progressValue.
 */
using UnityEngine;

public class DestroyIfGameProgress : MonoBehaviour {

	public int progressValue;
	
	// Use this for initialization
	void Start () {		
		if (GameControl.control.progressIntegers["Progress"] >= progressValue) {
			DestroyObject(this.gameObject);
		}
	}
}
