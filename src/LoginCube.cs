/*
 * Plays the cube's animation forward while it is gazed at and backward when gaze leaves. It can
 * also drop out of gaze detection for a set time by disabling its collider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoginCube : MonoBehaviour
{
	float lookTimer;
	Renderer myRenderer;
	SphereCollider myCollider;

    bool isLookedAt;
    Animator myAnim;

    float animSpeed;

	void OnEnable()
	{
		// OnEnable runs before Start on first activation, so the collider is fetched here if it is
		// not cached yet. Re-enabling also restores a collider whose re-enable coroutine stopped
		// when the object was deactivated.
		if (myCollider == null)
		{
           myCollider = GetComponent<SphereCollider>();
		}
        myCollider.enabled = true;
	}

	void Start ()
	{
        myCollider = GetComponent<SphereCollider>();
        myRenderer = GetComponent<Renderer> ();
        myRenderer.material.SetFloat("_Cutoff", 0.0f);
        myAnim = GetComponent<Animator>();
    }

	/// <summary>
	/// AnimSpeed is held at 0 near either end of the clip (normalizedTime at least 0.95 while
	/// gazed, at most 0.05 otherwise), so playback stops just short of each end.
	/// </summary>
	void Update()
	{ 
        if (isLookedAt)
        {
            if(myAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
            {
                myAnim.SetFloat("AnimSpeed", 0.0f);
            } else {
                myAnim.SetFloat("AnimSpeed", 1.0f);
            }
		} else {
			lookTimer = 0.0f;
            if (myAnim.GetCurrentAnimatorStateInfo(0).normalizedTime <= 0.05f)
            {
                myAnim.SetFloat("AnimSpeed", 0.0f);
            } else {
                myAnim.SetFloat("AnimSpeed", -1.0f);
            }
		}
	}

	public void SetGazedAt(bool gazedAt)
    {
        isLookedAt = gazedAt;
	}

	public void ToggleColliderOffOn (float timeToTurnOff)
	{
        isLookedAt = false;
        myCollider.enabled = false;
        StartCoroutine(ToggleColliderBackOn(timeToTurnOff));
	}

	IEnumerator ToggleColliderBackOn (float delay)
	{
        yield return new WaitForSeconds(delay);
        myCollider.enabled = true;
	}
}
