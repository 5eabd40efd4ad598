using UnityEngine;

namespace AudioEvents
{
    /// <summary>
    /// Super Ink Boy's sounds. Needs an AudioSource on the same object.
    /// </summary>
    public class AudioControllerSIB : MonoBehaviour
    {
        public static AudioControllerSIB instance;

        public static void OnDamageTaken()
        {
            instance.source.PlayOneShot(instance.damageClip, PlayerPrefs.HasKey("fxVol") ? PlayerPrefs.GetFloat("fxVol") : 1);
        }

        AudioSource source;

        [SerializeField]
        AudioClip damageClip;

        void Awake()
        {
            instance = this;

            source = GetComponent<AudioSource>();
        }
    }
}
