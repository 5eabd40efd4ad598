using UnityEngine;
using UnityEngine.UI;

public class sliderAudio : MonoBehaviour {

    public Slider music;
    public Slider fX;

	// Use this for initialization
	void Start () {
        // When a key is missing, that slider defaults to full volume 1.
        if (PlayerPrefs.HasKey("musicVol"))
        {
            music.value = PlayerPrefs.GetFloat("musicVol");
        }
        else
        {
            music.value = 1;
        }
        if (PlayerPrefs.HasKey("fxVol"))
        {
            fX.value = PlayerPrefs.GetFloat("fxVol");
        }
        else
        {
            fX.value = 1;
        }
        // Listeners are added after the saved values are applied, so loading the values does not
        // fire the volume-change events.
        // Each listener saves the sliders first, so the volume applied is the new one.
        music.onValueChanged.AddListener(delegate { Update(); debugg(); });      //when music slider value changed, run debugg() method
        fX.onValueChanged.AddListener(delegate { Update(); AudioEvents.AudioManagerMenu.OnFXVolumeChanged(); });

    }

    void debugg() { Debug.Log("yeee"); AudioEvents.AudioManagerMenu.OnMusicVolumeChanged(); }

    // Update is called once per frame
    void Update () {
        // Saved every frame, so other scripts reading these keys get the current slider values.
        PlayerPrefs.SetFloat("musicVol", music.value);
        PlayerPrefs.SetFloat("fxVol", fX.value);
    }
}
