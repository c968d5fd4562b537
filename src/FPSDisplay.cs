/*
 * Shows frames per second computed from a smoothed frame time.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	public TextMesh fpsText;
	float deltaTime = 0.0f;
	
	void Update()
	{
		// Each frame moves the average a tenth of the way toward the latest frame time; for
		// example, 0.02 moving toward 0.01 gives 0.019.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		float fps = 1.0f / deltaTime;
		fpsText.text = string.Format ("{0:0.}", fps);
	}
}
