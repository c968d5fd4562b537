/*
 * A store item the player buys by gaze. While the player is at the store and looks at neither the
 * item nor its yes button, Update hides the yes button and shows the price again if the item is
 * not owned yet. CollectedItemEvent records the purchase, deducts gold and saves. It then flies
 * the item to the player's face and into the bag icon, shrinking it and destroying it at the end.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class StoreItem : MonoBehaviour 
{
	public GameObject buyPriceObject;
	public GameObject buyYes;
	public Transform moveTarget;
	public GameObject playerBagIcon;
	public TextMesh goldTextMesh;

	public AudioClip shieldBagSound;
	public Transform playerFaceObject;

	private Vector3 originalPosition;
	public Vector3 moveOffset = new Vector3 (0, 0.1f, 0);

	public StoreScript storeScript;

	private BoxCollider myCollider;
	private AudioSource parentAudio;

	private bool isLookedAt;

	private MenuItemYesNo childYesNoScript;

	void Start ()
	{ 
		myCollider = GetComponent<BoxCollider> ();
		originalPosition = buyPriceObject.transform.position;
		parentAudio = transform.GetComponentInParent<AudioSource> ();
		childYesNoScript = buyYes.GetComponent<MenuItemYesNo> ();
	}

	void Update ()
	{
		if (storeScript.playerAtStore && isLookedAt == false && childYesNoScript.isLookedAt == false)
		{
			if (buyYes.activeSelf == true) 
			{
				buyYes.SetActive (false);
				// This item's own flag, under its object's name, is checked.
				if (GameControl.control.inventoryBools [gameObject.name] == false) {
					buyPriceObject.SetActive (true);
				}
			}
		}
	}

	public void CollectedItemEvent ()
	{
		if (gameObject.name == "Shield") 
		{
			GameControl.control.inventoryBools ["Shield"] = true;
			// Prices are fixed here: Shield costs 25 gold and Sword 50. Any other object name
			// still saves, without changing inventory or gold.
			GameControl.control.progressIntegers ["Gold"] -= 25;

		} else if (gameObject.name == "Sword")
		{
			GameControl.control.inventoryBools ["Sword"] = true;
			GameControl.control.progressIntegers ["Gold"] -= 50;
		}
        GameControl.control.Save();
		goldTextMesh.text = "Your gold:\n" + GameControl.control.progressIntegers ["Gold"];

		GetComponent<Collider> ().enabled = false;
		// moveOffset becomes an absolute target, the face position plus the offset: a face at (0,
		// 1.6, 0) with the default (0, 0.1, 0) gives (0, 1.7, 0).
		moveOffset = playerFaceObject.transform.position + moveOffset;

		// MoveDown, and after it DestroySelf, are called by name through iTween's oncomplete, so
		// those names must match the strings.
		iTween.MoveTo (gameObject, iTween.Hash ("position", moveOffset, "time", 2, "oncomplete", "MoveDown"));
	}

	void MoveDown ()
	{
		parentAudio.volume = 0.5f;
		parentAudio.clip = shieldBagSound;
		parentAudio.Play ();

		iTween.MoveTo (gameObject, iTween.Hash ("position", playerBagIcon.transform.position, "time", 1, "oncomplete", "DestroySelf"));
		// Scaling runs as long as the move, so the object has shrunk away when it is destroyed.
		iTween.ScaleTo (gameObject, Vector3.zero, 1);
	}
	
	void DestroySelf ()
	{
		Destroy (gameObject);
	}

	public void SetGazedAt (bool gazedAt) 
	{
		isLookedAt = gazedAt;
	}
}
