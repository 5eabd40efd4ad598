using UnityEngine;

/// <summary>
/// Holds the player's sound clips; the player plays them on the "FXAudio" source.
/// </summary>
public class AudioControler01 : MonoBehaviour {

    public static AudioControler01 audioController;

    public AudioClip firstJumpAudio;
    public AudioClip secondJumpAudio;
    public AudioClip dashAudio;

    void Awake () {
        audioController = this;
    }
}
