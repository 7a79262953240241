/*
 * Holds a shared instance that plays named sound effects and applies stored volumes. Start reads
 * the volumes from GameManager's settings, so DataManager must have loaded the settings file by
 * then.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
    public static AudioManager instance;
	[Header("Audio Sounds")]
	public AudioClip LSsound;
	public AudioClip ButoaneCategoriiSound;
	public AudioClip ParticuleSound;
	public AudioClip SnapShotSound;
	public AudioClip SlideSound;
    public AudioClip Extras;
    public AudioClip Extras2;
    [Header("Audio Sources")]
	public AudioSource BgSoundAudioSource;
	public AudioSource EffectsAudioSource;

	void Awake()
	{
		instance = this;
	}
	public void ManageSoundVolume(bool slider)
	{
		// Copies the loaded effect and music levels onto the two sources; call it again after the
		// settings change, since nothing else updates them.
		EffectsAudioSource.volume = GameManager.instance.Settings.SoundVolume;
		BgSoundAudioSource.volume = GameManager.instance.Settings.MusicVolume;
	}
	void Start()
	{
		ManageSoundVolume(true);
	}

	public void PlayClip(string clipName)
	{
		// Each known name swaps the effects source's clip and restarts it, so a new effect cuts
		// off one still playing; an unrecognised name plays nothing.
		if (clipName == "selectlevel")
		{
			EffectsAudioSource.clip = LSsound;
			EffectsAudioSource.Play();
		}
		else if (clipName == "particule")
		{
			EffectsAudioSource.clip = ParticuleSound;
			EffectsAudioSource.Play();
		}
		else if (clipName == "categorii")
		{
			EffectsAudioSource.clip = ButoaneCategoriiSound;
			EffectsAudioSource.Play();
		}
		else if (clipName == "snapshot")
		{
			EffectsAudioSource.clip = SnapShotSound;
			EffectsAudioSource.Play();
		}
		else if (clipName == "slide")
		{
			EffectsAudioSource.clip = SlideSound;
			EffectsAudioSource.Play();
		}
        else if (clipName == "extras")
        {
            EffectsAudioSource.clip = Extras;
            EffectsAudioSource.Play();
        }
        else if (clipName == "extras2")
        {
            EffectsAudioSource.clip = Extras2;
            EffectsAudioSource.Play();
        }
	}
}
