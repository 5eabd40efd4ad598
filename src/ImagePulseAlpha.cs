using UnityEngine;
using System.Collections;

public class ImagePulseAlpha : MonoBehaviour {
	public AnimationCurve animationCurve;
	private Color colorA;
	private Color colorB;
	private bool started;

	void OnEnable () {
		// Re-checked on every enable, so the image shows only while an unlock has triggered.
		GetComponent<UnityEngine.UI.Image>().enabled=CheckUnlocks.checker.UnlockTriggered();
		// A deactivation stops the pulse; once Start has run, each enable starts it again.
		if (started) StartCoroutine(_Update());
	}

	// Use this for initialization
	void Start () {
		colorA = GetComponent<UnityEngine.UI.Image>().color;
		// Same colour with zero alpha: a curve value of 0 gives colorA, 1 gives fully transparent.
		colorB = new Color(colorA.r,colorA.g,colorA.b,0f);
		StartCoroutine(_Update());
		started = true;
	}
	
	IEnumerator _Update(){
		float t=0f;
		while(true){
			// Dividing by timeScale keeps the pulse at real-time speed when the game is slowed
			// down.
			t+=Time.deltaTime/Time.timeScale;
			GetComponent<UnityEngine.UI.Image> ().color = Color.Lerp (colorA, colorB, animationCurve.Evaluate (t));
			yield return 1;
		}
	}
}
