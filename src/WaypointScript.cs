/*
 * Teleports the player to this waypoint after it has been gazed at for 1.5 seconds. While it is
 * gazed at, Update plays the look animation and counts down. When the timer runs out, it hides the
 * nearby waypoints currently listed, lists this waypoint's neighbours (up to four) in the
 * MoveController, starts the move and hides its own parent. Looking away resets the timer.
 */
using UnityEngine;

public class WaypointScript : MonoBehaviour {
	public GameObject specialObject;
	private bool haveTrap;
	private SphereCollider myCollider;
	private Animator anim;
	
	public float nextWaypointDelay = 0.2f;
	private float teleportTimer = 1.5f;

	private MoveController moveCont;
	private bool isLookedAt;

	public GameObject waypoint1;
	public GameObject waypoint2;
	public GameObject waypoint3;
	public GameObject waypoint4;

    void Start()
    {
		
		moveCont = Camera.main.transform.GetComponentInParent<MoveController> ();
		
		anim = GetComponent<Animator>();
		moveCont.waypointList.Add(gameObject);

		myCollider = transform.parent.GetComponent <SphereCollider> ();
		if (myCollider == null) 
		{
			Debug.LogError ("No SphereCollider on Parent Waypoint Object");
		}
	}

	void Update ()
	{
		if(isLookedAt)
			{
				anim.SetBool("isLookedAt", true);
				teleportTimer -= Time.deltaTime;
				if(teleportTimer < 0)
				{
					isLookedAt = false;
					foreach (GameObject i in moveCont.nearbyWaypoints)
					{
						if (i != null)
						{
							i.SetActive (false);
						}
                    }
                    moveCont.nearbyWaypoints.Clear();
					if (waypoint1 != null) {
						moveCont.nearbyWaypoints.Add (waypoint1);
					}

					if (waypoint2 != null) {
						moveCont.nearbyWaypoints.Add (waypoint2);
					}

					if (waypoint3 != null) {
						moveCont.nearbyWaypoints.Add (waypoint3);
					}

					if (waypoint4 != null) {
						moveCont.nearbyWaypoints.Add (waypoint4);
					}

                    // Neighbours must be listed before MovePlayerTo, whose coroutine shows them
                    // after nextWaypointDelay.
                    moveCont.MovePlayerTo (gameObject.transform.position, nextWaypointDelay);
					teleportTimer = 1.5f;
                    // Deactivating the parent also stops this script's Update, so this waypoint
                    // cannot fire again until it is shown again.
                    gameObject.transform.parent.gameObject.SetActive(false);
                }
			} else
			{
				anim.SetBool("isLookedAt", false);
				teleportTimer = 1.5f;
			}
	}

	void LateUpdate ()
	{

	}

	public void SetGazedAt(bool gazedAt) 
	{
		isLookedAt = gazedAt;
	}
}
