/*
 * Runs the death screen while its object is enabled. It stops the listed audio, plays the death
 * clip, shows the score with a record or streak label, and nearly freezes game time. Update slides
 * the camera using real elapsed time and reveals the child buttons once the slide ends. Disabling
 * the object restores normal time.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathCanvas_Action : MonoBehaviour 
{
	public static bool isDead = false;	

	public AnimationCurve animC;

	public GameObject[] childButtons;
	public AudioSource[] audioSources;

	public AudioClip deathAudio;

	float T = 0;
	bool done;

	[SerializeField]
	Text points;
	[SerializeField]
	Text msg;

    void OnEnable()
    {
        isDead = true;

		foreach (AudioSource source in audioSources)
			source.Stop();

		if (audioSources[0] != null)
			audioSources[0].PlayOneShot(deathAudio, PlayerPrefs.HasKey("fxVol") ? PlayerPrefs.GetFloat("fxVol") : 1);

		points.text = GameManager.preferences.currentPoints.ToString();

		// A score equal to the stored record is shown as a new record.
		if (GameManager.preferences.currentPoints == PlayerPrefs.GetInt(GameManager.preferences.prefName))
		{ 
			msg.text = "NEW RECORD";
		}
		else
		{
			msg.text = "STREAK";
		}

        // Time is slowed rather than set to zero, because Update divides deltaTime by timeScale to
        // recover real elapsed time.
        Time.timeScale = 0.00001f;
    }

	void Update () 
	{
		// Dividing by timeScale undoes the slow-down, so T reaches 1 after about half a second of
		// real time.
		T = Mathf.Clamp01(T + Time.deltaTime / Time.timeScale * 2);

		Camera.main.transform.position = Vector3.Lerp(new Vector3(0, 7, 60), new Vector3(7, 7, 60), animC.Evaluate(T));

		if (GameManager.preferences.currentCharacter != GameManager.CurrentCharacter.HexagonArrow)
		{
			Transform _t = GameObject.Find("backgroundEffects").transform;

			_t.position = new Vector3(Camera.main.transform.position.x / 2, _t.position.y, _t.position.z);
		}

		if (T >= 1 && !done)
		{
			foreach (GameObject go in childButtons)
				go.SetActive(true);

			done = true;
		}
	}

    void OnDisable()
    {
		isDead = false;

        Time.timeScale = 1;
    }
}
