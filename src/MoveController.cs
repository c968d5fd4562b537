/*
 * Moves the player rig between waypoints with iTween and tracks which neighbouring waypoints can
 * be reached. It also drives shield animation, death respawn, screen fades, and scripted VR login,
 * logout and level-loading sequences. Start places the player at the saved waypoint and lists that
 * waypoint's neighbours. WaypointScript refills nearbyWaypoints and then calls MovePlayerTo, whose
 * coroutine reveals those neighbours after a delay. PlayerDiedEvent sinks and fades the player,
 * rebuilds the neighbour list from the saved waypoint, and hands off to MovePlayerToSavedWaypoint
 * through iTween's oncomplete callback. The VR sequences are chains of steps linked by oncomplete
 * callbacks or coroutines, each step starting the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoveController : MonoBehaviour {
	public GameObject masterParentWaypoint;
    public GameObject masterBedroomWaypoint;

    public GameObject HUDCanvasObject;
    private Animator HUDAnim;

	public GameObject startingWaypoint;
    /// <summary>
    /// Added to every waypoint position the player is moved to in Start, MovePlayerTo and
    /// MovePlayerToSavedWaypoint, so the rig always sits this far from the waypoint's origin.
    /// </summary>
    public Vector3 moveOffset;
	public AudioClip deathSoundClip;

    private GameObject portalFadeBox;

	/// <summary>
	/// Indexed by the saved progress integer "Waypoint" in Start and PlayerDiedEvent; an index
	/// outside the array throws there.
	/// </summary>
	public GameObject[] saveableWaypoints;

	public GameObject[] VRLoginMeshDisable;
	public GameObject[] VRLoginMeshEnable;
	public GameObject[] VRLogoutMeshDisable;
	public GameObject[] VRLogoutMeshEnable;
	public GameObject[] VRGameLevels;

	[HideInInspector] public bool playerAtGameMenu;

	/// <summary>
	/// Filled by each WaypointScript in its Start.
	/// </summary>
	[HideInInspector] public List<GameObject> waypointList = new List<GameObject>();
	/// <summary>
	/// Parent waypoint objects reachable from where the player stands; WaypointScript,
	/// PlayerDiedEvent and EnableSpecificWaypoint clear and refill it, and EnableNearbyWaypoints
	/// reveals its contents.
	/// </summary>
	[HideInInspector] public List<GameObject> nearbyWaypoints = new List<GameObject>();

	private GameObject shieldObject;
	private Animator shieldAnim;

	/// <summary>
	/// Held in a field because the EnableNearbyWaypoints coroutine takes no argument; it keeps the
	/// value from the latest MovePlayerTo call, which PlayerDiedEvent also reuses.
	/// </summary>
	private float waypointEnableDelay;
	private WaypointScript startingWaypointScript;
	/// <summary>
	/// Set by PlayerDiedEvent and read later by MovePlayerToSavedWaypoint when the sink tween
	/// completes.
	/// </summary>
	private GameObject newWaypoint;
    private WaypointScript newScript;

	private Animator myAnim;
	private AudioSource myAudio;

	void Start ()
	{
		myAnim = GetComponentInChildren<Animator> ();
		myAudio = GetComponent<AudioSource> ();
        HUDAnim = HUDCanvasObject.GetComponent<Animator>();

		startingWaypoint = saveableWaypoints[GameControl.control.progressIntegers["Waypoint"]];
        // Child order is fixed by these lookups: child 1 is the portal fade box, and child 0's
        // child 4 is the shield below.
        portalFadeBox = transform.GetChild(1).gameObject;
		// A zero-time iTween move places the player on the saved waypoint at once.
		iTween.MoveTo (gameObject, startingWaypoint.transform.position + moveOffset, 0f);
		// On a fresh game (Progress 0) no neighbours are shown or listed here; otherwise each
		// non-null neighbour of the start waypoint's child WaypointScript is shown at once,
		// without the fade that EnableNearbyWaypoints gives.
		if (GameControl.control.progressIntegers ["Progress"] != 0) {
			startingWaypointScript = startingWaypoint.transform.GetChild (0).GetComponent<WaypointScript> ();
			if(startingWaypointScript.waypoint1 != null)
			{
				startingWaypointScript.waypoint1.SetActive (true);
				nearbyWaypoints.Add (startingWaypointScript.waypoint1);
			}

            if (startingWaypointScript.waypoint2 != null)
            {
                startingWaypointScript.waypoint2.SetActive (true);
                nearbyWaypoints.Add (startingWaypointScript.waypoint2);
            }

            if (startingWaypointScript.waypoint3 != null)
            {
                startingWaypointScript.waypoint3.SetActive (true);
                nearbyWaypoints.Add (startingWaypointScript.waypoint3);
            }

            if (startingWaypointScript.waypoint4 != null)
            {
                startingWaypointScript.waypoint4.SetActive (true);
                nearbyWaypoints.Add (startingWaypointScript.waypoint4);
            }
		}

		// The shield starts hidden and is shown only by EquipPlayerShield.
		shieldObject = transform.GetChild (0).GetChild (4).gameObject;
		shieldAnim = shieldObject.GetComponent<Animator> ();
		shieldObject.SetActive (false);

		InitializeStaticWaypointLists ();

		DisableMeshAtStart (GameControl.control.progressIntegers["Waypoint"]);
	}

	public void InitializeStaticWaypointLists ()
	{
	}

	public void DisableWaypoints ()
	{
		masterParentWaypoint.SetActive (false);
	}

	public void EnableWaypoints ()
	{
		masterParentWaypoint.SetActive (true);
	}

	public void MovePlayerTo (Vector3 coords, float waypointDelay)
	{
		// Time equals distance, so the move runs at one unit per second: a waypoint 4 units away
		// takes 4 seconds. Distance is measured to coords itself, without moveOffset.
		float distanceToMove = Vector3.Distance (transform.position, coords);
		iTween.MoveTo (gameObject, coords + moveOffset, distanceToMove);

		waypointEnableDelay = waypointDelay;
		// The coroutine reveals whatever nearbyWaypoints holds when its delay ends, so callers
		// fill the list before this call, as WaypointScript does.
		StartCoroutine (EnableNearbyWaypoints());
	}

	IEnumerator EnableNearbyWaypoints ()
	{
		yield return new WaitForSeconds (waypointEnableDelay);

		// Each waypoint is activated with its child 0 material set to transparent and then faded
		// to white over 2 seconds; that child needs a Renderer whose shader has a _Color property.
		foreach (GameObject i in nearbyWaypoints) 
		{
			i.SetActive (true);
            i.transform.GetChild(0).gameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.clear);
            iTween.ColorTo(i.transform.GetChild(0).gameObject, Color.white, 2);
		}
	}

	public void EquipPlayerShield ()
	{
		if (shieldObject.activeSelf == false) 
		{
			shieldObject.SetActive (true);
		}

		shieldAnim.SetBool ("ShieldEquipped", true);
	}

	public void PutAwayShield ()
	{
		shieldAnim.SetBool ("ShieldEquipped", false);
	}

	public void AttackShieldBash ()
	{
		shieldAnim.SetBool ("ShieldEquipped", true);
		shieldAnim.SetTrigger ("ShieldBash");
	}

	public void PlayerDiedEvent ()
	{
		shieldAnim.SetBool ("ShieldEquipped", false);

		// Sinks the player 0.3 units over 2 seconds; when that ends iTween calls
		// MovePlayerToSavedWaypoint by name on this object, so the method name must match the
		// string.
		iTween.MoveTo (gameObject, iTween.Hash ("position", transform.position + new Vector3 (0, -0.3f, 0), "time", 2, "oncomplete", "MovePlayerToSavedWaypoint",  "oncompletetarget", gameObject));
		FadeScreenToBlack ();
		newWaypoint = saveableWaypoints [GameControl.control.progressIntegers ["Waypoint"]];
        newScript = newWaypoint.transform.GetChild(0).GetComponent<WaypointScript>();
        // Current neighbours are hidden before the list is replaced with those of the saved
        // waypoint; the new ones stay inactive until EnableNearbyWaypoints runs.
        foreach (GameObject i in nearbyWaypoints)
        {
            i.SetActive(false);
        }
        nearbyWaypoints.Clear();
        if (newScript.waypoint1 != null)
        {
            nearbyWaypoints.Add(newScript.waypoint1);
        }

        if (newScript.waypoint2 != null)
        {
            nearbyWaypoints.Add(newScript.waypoint2);
        }

        if (newScript.waypoint3 != null)
        {
            nearbyWaypoints.Add(newScript.waypoint3);
        }

        if (newScript.waypoint4 != null)
        {
            nearbyWaypoints.Add(newScript.waypoint4);
        }
        StartCoroutine(EnableNearbyWaypoints());
    }

	public void MovePlayerToSavedWaypoint ()
	{
		// Like MovePlayerTo, moveOffset is added here; the screen clears only once this
		// zero-time move completes.
		iTween.MoveTo (gameObject, iTween.Hash ("position", newWaypoint.transform.position + moveOffset, "time", 0, "oncomplete", "FadeScreenToClear",  "oncompletetarget", gameObject));
		// Turns masterParentWaypoint back on; in this class only DisableWaypoints turns it off.
		EnableWaypoints ();
	}

	public void PlayerKnockBack ()
	{
		shieldAnim.SetTrigger ("ShieldKnockback");
		shieldAnim.SetBool ("ShieldEquipped", false);
		// The first tween pushes the player 0.5 units along x in 0.5 seconds; the second, computed
		// from the position at call time and delayed 0.5 seconds, ends 0.25 units the other way:
		// from x 10 to 10.5, then to 9.75.
		iTween.MoveTo (gameObject, transform.position + new Vector3(0.5f, 0, 0), 0.5f);
		iTween.MoveTo (gameObject, iTween.Hash ("position", transform.position + new Vector3(-0.25f, 0, 0), "time", 0.5f, "delay", 0.5f));
	}

	public void DisableMeshAtStart (int waypoint)
	{
	}

	public void EnableSpecificWaypoint (GameObject waypointGameobject)
	{
        // The given waypoint is only listed, not activated; it appears when EnableNearbyWaypoints
        // next runs. A null argument leaves the list empty.
        nearbyWaypoints.Clear ();

		//DISABLES ALL NEARBY WAYPOINTS
		foreach (Transform child in masterBedroomWaypoint.transform)
		{
			child.gameObject.SetActive (false);
		}
        if (waypointGameobject != null)
        {
            nearbyWaypoints.Add(waypointGameobject);
        }
    }
    
    public void FadeScreenToBlack ()
    {
        HUDAnim.SetTrigger("FadeScreenBlack");
    }

    public void FadeScreenToClear()
    {
        HUDAnim.SetTrigger("FadeScreenClear");
    }

    /// <summary>
    /// Must be started with StartCoroutine, as LogIntoVRStep3 does; a direct call runs none of its
    /// body.
    /// </summary>
    public IEnumerator FadeScreenToClearWithDelay (float delay)
    {
        yield return new WaitForSeconds(delay);
        HUDAnim.SetTrigger("FadeScreenClear");
    }

	//VR STUFFZ
	public void LogIntoVRStep1 (GameObject VRHeadset)
	{
		// Login runs as a chain: each iTween oncomplete names the next private step as a string
		// and passes the headset through oncompleteparams, so renaming a step breaks the chain.
		// Here the headset flies for 3 seconds to half a unit along world z from the main camera
		// while turning to yaw 270.
		iTween.MoveTo (VRHeadset, iTween.Hash ("position", Camera.main.transform.position + new Vector3(0, 0, 0.5f), "time", 3, "oncomplete", "LogIntoVRStep2",  "oncompletetarget", gameObject, "oncompleteparams", VRHeadset));
		iTween.RotateTo (VRHeadset, new Vector3 (0, 270, 0), 3);
	}

	void LogIntoVRStep2 (GameObject VRHeadset)
	{
        // Closes in over 2 seconds at constant speed while the screen fades to black, so the
        // teleport in the next step happens out of view.
        iTween.MoveTo (VRHeadset, iTween.Hash ("position", Camera.main.transform.position + new Vector3(0, -0.1f, 0.2f), "time", 2, "easetype", "linear","oncomplete", "LogIntoVRStep3",  "oncompletetarget", gameObject, "oncompleteparams", VRHeadset));
        FadeScreenToBlack();
	}

	void LogIntoVRStep3 (GameObject VRHeadset)
	{
		// Teleports to a fixed world position and turns 150 degrees left, then swaps the login
		// mesh sets and clears the screen after 1 second.
		transform.position = new Vector3 (244, -41, -501);
		transform.Rotate (new Vector3 (0, -150, 0));

		foreach (GameObject i in VRLoginMeshDisable) 
		{
			i.SetActive (false);
		}

		foreach (GameObject i in VRLoginMeshEnable) 
		{
			i.SetActive (true);
		}
        StartCoroutine(FadeScreenToClearWithDelay(1));
        // ADS
        if (GameControl.control.ReadyToShowAd == true)
        {
            Debug.Log("Start Ad");
            Immersv.ImmersvSDK.Ads.StartAd();
        }
    }

    public void LogOutVRStep1(GameObject VRHeadset)
    {
        // Logout times its steps with coroutines: black fade, then after 2 seconds the teleport
        // and mesh swap with a clear fade, then 1 second later the headset tween.
        FadeScreenToBlack();
        StartCoroutine(LogOutVRStep2(VRHeadset, 2));
    }

    IEnumerator LogOutVRStep2(GameObject VRHeadset, int delay)
    {
        yield return new WaitForSeconds(delay);
        // Stops the level audio that VRLoadLevelStep2 started.
        myAudio.Stop();
        transform.position = new Vector3 (-2.8f, 5.85f, 4.2f);
		foreach (GameObject i in VRLogoutMeshEnable) 
		{
			i.SetActive (true);
		}

		foreach (GameObject i in VRLogoutMeshDisable) 
		{
			i.SetActive (false);
		}
        FadeScreenToClear();
        StartCoroutine(LogOutVRStep3(VRHeadset, 1));
    }

    IEnumerator LogOutVRStep3(GameObject VRHeadset, int delay)
    {
        yield return new WaitForSeconds(delay);
        iTween.MoveTo(VRHeadset, iTween.Hash("position", Camera.main.transform.position + new Vector3(0, 0, 0.5f), "easetype", "linear", "time", 1, "oncomplete", "LogOutVRStep4", "oncompletetarget", gameObject, "oncompleteparams", VRHeadset));
    }

    void LogOutVRStep4 (GameObject VRHeadset)
	{
		// Over 4 seconds the headset turns to yaw 40 and moves to a fixed spot; its BoxCollider is
		// enabled only once this move completes.
		iTween.RotateTo (VRHeadset, new Vector3 (0, 40, 0), 4);
        iTween.MoveTo(VRHeadset, iTween.Hash("position", new Vector3(-3.25f, 5.37f, 4.63f), "time", 4, "oncomplete", "LogOutVRStep5", "oncompletetarget", gameObject, "oncompleteparams", VRHeadset));
	}

	void LogOutVRStep5 (GameObject VRHeadset)
	{
		VRHeadset.GetComponent<BoxCollider> ().enabled = true;
	}

	public void VRLoadLevelStep1 (int levelNumber)
	{
        // The fade box is made transparent before it is shown so it does not flash black. It
        // darkens over 2 seconds after a 1-second delay while the player glides for 5 seconds to a
        // fixed point.
        portalFadeBox.GetComponent<Renderer>().material.color = Color.clear;
        portalFadeBox.SetActive(true);
        iTween.ColorTo(portalFadeBox, iTween.Hash ("color", Color.black, "time", 2, "delay", 1));
        iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3 (235, -40, -512), "time", 5, "oncomplete", "VRLoadLevelStep2", "oncompletetarget", gameObject, "oncompleteparams", levelNumber));
	}

	void VRLoadLevelStep2 (int levelNumber)
	{
		foreach (GameObject i in VRLoginMeshEnable) 
		{
			i.SetActive (false);
		}

		// levelNumber must index VRGameLevels. The level's child 0 marks the spawn point, and
		// child 1's child 0 is turned on once the player is placed.
		VRGameLevels [levelNumber].SetActive (true);

        transform.position = VRGameLevels[levelNumber].transform.GetChild(0).transform.position;

        transform.Rotate (new Vector3 (0, 40, 0));
        // The fade box clears over 2 seconds once the player is already inside the level.
        iTween.ColorTo(portalFadeBox, iTween.Hash("color", Color.clear, "time", 2));
        VRGameLevels[levelNumber].transform.GetChild(1).GetChild(0).gameObject.SetActive(true);

		myAudio.Play ();
	}
}
