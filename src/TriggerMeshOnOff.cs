/*
 * Shows or hides meshesToToggle when the player enters the trigger, depending on which side of the
 * trigger's centre the player is on along one axis. Only the first enabled axis, in the order X,
 * Y, Z, is tested. By default the positive side hides the meshes and the negative side shows them;
 * negativeAxis swaps this.
 */
using UnityEngine;

public class TriggerMeshOnOff : MonoBehaviour {
	public GameObject[] meshesToToggle;
	public bool checkX = true;
	public bool checkY;
	public bool checkZ;
	public bool negativeAxis;

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player") 
		{
			if (checkX) 
			{
				// A player exactly level with the trigger centre on the tested axis changes
				// nothing. Example: trigger at x 5, player at x 6 and negativeAxis off, so the
				// meshes are hidden.
				if (other.gameObject.transform.position.x > transform.position.x) 
				{
					if (!negativeAxis) 
					{
						DisableMeshes ();
					} else 
					{
						EnableMeshes ();
					}
				} else if (other.gameObject.transform.position.x < transform.position.x) 
				{
					if (!negativeAxis) 
					{
						EnableMeshes ();
					} else 
					{
						DisableMeshes ();
					}
				}
			} else if (checkY) 
			{
				Debug.Log (other.gameObject.transform.position.y);
				Debug.Log (transform.position.y);
				if (other.gameObject.transform.position.y > transform.position.y) 
				{
					if (!negativeAxis) 
					{
						DisableMeshes ();
					} else 
					{
						EnableMeshes ();
					}
				} else if (other.gameObject.transform.position.y < transform.position.y) 
				{
					if (!negativeAxis) 
					{
						EnableMeshes ();
					} else 
					{
						DisableMeshes ();
					}
				}
			} else if (checkZ) 
			{
				if (other.gameObject.transform.position.z > transform.position.z) 
				{
					if (!negativeAxis) {
						DisableMeshes ();
					} else 
					{
						EnableMeshes ();
					}
				} else if (other.gameObject.transform.position.z < transform.position.z) 
				{
					if (!negativeAxis) {
						EnableMeshes ();
					} else 
					{
						DisableMeshes ();
					}
				}
			}
		}
	}

	void DisableMeshes ()
	{
		foreach (GameObject i in meshesToToggle) 
		{
			i.SetActive (false);
		}
	}

	public void EnableMeshes ()
	{
		foreach (GameObject i in meshesToToggle) 
		{
			i.SetActive (true);
		}
	}
}
