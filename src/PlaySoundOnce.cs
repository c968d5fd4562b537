using UnityEngine;

/// <summary>
/// Plays the parent's sound the first time the player enters, then removes this trigger so it never
/// plays again.
/// </summary>
public class PlaySoundOnce : MonoBehaviour {
	/*Audio source is a component with sound to play*/

	private AudioSource myAudio;

	void Start ()
	{
		myAudio = transform.parent.GetComponent<AudioSource>();
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player") 
		{
			myAudio.Play ();
			Destroy (gameObject);
			
		}
	}
}
