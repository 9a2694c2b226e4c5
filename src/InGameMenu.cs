/*
 * Drives the in-game HUD: score, coin and best texts that GameOverMenu borrows, width fitting for
 * the number texts, and a character button that fades away once the game starts. Event listeners
 * are added in OnEnable and removed in OnDisable, so the handlers run only while the component is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class InGameMenu : MonoBehaviour {
	public Text scoreText;
	public Text hightScoreText;
	public Text coinText;
	public GameObject coinImage;
	public Image characterButton;
	public AudioController audioCtrl;
	/// <summary>
	/// Cleared on game start so that clicks during the fade-out do nothing.
	/// </summary>
	private bool characterButtonEnabled = true;

	/// <summary>
	/// Tints the coin text toward yellow over 0.2 s of scaled time; GameOverMenu resets the colour.
	/// </summary>
	private IEnumerator StartAnimateCoinTextColor() {
		float duration = 0.2f;
		float t = 0;
		var fromColor = coinText.color;
		var toColor = Color.yellow;
		while (t < duration) {
			t += Time.deltaTime;
			coinText.color = Color.Lerp(fromColor, toColor, t / duration);
			yield return null;
		}
	}

	public void AnimateCoinTextColor() {
		StartCoroutine(StartAnimateCoinTextColor());
	}

	public void Show() {
	}

	/// <summary>
	/// Fits the box to its preferred width and shifts it by half the change, which keeps the left
	/// edge fixed under a centred pivot.
	/// </summary>
	public void UpdateScore(int score) {
		scoreText.text = score.ToString();
		var textWidth = scoreText.preferredWidth;
		var rect = scoreText.gameObject.GetComponent<RectTransform>();
		var oldWidth = rect.rect.width;
		rect.sizeDelta = new Vector2(textWidth, rect.rect.height);
		scoreText.gameObject.GetComponent<RectTransform>().sizeDelta = rect.sizeDelta;
		var diff = new Vector2((rect.sizeDelta.x - oldWidth) * 0.5f, 0);
		scoreText.gameObject.GetComponent<RectTransform>().anchoredPosition += diff;
	}

	public void UpdateCoin(int coin, bool withRePos = true) {
		coinText.text = coin.ToString();
		if (withRePos) {
			var textWidth = coinText.preferredWidth;
			var rect = coinText.gameObject.GetComponent<RectTransform>();
			var oldWidth = rect.rect.width;
			rect.sizeDelta = new Vector2(textWidth, rect.rect.height);
			coinText.gameObject.GetComponent<RectTransform>().sizeDelta = rect.sizeDelta;
			// Shifts the opposite way to keep the right edge fixed, and moves the icon by the full
			// width change to follow the left edge: going from 80 to 120 wide moves the text -20
			// and the icon -40.
			var diff = new Vector2((-rect.sizeDelta.x + oldWidth) * 0.5f, 0);
			coinText.gameObject.GetComponent<RectTransform>().anchoredPosition += diff;
			coinImage.gameObject.GetComponent<RectTransform>().anchoredPosition += 2 * diff;
		}
	}

	void OnGameStart(EventManager.EventParams param) {
		characterButtonEnabled = false;
		// The button is deactivated only in the callback, after the fade completes.
		StartCoroutine(GameOverMenu.FadeOut(characterButton.gameObject, 0.5f, () => {
			characterButton.gameObject.SetActive(false);
		}));
	}

	void OnCurrencyBalanceChanged(Soomla.Store.VirtualCurrency currency, int newB, int added) {
		Debug.Log("OnCurrencyBalanceChanged - " + currency.Name + " " + newB + " " + added);
	}

	void OnEnable() {
		EventManager.StartListening("GAME_START", OnGameStart);
		EventManager.StartListening("COIN_REWARDED", OnCoinRewarded);
	}

	void OnDisable() {
		EventManager.StopListening("GAME_START", OnGameStart);
		EventManager.StopListening("COIN_REWARDED", OnCoinRewarded);
	}

	void OnCoinRewarded(EventManager.EventParams param) {
		var p = (CoinRewardedEventParams)param;
	}

	public void OnCharacterButtonClicked() {
		if (characterButtonEnabled) {
			BattleController.Instance.Pause();
			Menu.Instance.ShowCharacterMenu(true);
			GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
		}
	}

	public void OnPauseButtonClicked() {
		BattleController.Instance.OnRequestPause();
	}
}
