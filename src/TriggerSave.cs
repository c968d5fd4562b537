/*
 * Saves waypointNumber as the progress "Waypoint" index when the player enters; MoveController
 * uses that index to pick the respawn waypoint.
 */
using UnityEngine;

public class TriggerSave : MonoBehaviour
{
    public int waypointNumber;

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player") 
		{
			GameControl.control.progressIntegers ["Waypoint"] = waypointNumber;
			GameControl.control.Save ();
		}
	}
}
