using UnityEngine;

public class Waypoint : MonoBehaviour 
{
	public bool drawGizmos = true;

	/// <summary>
	/// Draws a 0.5-unit yellow wire sphere in the editor only.
	/// </summary>
	void OnDrawGizmos ()
	{
		/*Draw a sphere of yellow where gizmo is to be drawn*/
		if (drawGizmos) 
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere (transform.position, 0.5f);
		}
	}
}
