/*
 * Plays menu sound effects and background music through AudioSources on the main camera. Volumes
 * come from PlayerPrefs under "fxVol" and "musicVol", with 1 as the default. The static entry
 * points all go through the single instance set in Awake, so none of them may be called before
 * Awake has run. Effects use one-shot playback, which lets clips overlap on the same source.
 */
using UnityEngine;

namespace AudioEvents
{
    public class AudioManagerMenu : MonoBehaviour
    {
        public static AudioManagerMenu instance;

        public static void OnButtonClickedAction()
        {
            // The click clip is played at one fifth of the effect volume, e.g. a saved volume of
            // 0.8 gives 0.16.
            instance.PlaySound(instance.fxClips[0], 5);
        }

		public static void OnTowerOpening()
		{
			instance.PlaySound(instance.fxClips[1]);
		}

		public static void OnTowerClosing()
		{
			instance.PlaySound(instance.fxClips[2]);
		}

		public static void OnGo()
		{
			instance.PlaySound(instance.fxClips[3]);
		}

		/// <summary>
		/// t sums the time gaps between volume-change calls and lastT holds the time of the
		/// previous call; together they throttle the preview click.
		/// </summary>
		float t = 0;
		float lastT = 0;

		public static void OnFXVolumeChanged()
		{
			// Adds the gap since the previous call. The preview click plays only once the summed
			// gaps pass 0.75 s, e.g. calls 0.2 s apart sound on the fourth call.
			instance.t += Time.time - instance.lastT;

            instance.source.volume = PlayerPrefs.HasKey("fxVol") ? PlayerPrefs.GetFloat("fxVol") : 1;

            if(instance.t > 0.75f)
            {
				instance.PlaySound(instance.fxClips[0],5);

				instance.t = 0;
            }

			instance.lastT = Time.time;
		}

		public static void OnMusicVolumeChanged()
		{
			instance.mainSource.volume = PlayerPrefs.HasKey("musicVol") ? PlayerPrefs.GetFloat("musicVol") : 1;
		}

		AudioSource source;
        AudioSource mainSource;

        [SerializeField]
        AudioClip[] fxClips;
        [SerializeField]
        AudioClip musicClip;
		[SerializeField]
		AudioClip musicLoop;

        void Awake()
        {
            instance = this;

            // A new AudioSource is added for the looping music. If the camera had no AudioSource
            // before, the GetComponent call below returns this same source, so effects and music
            // then share one source and one volume setting.
            mainSource = Camera.main.gameObject.AddComponent<AudioSource>();

            mainSource.volume = PlayerPrefs.HasKey("musicVol") ? PlayerPrefs.GetFloat("musicVol") : 1;

            mainSource.clip = musicClip;
            mainSource.loop = true;
            
            mainSource.Play();

            source = Camera.main.GetComponent<AudioSource>();
        }

		#region Private Methods

		private void PlaySound(AudioClip clip)
        {
            source.PlayOneShot(clip, PlayerPrefs.HasKey("fxVol") ? PlayerPrefs.GetFloat("fxVol") : 1);
        }

        private void PlaySound(AudioClip clip, float volComp)
        {
            // Divides by volComp in both branches, so with no saved value a volComp of 5 gives
            // 0.2.
            source.PlayOneShot(clip, PlayerPrefs.HasKey("fxVol") ? PlayerPrefs.GetFloat("fxVol") / volComp : 1/volComp);
        }

       
        #endregion
    }
}
