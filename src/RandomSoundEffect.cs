/*
 * Plays a random clip from clips at a random pitch and volume, then waits a random time between
 * minTime and maxTime and repeats. Each play schedules the next through the WaitForClip coroutine,
 * so the loop runs as long as the object is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomSoundEffect : MonoBehaviour {
	public AudioClip[] clips;

	public float minPitch = 0.8f;
	public float maxPitch = 1.2f;
	public float minVolume = 0.7f;
	public float maxVolume = 1f;
	public float minTime = 2;
	public float maxTime = 6;

	private float timer;

	private AudioSource myAudio;

	void Start ()
	{
		myAudio = GetComponent<AudioSource> ();
		PlayRandomSound ();
	}

	void PlayRandomSound ()
	{
			timer = Random.Range (minTime, maxTime);
			myAudio.clip = clips [Random.Range (0, clips.Length)];
			myAudio.pitch = Random.Range (minPitch, maxPitch);
			myAudio.volume = Random.Range (minVolume, maxVolume);
			myAudio.Play ();

			StartCoroutine (WaitForClip (timer));
	}

	IEnumerator WaitForClip (float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		PlayRandomSound ();
	}
}
