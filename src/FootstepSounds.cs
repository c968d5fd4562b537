/*
 * Plays the left or right footstep clip on one shared AudioSource, so each step replaces any step
 * still playing.
 */
using UnityEngine;

public class FootstepSounds : MonoBehaviour {

	public AudioClip footstepL;
	public AudioClip footstepR;

	AudioSource myAudio;

	// Use this for initialization
	void Start () {
		myAudio = GetComponent<AudioSource>();
	}
	
	public void FootstepLeft () {
		myAudio.clip = footstepL;
		myAudio.Play();
	}
	public void FootstepRight () {
		myAudio.clip = footstepR;
		myAudio.Play();
	}
}
