/*
 * Handles the shield's trigger hits and lowers it after knockback. When an object tagged Arrow
 * enters the trigger, the arrow's ArrowFireAtPlayer destroys itself, the hit clip plays and the
 * block particle fires. ShieldKnockbackEnd hands back to the player's MoveController to put the
 * shield away.
 */
using UnityEngine;

public class ShieldScript : MonoBehaviour 
{
	public AudioClip arrowHitShieldClip;

	private MoveController playerMoveController;
	private ParticleSystem shieldBlockParticle;
	private ParticleSystem shieldAttackParticle;
	private AudioSource myAudio;

	void Start ()
	{
		// The MoveController is found on an ancestor of the main camera, so the camera must sit
		// inside the player rig.
		playerMoveController = Camera.main.transform.GetComponentInParent<MoveController> ();
		myAudio = GetComponent<AudioSource> ();
		shieldBlockParticle = transform.GetChild (0).gameObject.GetComponent<ParticleSystem> ();
		if (shieldBlockParticle == null) 
		{
			Debug.Log ("ERROR CANNOT FIND SHIELD BLOCK PARTICLE");
		}

		shieldAttackParticle = transform.GetChild (1).gameObject.GetComponent<ParticleSystem> ();
		if (shieldAttackParticle == null) 
		{
			Debug.Log ("ERROR CANNOT FIND SHIELD ATTACK PARTICLE");
		}
	}

	public void ShieldKnockbackEnd ()
	{
		playerMoveController.PutAwayShield ();
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Arrow") 
		{
			other.gameObject.GetComponent<ArrowFireAtPlayer> ().DestroySelf ();
			myAudio.clip = arrowHitShieldClip;
			myAudio.Play ();

			shieldBlockParticle.Play ();
		}
	}
}
