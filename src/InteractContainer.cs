/*
 * Lets the player open a container by gazing at it while inside its trigger: a countdown runs only
 * while SetGazedAt has marked it looked at, and when it passes zero the lid animates open, the
 * open state is stored in GameControl under the parent object's name, and the box collider is
 * turned off. After a short delay on the first open, coins are spawned one at a time and then
 * credited to the player's inventory, and an inside object tagged "CatBat" is animated. Start
 * reads the same stored state, so a container opened before starts with its lid open.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Collider))]
public class InteractContainer : MonoBehaviour
{
	InventoryController playerInventoryController;

    public GameObject outlineObject;
    public float openTimer = 3f;
    public int coinsInside;
    /// <summary>
    /// Working copy of coinsInside that SpawnCoins decrements, so coinsInside still holds the full
    /// amount to credit at the end.
    /// </summary>
    int coinCountdown;
    public Vector3 coinSpawnOffset;
    public GameObject coinPrefab;
    public GameObject ContainerTop;
    /// <summary>
    /// Guards the reward coroutine so it starts only once per instance.
    /// </summary>
    bool firstOpen = true;
    public ParticleSystem openParticle;
    public AudioClip openClip;
    public AudioClip searchClip;

    Animator containerTopAnim;
    bool isOpen = false;
    public GameObject objectInside;
    Animator objectInsideAnim;
    BoxCollider myCollider;
    AudioSource myAudio;

    bool isLookedAt = false;
    void Start()
    {
		playerInventoryController = Camera.main.transform.GetComponentInParent<InventoryController>();
		myCollider = GetComponent<BoxCollider>();
		myAudio = GetComponent<AudioSource>();
		containerTopAnim = ContainerTop.GetComponent<Animator>();

        if (objectInside != null)
        {
            objectInsideAnim = objectInside.GetComponentInChildren<Animator>();
            if (objectInsideAnim == null)
                Debug.Log("WARNING: Object in box does not have Animatior in children");
        }

        if (coinsInside > 0)
        {
            coinCountdown = coinsInside;
        }

        // Check game control script for if container has been opened before
        string containerName = transform.parent.gameObject.name;
        // A container already marked open skips straight to the opened lid and disabled collider,
        // as opening does.
        if (GameControl.control.containerStatus[containerName])
        {
            containerTopAnim.SetBool("ContainerOpen", true);
            gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }

    void OnTriggerStay()
    {
        if (isLookedAt)
        {
            // Counts down only while gazed at. Looking away resets it to 3 seconds, not to any
            // other Inspector value.
            openTimer -= Time.deltaTime;

            outlineObject.SetActive(true);

            if (openTimer < 0f)
            {
                outlineObject.SetActive(false);

                if (!isOpen)
                {
                    myAudio.clip = openClip;
                    myAudio.Play();

                    string containerName = transform.parent.gameObject.name;
                    GameControl.control.containerStatus[containerName] = true;
                    containerTopAnim.SetBool("ContainerOpen", true);
                    gameObject.GetComponent<BoxCollider>().enabled = false;
                    isOpen = true;

                    if (firstOpen)
                    {
                        firstOpen = false;
                        // The string overload passes 0.8f as the delay argument.
                        StartCoroutine("CheckForObjectInside", 0.8f);
                    }
                }
            }
        }
        else
        {
            openTimer = 3f;
            outlineObject.SetActive(false);
        }
    }
    IEnumerator CheckForObjectInside(float delay)
    {
        yield return new WaitForSeconds(delay);

        myAudio.clip = searchClip;
        myAudio.Play();


        if (coinsInside > 0)
        {
            StartCoroutine(SpawnCoins());
        }

        // The bat animates only if an inside object is set, active, and tagged exactly "CatBat".
        if (objectInside != null && objectInside.activeSelf && objectInside.gameObject.tag == "CatBat")
        {
            objectInsideAnim.SetBool("BatFlyOutCave", true);
        }
    }
    IEnumerator SpawnCoins()
    {
        yield return new WaitForSeconds(0.3f);

        // Each call waits 0.3 s, spawns one coin and starts the next call. With coinsInside = 3,
        // coins appear at 0.3, 0.6 and 0.9 s. The fourth call at 1.2 s finds 0 and credits 3 gold.
        if (coinCountdown > 0)
        {
            coinCountdown--;

            Instantiate(coinPrefab, transform.position + coinSpawnOffset, Quaternion.identity);
            StartCoroutine(SpawnCoins());
        }
        else if (coinCountdown == 0)
        {
			playerInventoryController.CollectGold(coinsInside, true);
		}
	}

    void TextMoveCompleteEvent()
    {

    }
    /// <summary>
    /// Set from outside. OnTriggerStay reads it each physics step to decide whether to count down.
    /// </summary>
    public void SetGazedAt(bool gazedAt)
    {
		isLookedAt = gazedAt;
	}
}
