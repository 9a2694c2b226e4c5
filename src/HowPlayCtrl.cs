/*
 * Closes the how-to-play panel: the exit button fades the panel out over 0.2 s and deactivates it
 * once that time has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HowPlayCtrl : MonoBehaviour {

	public AudioSource buttonAudioSource;

	public void OnTouchExitBtn() {
		StartCoroutine(StartExit());
		GameSound.PlaySoundEffect(buttonAudioSource);
	}

	IEnumerator StartExit() {
		float fadeDuration = 0.2f;
		GameUtil.FadeOutUI(this, gameObject, fadeDuration, 0);
		yield return new WaitForSeconds(fadeDuration);
		gameObject.SetActive(false);
	}
}
