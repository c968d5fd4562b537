/*
 * Every half second after being enabled, checks whether the particle system or any of its children
 * still has live particles. Once none do, it deactivates or destroys the object, as OnlyDeactivate
 * chooses, and stops checking.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroyParticles : MonoBehaviour {

	public bool OnlyDeactivate;
	
	void OnEnable()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator  CheckIfAlive ()
	{
		while(true) {
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					this.gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(gameObject);
				break;
			}
		}
	}
}
