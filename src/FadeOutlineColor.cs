/*
 * While enabled, fades the object's colour between clear and white every half second, starting
 * with clear. Each tween's completion starts the other one.
 */
using UnityEngine;

public class FadeOutlineColor : MonoBehaviour {

	void OnEnable () {
		FadeOutlineClear ();
	}
	void FadeOutlineWhite () {
		iTween.ColorTo(gameObject, iTween.Hash("color", Color.white, "time", 0.5f, "oncomplete", "FadeOutlineClear"));
	}
	void FadeOutlineClear () {
		iTween.ColorTo(gameObject, iTween.Hash("color", Color.clear, "time", 0.5f, "oncomplete", "FadeOutlineWhite"));
	}
}
