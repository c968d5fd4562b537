/*
 * Sets objectToChange to enterLayer when the Player-tagged object enters this trigger and to
 * exitLayer when it leaves, each only if its flag is on.
 */
using UnityEngine;

public class TriggerChangeLayer : MonoBehaviour 
{
	//Changes layer of a gameobject based on player position
	public GameObject objectToChange;
	public bool changeOnEnter;
	public bool changeOnExit;
	public int enterLayer;
	public int exitLayer;

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player" && changeOnEnter) 
		{
			objectToChange.layer = enterLayer;
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.tag == "Player" && changeOnExit) 
		{
			objectToChange.layer = exitLayer;
		}
	}
}
