/*
 * Plays gameplay sound effects and the per-season background music through GameSound, and switches
 * season tracks with a timed fade. StartSeason starts a track at once. OnChangeBgColor only
 * records the next track and resets a timer; Update then lowers the current track's volume and,
 * once the timer passes TotalTimeSmallingBg, stops that track and starts the recorded one. Ad
 * start and finish events, listened for only while the component is enabled, pause and resume all
 * four season tracks together.
 */
using UnityEngine;
using System.Collections;

public class AudioController : MonoBehaviour {

	/// <summary>
	/// Seconds from OnChangeBgColor until Update stops the old track and starts the new one.
	/// </summary>
	private const float TotalTimeSmallingBg = 3;

	public AudioSource jumpAudioSource;
	public AudioSource coinAudioSource;
	public AudioSource fallAudioSource;
	public AudioSource lavaBgAudioSource;
	public AudioSource springBgAudioSource;
	public AudioSource winterBgAudioSource;
	public AudioSource seaBgAudioSource;
	public AudioSource playAgainBtnSource;
	public AudioSource spinSlotSource;
	public AudioSource unlockNewHeroSource;
	public AudioSource unlockOldHeroSource;
	public AudioSource jumpAudio2Source;
	public AudioSource spinedHitSource;
	public AudioSource spinedGiftDropSource;
	public AudioSource giftTensionSource;
	public AudioSource giftCoinDropSource;
	public AudioSource scoreCounterSource;
	public AudioSource buttonAudioSource;
	public AudioSource buttonAudioFailSource;

	/// <summary>
	/// Update reads this while fading, so StartSeason must have set it before OnChangeBgColor is
	/// first called.
	/// </summary>
	private AudioSource currentBgAudioSource;
	/// <summary>
	/// Set by OnChangeBgColor, promoted to current when the fade ends, then cleared.
	/// </summary>
	private AudioSource nextBgAudioSource;
	private AudioSource coinRewardSource;
	private AudioSource spinButtonSource;
	private AudioSource spinBoxDropSource;
	private AudioSource giftShakeSource;
	private bool isBgSmalling;
	private float timeSmallingBgCounter;
	private AudioSource[] backgrounds;

	void Awake () {
		isBgSmalling = false;
		// Only iterated to pause or resume every season track at once, so its order does not
		// matter.
		backgrounds = new[] {springBgAudioSource, winterBgAudioSource, lavaBgAudioSource, seaBgAudioSource};
	}

	void Update () {
		if (isBgSmalling) {
			timeSmallingBgCounter += Time.deltaTime;
			// Mathf.Lerp clamps t to 0..1, so the volume holds at 1 for the first 1.5 s and then
			// falls; at 2.25 s t is 0.25 giving 0.75, and at 3 s t is 0.5 giving 0.5, when the
			// track is stopped.
			currentBgAudioSource.volume = Mathf.Lerp(1.0f, 0.0f, (timeSmallingBgCounter - 1.5f) / TotalTimeSmallingBg);
			if (timeSmallingBgCounter > TotalTimeSmallingBg) {
				GameSound.StopAudio(currentBgAudioSource);
				currentBgAudioSource = nextBgAudioSource;
				// Needed because a source that was faded out earlier is left at its lowered
				// volume.
				currentBgAudioSource.volume = 1.0f;
				GameSound.PlayBackgroundMusic(currentBgAudioSource);
				nextBgAudioSource = null;
				isBgSmalling = false;
			}
		}
	}

	void OnEnable () {
		EventManager.StartListening ("AD_AUDIO_START", OnAdAudioStart);
		EventManager.StartListening ("AD_AUDIO_FINISH", OnAdAudioFinish);
	}

	void OnDisable () {
		EventManager.StopListening ("AD_AUDIO_START", OnAdAudioStart);
		EventManager.StopListening ("AD_AUDIO_FINISH", OnAdAudioFinish);
	}

	/// <summary>
	/// Any season other than Spring, Winter or Sea, Invalid included, falls through to the lava
	/// track.
	/// </summary>
	private AudioSource GetBgAudioSource(Season season) {
		if (season == Season.Spring) {
			return springBgAudioSource;
		} else if (season == Season.Winter) {
			return winterBgAudioSource;
		} else if (season == Season.Sea) {
			return seaBgAudioSource;
		}
		return lavaBgAudioSource;
	}

	/// <summary>
	/// Jump1 shares its sound with stepping on an enemy and Jump2 with stepping on a pole; other
	/// events play nothing.
	/// </summary>
	public void OnEvent(GameEvent battleEvent) {
		switch (battleEvent) {
		case GameEvent.CollectCoin:
			GameSound.PlaySoundEffect(coinAudioSource);
			break;
		case GameEvent.GameOver:
			GameSound.PlaySoundEffect(fallAudioSource);
			break;
		case GameEvent.HeroJump1:
		case GameEvent.StepOnEnemy:
			GameSound.PlaySoundEffect(jumpAudioSource);
			break;
		case GameEvent.HeroJump2:
		case GameEvent.StepPole:
			GameSound.PlaySoundEffect(jumpAudio2Source);
			break;
		case GameEvent.PlayAgainBtnTouch:
			GameSound.PlaySoundEffect(playAgainBtnSource);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// A call during a fade restarts the timer and replaces the pending track, so only the latest
	/// season's track is started.
	/// </summary>
	public void OnChangeBgColor(Season currentSeason) {
		isBgSmalling = true;
		timeSmallingBgCounter = 0.0f;
		nextBgAudioSource = GetBgAudioSource(currentSeason);
	}

	public void StartSeason(Season season) {
		currentBgAudioSource = GetBgAudioSource (season);
		GameSound.PlayBackgroundMusic (currentBgAudioSource);
	}

	public void OnSpinPassOneSlot() {
		GameSound.PlaySoundEffect (spinSlotSource);
	}

	public void OnSpinedHero(bool isNewHero) {
		if (isNewHero) {
			GameSound.PlaySoundEffect (unlockNewHeroSource);
		} else {
			GameSound.PlaySoundEffect (unlockOldHeroSource);
		}
	}

	public void PlayCounterSound(MonoBehaviour ctrl, float duration) {
		// The coroutine runs on ctrl, not on this component, so its lifetime follows ctrl's.
		ctrl.StartCoroutine (StartCounterSound (duration));
	}

	private IEnumerator StartCounterSound(float duration) {
		GameSound.PlaySoundEffect (scoreCounterSource);
		yield return new WaitForSeconds (duration);
		// The clip may already have ended by itself before duration elapsed.
		if (scoreCounterSource.isPlaying) {
			GameSound.StopAudio (scoreCounterSource);
		}
	}

	/// <summary>
	/// Pauses all season tracks, not just the current one.
	/// </summary>
	void OnAdAudioStart(EventManager.EventParams param) {
		foreach (AudioSource a in backgrounds) {
			a.Pause ();
		}
	}

	void OnAdAudioFinish(EventManager.EventParams param) {
		foreach (AudioSource a in backgrounds) {
			a.UnPause ();
		}
	}

}
