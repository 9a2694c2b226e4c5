/*
 * Switches the game's UI panels and records which screen is showing in state. The in-game,
 * character and game-over screens are shown directly. Moving between the game-over panel and the
 * slot machine, gift box or coin shop runs a coroutine. That coroutine waits for the duration
 * returned by the outgoing panel's hide animation, swaps the active panels, then starts the
 * incoming panel's show animation. Coin rewards and purchases arrive through EventManager and
 * trigger a timed coin effect. CounterCoin animates the in-game coin counter between two values.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour {
	private static Menu instance;
	public GameObject gameOverPanel;
	public GameObject charactersPanel;
	public GameObject ingamePanel;
	public GameObject slotMachinePanel;
	public GameObject coinShop;
	public GameObject giftBoxObject;
	public GameObject coinRewardEffect;
	public GameObject pausePanel;


	public AudioController audioCtrl;

	public enum State {
		NONE,
		IN_GAME,
		GAME_OVER,
		GIFT,
		SLOT_MACHINE,
		COIN_SHOP,
		SELECT_CHARACTER
	}

	/// <summary>
	/// Each transition sets this at its start, so GetState reports the target screen while the
	/// animations are still running.
	/// </summary>
	private State state;
	private Color GreyBlendColor = new Color(1, 1, 1) * 0.8f;

	// Use this for initialization
	void Awake () {
		instance = this;
	}

	public static Menu Instance {
		get { return instance; }
	}

	public State GetState() {
		return state;
	}

	/// <summary>
	/// The subscriptions use literal strings that equal EventManager's constants. An EventManager
	/// must have woken before this is enabled.
	/// </summary>
	void OnEnable() {
		EventManager.StartListening("COIN_REWARDED", DoCoinBonusEffect);
		EventManager.StartListening("COIN_BOUGHT", DoCoinBonusEffect);
	}
	
	void OnDisable() {
		EventManager.StopListening("COIN_REWARDED", DoCoinBonusEffect);
		EventManager.StopListening("COIN_BOUGHT", DoCoinBonusEffect);
	}

	void DoCoinBonusEffect (EventManager.EventParams param) {
		// Both COIN_REWARDED and COIN_BOUGHT senders must pass a CoinRewardedEventParams; any
		// other type throws InvalidCastException.
		CoinRewardedEventParams rewardParams = (CoinRewardedEventParams)param;

		TimeCtrl.BonusCoin = rewardParams.rewardedCoin;
		this.StartCoroutine (StartBonusCoinEffect());

		GameOverMenu.RefreshUI();
	}

	/// <summary>
	/// Timeline from the reward: the sound plays at 0.2 s, the effect appears at 0.5 s and is
	/// hidden at 2.5 s.
	/// </summary>
	IEnumerator StartBonusCoinEffect() {
		yield return new WaitForSeconds (0.2f);
		GameSound.PlaySoundEffect(audioCtrl.giftCoinDropSource);
		yield return new WaitForSeconds(0.3f);
		coinRewardEffect.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		coinRewardEffect.SetActive(false);
	}

	public void ShowPausePanel() {
		pausePanel.SetActive(true);
	}

	public void HidePausePanel() {
		if (pausePanel.activeInHierarchy) {
			pausePanel.SetActive(false);
		}
	}

	public bool IsPausePanelShowed() {
		return pausePanel.activeInHierarchy;
	}

	/// <summary>
	/// These panel accessors call GetComponent on every access.
	/// </summary>
	public GameOverMenu GameOverMenu {
		get { return gameOverPanel.GetComponent<GameOverMenu>(); }
    }

    public SelectCharacterMenu SelectCharacterMenu
    {
        get { return charactersPanel.GetComponent<SelectCharacterMenu>(); }
    }

	public InGameMenu InGameMenu {
		get { return ingamePanel.GetComponent<InGameMenu>(); }
	}

	public void ShowInGameMenu (bool hideOthers = false) {
		state = State.IN_GAME;
		ingamePanel.SetActive(true);
		InGameMenu.Show ();
		if (hideOthers) {
			charactersPanel.SetActive(false);
		}
	}
	
	public void ShowCharacterMenu (bool hideOthers = false) {
		state = State.SELECT_CHARACTER;
		charactersPanel.SetActive(true);
		SelectCharacterMenu.Show ();
		if (hideOthers) {
			ingamePanel.SetActive(false);
		}
	}

	/// <summary>
	/// Unlike ShowInGameMenu and ShowCharacterMenu, this does not call SetActive on its own panel.
	/// </summary>
	public void ShowGameOverMenu (int oldScore, int newScore, bool hideOthers = false) {
		state = State.GAME_OVER;
		GameOverMenu.AnimateShow(oldScore, newScore);
		if (hideOthers) {
			charactersPanel.SetActive(false);
			ingamePanel.SetActive(false);
		}
	}

	public void HideInGameMenu() {
		ingamePanel.SetActive(false);
	}

	public void HideGameOverMenu() {
		gameOverPanel.SetActive(false);
	}

	public void HideCharacterMenu() {
		charactersPanel.SetActive(false);
	}

	/// <summary>
	/// The game-over panel is deactivated only after its returned hide duration has passed, so the
	/// slot machine appears after the outgoing animation ends.
	/// </summary>
	IEnumerator AnimateShowMachineMenu() {
		state = State.SLOT_MACHINE;
		float duration = gameOverPanel.GetComponent<GameOverMenu>().AnimateHideOnOpenOtherPanel ();
		yield return new WaitForSeconds(duration);
		gameOverPanel.SetActive (false);
		slotMachinePanel.SetActive (true);
		slotMachinePanel.GetComponent<UISlotMachineCtrl> ().AnimateShow ();
	}
	
	IEnumerator AnimateHideMachineMenu() {
		state = State.GAME_OVER;
		float duration = slotMachinePanel.GetComponent<UISlotMachineCtrl> ().AnimateHide ();
		yield return new WaitForSeconds(duration);
		slotMachinePanel.SetActive (false);
		gameOverPanel.SetActive (true);
		gameOverPanel.GetComponent<GameOverMenu> ().AnimateShowOnCloseOtherPanel ();
	}

	IEnumerator AnimateShowGift() {
		state = State.GIFT;
		float duration = gameOverPanel.GetComponent<GameOverMenu>().AnimateHideOnOpenOtherPanel ();
		yield return new WaitForSeconds(duration);
		gameOverPanel.SetActive (false);
		giftBoxObject.SetActive (true);
		// The gift box stays up for a fixed 5.7 s, then AnimateHideGift returns to the game-over
		// panel.
		yield return new WaitForSeconds (5.7f);
		AnimateHideGift ();
	}

	void AnimateHideGift() {
		state = State.GAME_OVER;
		giftBoxObject.SetActive (false);
		gameOverPanel.SetActive (true);
		gameOverPanel.GetComponent<GameOverMenu> ().AnimateShowOnCloseOtherPanel ();
	}

	public void ShowGift() {
		StartCoroutine (AnimateShowGift ());
	}

	public void ShowSlotMachineMenu() {
		StartCoroutine (AnimateShowMachineMenu ());
	}

	public void HideSlotMachineMenu() {
		StartCoroutine (AnimateHideMachineMenu ());
	}

	public void OnSpined() {
		BattleController.Instance.RetryBattle();
	}

	IEnumerator AnimateShowCoinShop() {
		state = State.COIN_SHOP;
		float duration = gameOverPanel.GetComponent<GameOverMenu>().AnimateHideOnOpenOtherPanel ();
		yield return new WaitForSeconds(duration);
		gameOverPanel.SetActive (false);
		coinShop.SetActive (true);
		coinShop.GetComponent<CoinShopCtrl> ().AnimateShow ();
	}
	
	IEnumerator AnimateHideCoinShop() {
		state = State.GAME_OVER;
		float duration = coinShop.GetComponent<CoinShopCtrl> ().AnimateHide ();
		yield return new WaitForSeconds(duration);
		coinShop.SetActive (false);
		gameOverPanel.SetActive (true);
		gameOverPanel.GetComponent<GameOverMenu> ().AnimateShowOnCloseOtherPanel ();
	}

	public void ShowCoinShop() {
		StartCoroutine (AnimateShowCoinShop ());
	}

	public void HideCoinShop() {
		StartCoroutine (AnimateHideCoinShop ());
	}

	public void CounterCoin (int fromValue, int toValue, float duration, bool withSound = false) {
		// With sound, the counter sound is given the same duration as the count.
		StartCoroutine (StartCounterCoin(fromValue, toValue, duration));
		if (withSound) {
			audioCtrl.PlayCounterSound(this, duration);
		}
	}

	/// <summary>
	/// Each frame t/duration grows and the cast truncates the lerped value. For example, counting
	/// 100 to 150 over 1 s, t = 0.5 gives 125. UpdateCoin is only called on frames where the
	/// truncated value changes. Lerp clamps at 1 on the last frame, and the final call after the
	/// loop always shows toValue with true.
	/// </summary>
	IEnumerator StartCounterCoin (int fromValue, int toValue, float duration) {
		float t = 0;
		int preValue = fromValue;
		InGameMenu.UpdateCoin (toValue, true);
		InGameMenu.UpdateCoin (fromValue, false);
		while (t < duration) {
			t += Time.deltaTime;
			int value = (int)Mathf.Lerp(fromValue, toValue, t / duration);

			if (value != preValue) {
				InGameMenu.UpdateCoin (value, false);
			}
			preValue = value;
			yield return null;
		}
		InGameMenu.UpdateCoin (toValue, true);
	}
}
