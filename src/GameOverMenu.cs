/*
 * Runs the game-over screen. Start records each button panel's resting position, pushes the panels
 * offscreen, makes the retry button transparent and hides the whole menu. AnimateShow then
 * refreshes the reward row, moves the menu onscreen and runs a staggered intro that slides the
 * panels back. allowRetry blocks the play button until that intro is well under way. AnimateShow
 * also fetches the score texts from the in-game menu, so it must run before FixTextHightScorePos
 * or the pair of methods that slide panels away and back when another panel opens over this one.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using UnityEngine.UI;
using Screw;

public class GameOverMenu : MonoBehaviour {
	/// <summary>
	/// Parameterless completion callback; FadeOut calls it after the fade ends.
	/// </summary>
	public delegate void Callback0();
	public GameObject coinPlusPanel;
	public GameObject coinValuePanel;
	public GameObject watchToEarnPanel;
	public GameObject goPanel;
	public GameObject playAgainPanel;
	public GameObject bottomPanel;

	public GameObject askObj;
	public GameObject birdObj;

	public GameObject freeGiftPanel;
	public GameObject nonFreeGiftPanel;

	public Text bonusCoinText;
	public GameObject bonusCoinPanel;

	public GameObject winHippoPanel;
	public GameObject nonWinHippoPanel;
	public Text coinToGoText;

	public AudioController audioCtrl;
	public LocalizeSource localizeSource;

	/// <summary>
	/// Gates OnPlayButtonClicked. Start and AnimateShow clear it, and it is set again 1.2 s into
	/// the intro or when another panel closes.
	/// </summary>
	private bool allowRetry;

	/// <summary>
	/// These fields hold texts owned by the in-game menu and are assigned only in AnimateShow, so
	/// they are null until a round has ended.
	/// </summary>
	private Text topScore;
	private Text coin;
	private Text score;

	public Image watchImage;
	public Image coinPlusBackGroundImage;
	/// <summary>
	/// Resting positions read in Start before the panels are moved offscreen; StartAnimateShow
	/// slides the panels back to them.
	/// </summary>
	private Vector2 coinValuePanelPos, coinPlusPanelPos, watchToEarnPanelPos, goPanelPos, playAgainPanelPos;
	private float canvasWidth;
	/// <summary>
	/// Score of the latest round, used for the share message.
	/// </summary>
	private int lastScore; 

	void Start() {
		// Zero the alpha of the retry panel and its first two children so the intro can fade them
		// in.
		var c = playAgainPanel.GetComponent<Image>().color;
		playAgainPanel.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 0f);
		c = playAgainPanel.transform.GetChild(0).GetComponent<Image>().color;
		playAgainPanel.transform.GetChild(0).GetComponent<Image>().color = new Color(c.r, c.g, c.b, 0f);
		c = playAgainPanel.transform.GetChild(1).GetComponent<Image>().color;
		playAgainPanel.transform.GetChild(1).GetComponent<Image>().color = new Color(c.r, c.g, c.b, 0f);

		// Zero horizontal scale collapses the bottom panel; the intro's Scale call grows it back
		// to 1.
		bottomPanel.transform.localScale = new Vector3(0, 1, 1);

		// Read these before the offsets below, otherwise the offscreen positions would be recorded
		// as the resting ones.
		coinPlusPanelPos = coinPlusPanel.GetComponent<RectTransform>().anchoredPosition;
		watchToEarnPanelPos = watchToEarnPanel.GetComponent<RectTransform>().anchoredPosition;
		goPanelPos = goPanel.GetComponent<RectTransform>().anchoredPosition;
		playAgainPanelPos = playAgainPanel.GetComponent<RectTransform>().anchoredPosition;

		// Parks the coin plus panel 200 units right of its rest position; it slides left into
		// place and FollowCoinPlusPanel drags the coin value panel along with it.
		coinPlusPanel.GetComponent<RectTransform>().anchoredPosition += new Vector2(200, 0);

		canvasWidth = GetComponent<RectTransform>().rect.width;
		// 100 units beyond the canvas width to the left, e.g. a canvas 1080 wide gives x = -1180.
		var x = -canvasWidth - 100;
		SetPosXUI(watchToEarnPanel, x);
		SetPosXUI(goPanel, x);

		// Hide uses canvasWidth, so it must come after the width is read.
		Hide();
		allowRetry = false;
	}

	void Update() {
		// The back key acts as the home button only while the menu reports the game-over state.
		if (Input.GetKeyDown(KeyCode.Escape) && Menu.Instance.GetState() == Menu.State.GAME_OVER) {
			OnHomeButtonClicked();
		}
	}

	void SetPosXUI(GameObject obj, float x) {
		var pos = obj.GetComponent<RectTransform>().anchoredPosition;
		obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, pos.y);
	}

	/// <summary>
	/// Each enable rereads the reward state and starts three looping animations that never end on
	/// their own.
	/// </summary>
	void OnEnable() {
		RefreshUI();
		StartCoroutine(FadeInOut(watchImage, 0.5f));
		StartCoroutine(Spin(askObj, 2f));
		StartCoroutine(LerpColor(coinPlusBackGroundImage, 0.5f));
	}

	/// <summary>
	/// The reward row has three exclusive states: pending bonus coins, an available gift or
	/// incentivized offer, or nothing, which hides the row.
	/// </summary>
	public void RefreshUI() {
		if (TimeCtrl.BonusCoin > 0) {
			bonusCoinPanel.SetActive(true);
			bonusCoinText.text = TimeCtrl.BonusCoin.ToString();
			freeGiftPanel.SetActive(false);
			nonFreeGiftPanel.SetActive(false);

			// With a bonus the row only displays the amount, so its pointer handler is turned off.
			watchToEarnPanel.GetComponent<PointerEventsController>().enabled = false;

			// Counts the coin display up to the current balance over 2 s, e.g. balance 150 with
			// bonus 50 counts from 100 to 150. The bonus is cleared afterward so it is shown only
			// once.
			Menu.Instance.CounterCoin(Settings.GetCoin() - TimeCtrl.BonusCoin
				, Settings.GetCoin()
				, 2f
				, true);
			TimeCtrl.BonusCoin = 0;

			watchToEarnPanel.SetActive(true);
			watchToEarnPanel.GetComponent<PointerEventsController>().enabled = false;
		} else if (TimeCtrl.CheckGift() || Screw.Heyzap.IsIncentivizedAvailable()) {
			// An available incentivized offer takes priority: the non-free panel shows and the
			// free gift panel hides even when a gift is also ready.
			var isIncen = Screw.Heyzap.IsIncentivizedAvailable();
			freeGiftPanel.SetActive(!isIncen);
			nonFreeGiftPanel.SetActive(isIncen);
			bonusCoinPanel.SetActive(false);

			watchToEarnPanel.SetActive(true);
			watchToEarnPanel.GetComponent<PointerEventsController>().enabled = true;
		} else {
			watchToEarnPanel.SetActive(false);
		}

		var isWinner = TimeCtrl.CheckWinnerHippo();
		winHippoPanel.SetActive(isWinner);
		nonWinHippoPanel.SetActive(!isWinner);
		if (!isWinner) {
			// Coins still needed for the spin, e.g. a cost of 500 with 320 held shows 180.
			coinToGoText.text = (TimeCtrl.HippoSpinCost - Settings.GetCoin()).ToString();
		}

		// Reapplies the current language through the canvas's localize controller after the texts
		// above have changed.
		GetComponentInParent<Canvas>().GetComponent<UILocalizeCtrl>().ToGO(localizeSource.Language, string.Empty, null);
	}
	//move UI inside
	public void Show() {
		var pos = GetComponent<RectTransform>().anchoredPosition;
		GetComponent<RectTransform>().anchoredPosition = new Vector2(0, pos.y);
	}
	//move UI outside to left
	public void Hide() {
		var pos = GetComponent<RectTransform>().anchoredPosition;
		// 300 units past the canvas width, further out than the -width-100 used for the panels, so
		// the whole menu sits offscreen.
		GetComponent<RectTransform>().anchoredPosition = new Vector2(-canvasWidth - 300, pos.y);
	}


	/// <summary>
	/// Entry point after a round. BEST shows the larger of the two scores, and a new record adds a
	/// delayed zoom pulse on that text.
	/// </summary>
	public void AnimateShow(int oldScore, int newScore) {
		RefreshUI();
		Show();

		lastScore = newScore; 

		score = Menu.Instance.InGameMenu.scoreText;
		coin = Menu.Instance.InGameMenu.coinText;
		topScore = Menu.Instance.InGameMenu.hightScoreText;
		topScore.text = "BEST " + Mathf.Max(oldScore, newScore);
		if (newScore > oldScore) {
			AnimationHightScore();
		}
		// The record flag stops StartAnimateShow from also scaling the best text, which the zoom
		// coroutine is already driving.
		AnimateShow(newScore > oldScore);
	}

	/// <summary>
	/// Returns the slide time so callers can wait for it. Retry is allowed immediately because no
	/// intro gates it on this path.
	/// </summary>
	public float AnimateShowOnCloseOtherPanel() {
		allowRetry = true;
		float duration = 0.3f;
		var rect = Menu.Instance.gameObject.GetComponent<RectTransform>().rect;
		float farX = -rect.width - 100;
		// Fixed y values put each panel back on its row; each panel starts offscreen left and
		// slides to x 0.
		watchToEarnPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(farX, 1194);
		goPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(farX, 952);
		playAgainPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(farX, 719);

		GameUtil.MoveXUI(this, watchToEarnPanel, 0, duration, 0);
		GameUtil.MoveXUI(this, goPanel, 0, duration, 0);
		GameUtil.MoveXUI(this, playAgainPanel, 0, duration, 0);
		GameUtil.MoveXUI(this, coinValuePanel, -323, duration, 0);
		GameUtil.MoveXUI(this, coinPlusPanel, -72, duration, 0);
		GameUtil.FadeInUI(this, topScore.gameObject, duration, 0);
		GameUtil.FadeInUI(this, score.gameObject, duration, 0);
		GameUtil.FadeInUI(this, bottomPanel, duration, 0);
		// Resets the coin text colour, which AnimateCoinTextColor turns yellow.
		Menu.Instance.InGameMenu.coinText.color = new Color(56f / 255, 100f / 255, 150f / 255);

		// Covers another panel opening before the intro fade or scale finished, which would
		// otherwise leave the retry panel transparent or the bottom panel collapsed.
		if (playAgainPanel.transform.GetChild(0).gameObject.GetComponent<Graphic>().color.a < 1)
			GameUtil.SetAlphaRecursiveUI(playAgainPanel, 1);
		if (bottomPanel.GetComponent<RectTransform>().localScale.x < 1)
			bottomPanel.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
		return duration;
	}

	/// <summary>
	/// Reverse of the method above: fades the texts out, slides the buttons off to the left, shifts
	/// the coin panels and returns the duration.
	/// </summary>
	public float AnimateHideOnOpenOtherPanel() {
		var rect = Menu.Instance.gameObject.GetComponent<RectTransform>().rect;
		float farX = -rect.width - 100;
		float duration = 0.3f;
		GameUtil.FadeOutUI(this, topScore.gameObject, duration, 0);
		GameUtil.FadeOutUI(this, score.gameObject, duration, 0);
		GameUtil.FadeOutUI(this, bottomPanel, duration, 0);
		GameUtil.MoveXUI(this, watchToEarnPanel, farX, duration, 0);
		GameUtil.MoveXUI(this, goPanel, farX, duration, 0);
		GameUtil.MoveXUI(this, playAgainPanel, farX, duration, 0);
		GameUtil.MoveXUI(this, coinValuePanel, -180, duration, 0);
		GameUtil.MoveXUI(this, coinPlusPanel, 90, duration, 0);
		return duration;
	}

	/// <summary>
	/// Resizes the best text to its preferred width and shifts it by half the growth, keeping the
	/// left edge in place under a centred pivot: growing from 100 to 160 moves it 30 right.
	/// </summary>
	void FixTextHightScorePos() {
		var textWidth = topScore.preferredWidth;
		var rect = topScore.gameObject.GetComponent<RectTransform>();
		var oldWidth = rect.rect.width;
		rect.sizeDelta = new Vector2(textWidth, rect.rect.height);
		topScore.gameObject.GetComponent<RectTransform>().sizeDelta = rect.sizeDelta;
		var diff = new Vector2((rect.sizeDelta.x - oldWidth) * 0.5f, 0);
		topScore.gameObject.GetComponent<RectTransform>().anchoredPosition += diff;
	}

	//Best Score
	void AnimationHightScore() {
		// Waits 1.3 s, zooms to 1.9x over about 0.3 s, then settles back to 1 over about 0.5 s.
		var toScale = new Vector3(1.9f, 1.9f, 1.9f);
		var timeZoomOut = 0.3f;
		var timeZoomIn = 0.5f;
		StartCoroutine(ButtonClickZoomOut(topScore.gameObject, toScale, timeZoomOut, timeZoomIn, 1.3f));
	}

	//score
	void AnimationScore() {
		var toScale = new Vector3(1.4f, 1.4f, 1.4f);
		var timeZoomOut = 0.3f;
		var timeZoomIn = 0.5f;
	}
	public IEnumerator ButtonClickZoomOut(GameObject obj, Vector3 toScale, float timeZoomOut, float timeZoomIn, float timeWait) {
		yield return StartCoroutine(WaitForRealSeconds(timeWait));

		float currentTime = 0;
		do {
			// Lerps from the current scale, so motion eases out. Once currentTime reaches
			// timeZoomOut the factor is at least 1, the scale equals the target and the loop ends.
			obj.transform.localScale = Vector3.Lerp(obj.transform.localScale, toScale, currentTime / timeZoomOut);
			currentTime += Time.deltaTime;
			yield return null;
		} while (obj.transform.localScale != toScale);

		// Started rather than yielded, so this coroutine finishes while the zoom back runs.
		StartCoroutine(ButtonClickZoomIn(obj, timeZoomIn));
	}

	public IEnumerator ButtonClickZoomIn(GameObject obj, float timeZoomIn) {
		float currentTime = 0;
		Vector3 fromScale = new Vector3(1f, 1f, 1f);
		do {
			obj.transform.localScale = Vector3.Lerp(obj.transform.localScale, fromScale, currentTime / timeZoomIn);
			currentTime += Time.deltaTime;
			yield return null;
		} while (obj.transform.localScale != fromScale);
	}

	IEnumerator StartAnimateShow(bool withBestScore) {
		// Scaled-time pause before the panels move in.
		yield return new WaitForSeconds(0.2f);

		// Staggered delays in real seconds: coin plus 0.3, watch row 0, go 0.15, bottom panel 1.4,
		// retry fades 0.5 to 0.6.
		StartCoroutine(Move(coinPlusPanel, coinPlusPanelPos, 0.8f, 0.3f));
		StartCoroutine(FollowCoinPlusPanel());
		StartCoroutine(Move(watchToEarnPanel, watchToEarnPanelPos, 0.35f, 0f));
		StartCoroutine(Move(goPanel, goPanelPos, 0.35f, 0.15f));
		StartCoroutine(Scale(bottomPanel, 0.8f, 1.4f));
		FixTextHightScorePos();
		if (!withBestScore)
			StartCoroutine(Scale(topScore.gameObject, 0.8f, 1f));
		StartCoroutine(FadeIn(playAgainPanel, 0.5f, 1, 0.6f));
		StartCoroutine(FadeIn(playAgainPanel.transform.GetChild(0).gameObject, 1f, 1f, 0.5f));
		StartCoroutine(FadeIn(playAgainPanel.transform.GetChild(1).gameObject, 1f, 1f, 0.5f));

		// WaitForSeconds uses scaled time, so retry opens 1.4 scaled seconds after AnimateShow,
		// while the panel motions run on real time.
		yield return new WaitForSeconds(1.2f);
		allowRetry = true;
	}

	public void AnimateShow(bool withBestScore) {
		allowRetry = false;
		StartCoroutine(StartAnimateShow(withBestScore));
	}

	/// <summary>
	/// Waits in real time, then moves linearly with unscaled delta so it still runs when the time
	/// scale is 0. An overshooting last step is clamped to the target by Vector2.Lerp.
	/// </summary>
	IEnumerator Move(GameObject obj, Vector2 to, float duration, float timeWait)  {
		yield return StartCoroutine(WaitForRealSeconds(timeWait));

		float elapsed = 0f;
		Vector3 from = obj.GetComponent<RectTransform>().anchoredPosition;
		while (elapsed <= duration) {
			elapsed += Time.unscaledDeltaTime;
			obj.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(from, to, elapsed / duration);
			yield return null;
		}
	}

	/// <summary>
	/// Eases the scale to 1 with quartEaseInOut and snaps to exactly 1 after the loop.
	/// </summary>
	IEnumerator Scale(GameObject obj, float duration, float timeWait) {
		yield return StartCoroutine(WaitForRealSeconds(timeWait));

		Vector3 to = new Vector3(1f, 1f, 1f);
		float elapsed = 0f;
		Vector2 from = obj.transform.localScale;
		while (elapsed <= duration) {
			elapsed += Time.unscaledDeltaTime;
			obj.transform.localScale = Vector3.Lerp(from, to, quartEaseInOut(elapsed / duration));
			yield return null;
		}
		obj.transform.localScale = to;
	}

	/// <summary>
	/// Changes only alpha, always starting at 0 and ending at a, whatever the current alpha is.
	/// </summary>
	IEnumerator FadeIn(GameObject obj, float duration, float a, float timeWait) {
		yield return StartCoroutine(WaitForRealSeconds(timeWait));

		float elapsed = 0f;
		while (elapsed <= duration) {
			elapsed += Time.unscaledDeltaTime;
			var currenColor = obj.GetComponent<Image>().color;
			obj.GetComponent<Image>().color = new Color(currenColor.r, currenColor.g, currenColor.b, Mathf.Lerp(0, a, elapsed / duration));
			yield return null;
		}
	}

	/// <summary>
	/// Static so other components can run it on their own coroutines. It fades alpha from 1 to 0 in
	/// unscaled time, then calls fn if one is given.
	/// </summary>
	public static IEnumerator FadeOut(GameObject obj, float duration, Callback0 fn) {
		float elapsed = 0f;
		Image image = obj.GetComponent<Image>();
		while (elapsed <= duration) {
			elapsed += Time.unscaledDeltaTime;
			var currenColor = image.color;
			image.color = new Color(currenColor.r, currenColor.g, currenColor.b, Mathf.Lerp(1, 0, elapsed / duration));
			yield return null;
		}
		if (fn != null) fn();
	}

	/// <summary>
	/// Loops forever, swapping alpha between 1 and 0 and pausing 0.1 real seconds at each end.
	/// </summary>
	IEnumerator FadeInOut(Image obj, float duration) {
		float elapsed = 0f;
		float start = 1f;
		float end = 0f;

		while (true) {
			elapsed += Time.unscaledDeltaTime;
			var currenColor = obj.color;
			obj.color = new Color(currenColor.r, currenColor.g, currenColor.b, Mathf.Lerp(start, end, elapsed / duration));
			if (elapsed > duration) {
				elapsed = 0;
				var temp = start;
				start = end;
				end = temp;
				yield return StartCoroutine(WaitForRealSeconds(0.1f));
			}
			yield return null;
		} 
	}

	/// <summary>
	/// White-to-yellow loop with the same timing pattern as FadeInOut.
	/// </summary>
	IEnumerator LerpColor(Image obj, float duration) {
		float elapsed = 0f;
		Color start = Color.white;
		Color end = Color.yellow;

		while (true) {
			elapsed += Time.unscaledDeltaTime;
			obj.color = Color.Lerp(start, end, elapsed / duration);
			if (elapsed > duration) {
				elapsed = 0;
				var temp = start;
				start = end;
				end = temp;
				yield return StartCoroutine(WaitForRealSeconds(0.1f));
			}
			yield return null;
		} 
	}

	/// <summary>
	/// Spins forever at 200 degrees per real second around world y.
	/// </summary>
	IEnumerator Spin(GameObject obj, float duration) {
		while (true) {
			obj.transform.Rotate(0, -200 * Time.unscaledDeltaTime, 0, Space.World);
			yield return null;
		} 
	}

	/// <summary>
	/// Wobble cycle: 0 to 30 in a quarter of duration, 30 to -30 in half, -30 to 0 in a quarter,
	/// then wait delayTime. With duration 2 this gives 0.5 s, 1 s and 0.5 s.
	/// </summary>
	IEnumerator Rotate(GameObject obj, float duration, float delayTime = 2) {
		duration *= 0.25f;
		float elapsed = 0;
		float maxDegree = 30f;
		float minDegree = -30f;
		float start = 0;
		float end = 30;

		while (true) {
			elapsed += Time.unscaledDeltaTime;
			obj.transform.eulerAngles = new Vector3(0, 0, Mathf.Lerp(start, end, elapsed / duration));
			if (elapsed > duration) {
				if (start == 0) {
					duration *= 2;
					elapsed =  0;
					start = maxDegree;
					end = minDegree;
				} else if (start == maxDegree) {
					duration *= 0.5f;
					elapsed =  0;
					start = minDegree;
					end = 0;
				} else {
					elapsed =  0;
					start = 0;
					end = 30;

					yield return StartCoroutine(WaitForRealSeconds(delayTime));
				}
			}
			yield return null;
		} 
	}

	/// <summary>
	/// Waits until the coin plus panel has slid to half its width, then keeps the coin value panel
	/// against its left side until it reaches its rest x. For example, widths 100 and 200 place it
	/// 150 left of the coin plus x.
	/// </summary>
	IEnumerator FollowCoinPlusPanel() {
		var width = coinPlusPanel.GetComponent<RectTransform>().rect.width;
		while (coinPlusPanel.GetComponent<RectTransform>().anchoredPosition.x > width / 2) 
			yield return null;

		var recCoinPlus = coinPlusPanel.GetComponent<RectTransform>();
		var recCoinValue = coinValuePanel.GetComponent<RectTransform>();
		while (recCoinPlus.anchoredPosition.x > coinPlusPanelPos.x) {
			coinValuePanel.GetComponent<RectTransform>().anchoredPosition =
				new Vector2(recCoinPlus.anchoredPosition.x - (recCoinPlus.rect.width / 2 + recCoinValue.rect.width / 2)
					, coinValuePanel.GetComponent<RectTransform>().anchoredPosition.y);
			yield return null;
		}
		// One last placement after the loop, because the final frame of the slide can land exactly
		// on the rest x.
		coinValuePanel.GetComponent<RectTransform>().anchoredPosition =
			new Vector2(recCoinPlus.anchoredPosition.x - (recCoinPlus.rect.width / 2 + recCoinValue.rect.width / 2)
				, coinValuePanel.GetComponent<RectTransform>().anchoredPosition.y);
	}

	/// <summary>
	/// Quartic ease in-out over 0 to 1: 0.25 gives 0.03125, 0.5 gives 0.5 and 0.75 gives 0.96875.
	/// </summary>
	float quartEaseInOut(float time) {
		time *= 2;
		if (time < 1) {
			return 0.5f * time * time * time * time;
		}
		time -= 2;
		return -0.5f * (time * time * time * time - 2);
	}

	float linear(float time) {
		return time * 2;

	}

	/// <summary>
	/// Counts real seconds, so delays ignore Time.timeScale.
	/// </summary>
	IEnumerator WaitForRealSeconds(float time) {
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time) {
			yield return null;
		}
	}

	public void OnAddCoinButtonClicked() {
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}

	public void OnWatchButtonClicked() {
		// Checks availability again at click time, because it may have changed since RefreshUI
		// chose the panel.
		if (freeGiftPanel.activeInHierarchy && TimeCtrl.CheckGift()) {
			Menu.Instance.ShowGift();
			GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
		} else if (nonFreeGiftPanel.activeInHierarchy && Screw.Heyzap.IsIncentivizedAvailable()) {
			Screw.Heyzap.ShowIncentivized();
			GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
		}
	}

	public void OnGoButtonClicked() {
		// Go opens the slot machine when a spin is affordable and the coin shop otherwise.
		if (TimeCtrl.CheckWinnerHippo())
			Menu.Instance.ShowSlotMachineMenu();
		else
			Menu.Instance.ShowCoinShop();
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}

	public void OnPlusCoinClicked() {
		Menu.Instance.ShowCoinShop();
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}

	public void OnHelpButtonClicked() {
		Heyzap.HeyzapAds.ShowMediationTestSuite();
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}

	public void OnUnlockButtonClicked() {
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}

	public void OnHomeButtonClicked() {
		BattleController.Instance.OnHomeButtonTouch();
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}

	public void OnGCButtonClicked() {
		GameCenter.ShowLeaderBoard();
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}

	public void OnTouchLikeBtn() {
		Utils.OpenFacebook("000000000000000", "examplepage");
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}

	public void OnShareButtonClicked() {
		string url;
		ScreenCapture.Save("screenshot.png", out url);
		Twitter.Tweet(Twitter.ServiceType.Twitter, ShareMessage.GetShareMessage(lastScore), url, 0.5f, 0f);
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}

	public void OnPlayButtonClicked() {
		// Taps are ignored until allowRetry is set.
		if (allowRetry) {
			BattleController.Instance.RetryBattle();
			GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
		}
	}

	/// <summary>
	/// Turns off every Graphic under the three button panels; OnEndCapture turns them back on.
	/// </summary>
	public void OnBeginCapture() {
		EnDisGraphicComponents(watchToEarnPanel, false);
		EnDisGraphicComponents(goPanel, false);
		EnDisGraphicComponents(playAgainPanel, false);
	}

	public void OnEndCapture() {
		EnDisGraphicComponents(watchToEarnPanel, true);
		EnDisGraphicComponents(goPanel, true);
		EnDisGraphicComponents(playAgainPanel, true);
	}

	void EnDisGraphicComponents(GameObject go, bool value) {
		var graphs = go.GetComponentsInChildren<Graphic>();
		foreach (var g in graphs) {
			g.enabled = value;
		}
	}
}
