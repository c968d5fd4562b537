/*
 * On start, removes this object when keyValue is Shield, Sword or GrappleHook and that item is
 * already true in the shared inventoryBools. Any other keyValue leaves the object in place.
 */
using UnityEngine;

public class DestroyIfGameBool : MonoBehaviour {

	public string keyValue;

	// Use this for initialization
	void Start () {		
		if (keyValue == "Shield" && GameControl.control.inventoryBools["Shield"]) {
			DestroyObject(this.gameObject);
		}else if (keyValue == "Sword" && GameControl.control.inventoryBools["Sword"]) {
			DestroyObject(this.gameObject);
		}else if (keyValue == "GrappleHook" && GameControl.control.inventoryBools["GrappleHook"]) {
			DestroyObject(this.gameObject);
		}
	}
}
