/*
 * Confirms a purchase by gaze. Each frame it compares the player's gold in GameControl.control
 * against buyPrice and shows a red X when the price is too high; otherwise it runs the same gaze
 * slide and fade as the price panel. Two seconds of continuous gaze play the buy clip, call
 * CollectedItemEvent on itemToBuy's StoreItem, and hide both this panel and ItemNamePrice.
 * MenuItemPrice reads originalPosition to animate this panel in.
 */
using ImmersvUnityIntegration;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Display Yes/No to buy an item
/// </summary>
[RequireComponent(typeof(Collider))]
public class MenuItemYesNo : MonoBehaviour
{
    public GameObject ItemNamePrice;
    public GameObject itemToBuy;

    public int buyPrice;
    public Transform moveTargetNear;
    public GameObject redXIcon;
    public AudioClip buyClip;

    public AudioClip clipMouseOn;
    public AudioClip clipMouseOff;

    StoreItem storeItem;
    float lookTimer;
    Renderer myRenderer;

    bool playerCanBuy;
    BoxCollider myCollider;

    AudioSource parentAudio;

    [HideInInspector]
    public bool isLookedAt;
    [HideInInspector]
    public Vector3 originalPosition;
    private void Start()
    {
        myCollider = GetComponent<BoxCollider>();
        parentAudio = GetComponentInParent<AudioSource>();

        gameObject.SetActive(false);
        storeItem = itemToBuy.GetComponent<StoreItem>();

        originalPosition = transform.GetChild(0).transform.position;
        myRenderer = transform.GetChild(0).GetComponent<Renderer>();

        myRenderer.material.SetFloat("_Cutoff", 0);
    }

    void Update()
    {
        playerCanBuy = CheckIfPlayerCanBuy();

        if(!playerCanBuy)
        {
            // While the player cannot afford the item, the gaze branch is skipped entirely, so
            // lookTimer, the fade and the child's position stay as they were until there is enough
            // gold.
            redXIcon.SetActive(true);
        }
        else
        {
            redXIcon.SetActive(false);
            if (isLookedAt == true)
            {
                lookTimer += Time.deltaTime;
                // The slide toward moveTargetNear starts only while the child is still at
                // originalPosition, so it is issued once per gaze.
                if (transform.GetChild(0).transform.position == originalPosition)
                {
                    iTween.MoveTo(gameObject.transform.GetChild(0).gameObject, iTween.Hash("position", moveTargetNear.position,
                                                                                            "time", 0.2f,
                                                                                            "onstart", "OnMouseOver",
                                                                                            "onstarttarget", gameObject));
                }
                myRenderer.material.SetFloat("_Cutoff", lookTimer / 2);

                if (lookTimer > 2)
                {
                    // The volume is set to half before the buy clip plays, and the clip stays
                    // assigned, so a later hover sound will differ from it and play.
                    parentAudio.volume = 0.5f;
                    parentAudio.clip = buyClip;
                    parentAudio.Play();

                    storeItem.CollectedItemEvent();

                    lookTimer = 0;
                    // lookTimer is reset before both panels are hidden, so a reopened panel starts
                    // its two-second countdown from zero.
                    ItemNamePrice.gameObject.SetActive(false);
                    gameObject.SetActive(false);
                }
            }
            else
            {
                if (transform.GetChild(0).transform.position != originalPosition)
                {
                    iTween.MoveTo(gameObject.transform.GetChild(0).gameObject, iTween.Hash("position", originalPosition,
                                                                                            "time", 0.2f,
                                                                                            "onstart", "OnMouseOut",
                                                                                            "onstarttarget", gameObject));
                }
                myRenderer.material.SetFloat("_Cutoff", 0);

                lookTimer = 0;
            }
        }
    }

    private bool CheckIfPlayerCanBuy()
    {
        // Equal amounts pass: a price of 50 with 50 gold returns true, and with 49 gold returns
        // false.
        if (buyPrice <= GameControl.control.progressIntegers["Gold"])
        {
            return true;
        }

        return false;
    }

    private void OnMouseOver()
    {
        if (parentAudio.clip != clipMouseOn)
        {
            {
                parentAudio.clip = clipMouseOn;
                parentAudio.Play();
            }
        }
    }

    private void OnMouseOut()
    {
        if (parentAudio.clip != clipMouseOff)
        {
            {
                parentAudio.clip = clipMouseOff;
                parentAudio.Play();
            }
        }
    }

    public void SetGazedAt(bool gazedAt)
    {
        isLookedAt = gazedAt;
    }
}
