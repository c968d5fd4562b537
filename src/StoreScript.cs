/*
 * Shows the store's gold counter, bag icon and item names while the player stands in its trigger,
 * and hides them on exit. Each StoreItem reads playerAtStore to decide when to reset its buy
 * prompt. The gold text is refreshed only on entry.
 */
using UnityEngine;

public class StoreScript : MonoBehaviour 
{
	public GameObject textPlayerCoinTotal;
	public GameObject storeBagIconObject;

	public GameObject itemNameObjectL;
	public GameObject itemNameObjectR;

	private TextMesh myText;
	[HideInInspector] public bool playerAtStore;

	void Start ()
	{
		textPlayerCoinTotal.SetActive (false);
		storeBagIconObject.SetActive (false);
		myText = textPlayerCoinTotal.GetComponent<TextMesh> ();
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player") 
		{
			playerAtStore = true;
			myText.text = "Your gold:\n" + GameControl.control.progressIntegers ["Gold"];
			textPlayerCoinTotal.SetActive (true);
			storeBagIconObject.SetActive (true);

			// An item name is shown only while that item is unowned; either name object may be
			// left unassigned.
			if (GameControl.control.inventoryBools ["Shield"] == false && itemNameObjectL != null) {
				itemNameObjectL.SetActive (true);
			}

			if (GameControl.control.inventoryBools ["Sword"] == false && itemNameObjectR != null) {
				itemNameObjectR.SetActive (true);
			}
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.tag == "Player") 
		{
			playerAtStore = false;
			textPlayerCoinTotal.SetActive (false);
			storeBagIconObject.SetActive (false);
			if (itemNameObjectL != null) 
			{
				itemNameObjectL.SetActive (false);
			}

			if (itemNameObjectR != null) 
			{
				itemNameObjectR.SetActive (false);
			}
		}
	}
}
