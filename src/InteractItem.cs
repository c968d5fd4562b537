/*
 * Makes a gazed-at object act on the player. While the player stays inside its trigger and keeps
 * looking, a countdown runs. When it runs out, itemName picks the action. "Chair" moves the player
 * to a fixed position and enables a waypoint. "VRHeadset" turns off the collider and hands the
 * object to the move controller. Entering the trigger moves the object to layer 9, and leaving
 * restores layer 0.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Collider))]
public class InteractItem : MonoBehaviour {
    public GameObject outlineObject;
    InventoryController playerInventoryController;
    MoveController playerMoveController;
    BoxCollider myCollider;

    bool isLookedAt = false;

    public string itemName = "Error";
    public float collectTimer = 2;
    /// <summary>
    /// Holds the starting value of collectTimer so every reset returns to the same duration.
    /// </summary>
    float collectTime;
    public Vector3 moveOffset = new Vector3(0, 0.3f, 0);
    public GameObject waypointToEnable;

    void Start()
    {

        myCollider = GetComponent<BoxCollider>();
        collectTime = collectTimer;
        playerInventoryController = Camera.main.transform.GetComponentInParent<InventoryController>();
        playerMoveController = Camera.main.transform.GetComponentInParent<MoveController>();
    }
    void OnTriggerEnter()
    {
        gameObject.layer = 9; // On trigger entered, set layer to ignore ray cast (9)
    }
    void OnTriggerStay()
    {
        if (isLookedAt)
        {
            outlineObject.SetActive(true);
            collectTimer -= Time.deltaTime;
            // The timer only drops while the item is gazed at inside the trigger. Looking away,
            // leaving or firing resets it to the set time, so the gaze must be unbroken.
            if (collectTimer < 0)
            {
                // Reset before the branches, so each later action needs another full gaze period.
                // A name matching neither branch only resets.
                collectTimer = collectTime;
                if (itemName == "Chair") // When this item is clicked, move player to a new chair position
                {
                    Debug.Log("Interact with Chair");
                    playerMoveController.MovePlayerTo(new Vector3(-2.8f, 5.2f, 4.2f), 0);
                    // Restores the default layer, as leaving the trigger does.
                    gameObject.layer = 0;
                    outlineObject.SetActive(false);
                    playerMoveController.EnableSpecificWaypoint(waypointToEnable);
                }
                if (itemName == "VRHeadset")
                {
                    Debug.Log("Interact with VRHeadset");
                    StartCoroutine(DisableCollider());
                    outlineObject.SetActive(false);
                    playerMoveController.LogIntoVRStep1(gameObject);
                }
            }
        }
        else
        {
            outlineObject.SetActive(false);
            collectTimer = collectTime;
        }
    }
    void OnTriggerExit()
    {
        gameObject.layer = 0;
        outlineObject.SetActive(false);
        collectTimer = collectTime;
    }
    void CollectedItemEvent()
    {
        // Disables the collider one physics step later and passes this object and its name to the
        // inventory.
        StartCoroutine(DisableCollider());
        playerInventoryController.CollectItem(this.gameObject, itemName);
    }
    void MoveDown()
    {
    }
    void DestroySelf()
    {
        Destroy(gameObject);
    }
    public void SetGazedAt(bool gazedAt)
    {
        isLookedAt = gazedAt;
    }
    IEnumerator DisableCollider()
    {
        // Defers the disable until the next fixed update instead of doing it inside the current
        // trigger callback.
        yield return new WaitForFixedUpdate();
        myCollider.enabled = false;
    }
}
