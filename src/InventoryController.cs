/*
 * Plays pickup feedback for gold and items: it records the gain in GameControl.control and
 * animates the player's bag (and, for gold, a "+N" label) through a chain of iTween moves. Each
 * step names the next one as its "oncomplete" method on this object, so the steps run in order
 * without polling. Both chains share playerBag, so a pickup started mid-chain resets the bag's
 * position and restarts its animation.
 */
using UnityEngine.UI;
using UnityEngine;

public class InventoryController : MonoBehaviour {

	public GameObject playerBag;
	public GameObject coinTextObject;

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// When saveGame is false the gold is only added in memory. The sequence is: bag and label
	/// appear, the bag rises over 0.5 s after a 1 s delay, the label drifts for 1 s, then the bag
	/// sinks over 2 s and is hidden.
	/// </summary>
	public void CollectGold (int quantity, bool saveGame)
	{
		GameControl.control.progressIntegers["Gold"] += quantity;
        if (saveGame)
        { 
            GameControl.control.Save();
        }

        playerBag.transform.localPosition = new Vector3(0, -0.4f, 0.6f);
		playerBag.SetActive(true);
        
		coinTextObject.transform.localPosition = new Vector3(0, 0.4f, 0.6f);
		coinTextObject.SetActive(true);
        // The label shows the signed amount, e.g. a quantity of 25 gives "+25".
        coinTextObject.transform.GetComponentInChildren<TextMesh>().text = "+" + quantity;

		iTween.MoveTo(playerBag, iTween.Hash("position", new Vector3(0, -0.02f, 0.6f), "islocal", true, "time", 0.5f, "delay", 1.0f, "easetype", "easeOutQuad", "oncomplete", "CollectGoldStepTwo", "oncompletetarget", gameObject));
	}

	void CollectGoldStepTwo ()
	{
		iTween.MoveTo(coinTextObject, iTween.Hash("position", new Vector3(0, 0, 0.6f), "islocal", true, "time", 1.0f, "easetype", "easeOutQuad", "oncomplete", "CollectGoldStepThree", "oncompletetarget", gameObject));
	}

	void CollectGoldStepThree ()
	{
		iTween.MoveTo(playerBag, iTween.Hash("position", new Vector3(0, -0.3f, 0.6f), "islocal", true, "time", 2.0f, "easetype", "easeInQuad", "oncomplete", "CollectGoldStepFour", "oncompletetarget", gameObject));
        coinTextObject.SetActive(false);
	}

	void CollectGoldStepFour ()
	{
		playerBag.SetActive(false);
	}

	public void CollectItem (GameObject item, string itemName)
	{
        GameControl.control.inventoryBools[itemName] = true;
        GameControl.control.Save();

		playerBag.transform.localPosition = new Vector3(0, -0.3f, 0.6f);
		playerBag.SetActive(true);
        if (itemName == "GrappleHook") {
        }

		iTween.MoveTo(playerBag, iTween.Hash("position", new Vector3(0, -0.02f, 0.6f), "islocal", true, "time", 1.5f, "easetype", "easeOutQuad", "oncomplete", "CollectItemStepTwo", "oncompletetarget", gameObject, "oncompleteparams", item));    
	}

    public void CollectItemStepTwo (GameObject item)
    {
        // The item flies to the bag's transform in 1 s but shrinks to zero over 2 s, so the bag
        // starts sinking before the shrink ends.
        iTween.MoveTo(item, iTween.Hash("position", playerBag.transform, "time", 1.0f, "easetype", "easeOutQuad", "oncomplete", "CollectItemStepThree", "oncompletetarget", gameObject));    
        iTween.ScaleTo (item, Vector3.zero, 2);
    }

	void CollectItemStepThree ()
	{
		iTween.MoveTo(playerBag, iTween.Hash("position", new Vector3(0, -0.3f, 0.6f), "islocal", true, "time", 2.0f, "easetype", "easeInQuad", "oncomplete", "CollectItemStepFour", "oncompletetarget", gameObject));
	}

	void CollectItemStepFour ()
	{
		playerBag.SetActive(false);
	}
}
