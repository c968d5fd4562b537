/*
 * Shows the item's price panel, which the player confirms by gazing at it. While gazed, its child
 * slides toward moveTargetNear and fades in through the material's _Cutoff. After two seconds of
 * continuous gaze the panel hides itself and brings in the buyYes panel. SetGazedAt is the only
 * input; Update reads the flag every frame and plays hover sounds through the parent's
 * AudioSource.
 */
using ImmersvUnityIntegration;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays a Yes or No for confirming a purchase 
/// </summary>
[RequireComponent(typeof(Collider))]
public class MenuItemPrice : MonoBehaviour
{
    public GameObject buyYes;
    public Transform moveTarget;
    public Transform moveTargetNear;

    public AudioClip clipMouseOn;
    public AudioClip clipMouseOff;

    float lookTimer;
    Renderer myRenderer;
    Vector3 originalPosition;

    BoxCollider myCollider;
    AudioSource parentAudio;

    bool isLookedAt;

    private void Start()
    {
        myCollider = GetComponent<BoxCollider>();
        myRenderer = transform.GetChild(0).GetComponent<Renderer>();
        myRenderer.material.SetFloat("_Cutoff", 0.0f);
        originalPosition = transform.GetChild(0).transform.position;
        parentAudio = GetComponentInParent<AudioSource>();

        // The panel hides itself once its references are cached. Start runs only once, so later
        // activations leave it visible.
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (isLookedAt)
        {
            // The slide starts only while the child still sits at its recorded position, so it is
            // issued once per gaze rather than every frame. Vector3 equality is approximate.
            if (transform.GetChild(0).transform.position == originalPosition)
            {
                iTween.MoveTo(gameObject.transform.GetChild(0).gameObject, iTween.Hash("position", moveTargetNear.position, 
                                                                                        "time", 0.2f,
                                                                                        "onstart", "OnMouseOver",
                                                                                        "onstarttarget", gameObject));
            }
            lookTimer += Time.deltaTime;
            // Cutoff grows with gaze time, e.g. 1 s gives 0.5 and 2 s gives 1.
            myRenderer.material.SetFloat("_Cutoff", lookTimer / 2);

            if (lookTimer > 2)
            {
                if(!buyYes.activeSelf)
                {
                    isLookedAt = false;
                    gameObject.SetActive(false);
                    // The Yes panel's child is placed at moveTarget and then slides back, at speed
                    // 1, to the position MenuItemYesNo recorded. If buyYes is already active
                    // nothing is shown, but the timer still resets.
                    buyYes.transform.GetChild(0).transform.position = moveTarget.position;
                    iTween.MoveTo(buyYes.transform.GetChild(0).gameObject, iTween.Hash("position", buyYes.GetComponent<MenuItemYesNo>().originalPosition,
                                                                                       "speed", 1));
                    buyYes.SetActive(true);
                }
                lookTimer = 0;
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
            lookTimer = 0;
            myRenderer.material.SetFloat("_Cutoff", 0);
        }
    }

    private void OnMouseOver()
    {
        // Playback starts only when the clip changes, so repeated hover starts do not restart the
        // same sound.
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
