/*
 * Animates a coin: it rises 0.4 units over 1 second, then plays its sound while flying to 0.3
 * units below the camera's parent and shrinking to nothing over 1 second, and is destroyed on
 * arrival. The steps are chained by iTween oncomplete callbacks named as strings.
 */
using UnityEngine;

public class coinInsideContainer : MonoBehaviour 
{
	private Transform playerBag;
	private Transform player;
	private AudioSource myAudio;

	void Start ()
	{
		myAudio = GetComponent<AudioSource> ();
		player = Camera.main.transform.parent.transform;
		iTween.MoveBy (gameObject, iTween.Hash ("amount", new Vector3(0, 0.4f, 0), "time", 1, "easetype", "easeOutQuad", "oncomplete", "MoveCompleteEvent"));
	}

	void MoveCompleteEvent ()
	{
		myAudio.Play ();
		iTween.MoveTo (gameObject, iTween.Hash ("position", player.position + new Vector3(0, -0.3f, 0), "time", 1, "oncomplete", "DestroySelf"));
		iTween.ScaleTo (gameObject, Vector3.zero, 1);
	}
	
	void DestroySelf ()
	{
		Destroy (gameObject);
	}
}
