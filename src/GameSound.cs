/*
 * Holds static on/off switches for sound effects and background music, stored in PlayerPrefs. The
 * Play helpers only start an AudioSource when its switch is on. Pause, resume and stop act on the
 * source whatever the switches are.
 */
using UnityEngine;

public class GameSound : MonoBehaviour {

	private static bool soundeEffectEnabled;
    private static bool backgroundMusicEnabled;

    // Use this for initialization
    void Start()
    {
		// New players get both switches on because a missing key defaults to 1. A setter stores -1
		// for off, which the > 0 test reads back as false.
		soundeEffectEnabled = PlayerPrefs.GetInt("Audio-Sfx-Enabled", 1) > 0;
		backgroundMusicEnabled = PlayerPrefs.GetInt("Audio-Background-Enabled", 1) > 0; 
	}

    public static bool SoundeEffectEnabled
    {
		get { return GameSound.soundeEffectEnabled; }
        set
        {
			GameSound.soundeEffectEnabled = value;
			PlayerPrefs.SetInt("Audio-Sfx-Enabled", value ? 1 : -1);
        }
    }

	public static bool BackgroundMusicEnabled
    {
		get { return GameSound.backgroundMusicEnabled; }
        set
        {
			GameSound.backgroundMusicEnabled = value;
			PlayerPrefs.SetInt("Audio-Background-Enabled", value ? 1 : -1);
        }
    }

	/// <summary>
	/// The static flags are false until some GameSound's Start has run, so sounds requested before
	/// that are skipped.
	/// </summary>
	public static void PlaySoundEffect(AudioSource audio)
    {
		if (soundeEffectEnabled)
        {
            audio.Play();
        }
    }

	public static void PlayBackgroundMusic(AudioSource audio)
    {
		if (backgroundMusicEnabled)
        {
            audio.Play();
        }
    }

    public static void PauseAudio(AudioSource audio)
    {
        audio.Pause();
    }

    public static void ResumeAudio(AudioSource audio)
    {
        audio.UnPause();
    }

    public static void StopAudio(AudioSource audio)
    {
        audio.Stop();
    }
}
