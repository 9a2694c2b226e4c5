/*
 * Drives the coin shop screen. AnimateShow and AnimateHide slide the three pack panels in from,
 * and back out to, an x past the menu's width while fading the back panel, dim background and
 * remove-ads bonus, and each returns how long its animation runs. Pack buttons start a store
 * purchase by item id. Purchase start and finish events are subscribed only while enabled and show
 * and hide the wait panel. The back button and Escape both close the shop through the menu.
 */
using UnityEngine;

public class CoinShopCtrl : MonoBehaviour {

	public GameObject pack1Panel;
	public GameObject pack2Panel;
	public GameObject pack3Panel;
	public GameObject backPanel;
	public GameObject opacityBg;
	public AudioController audioCtrl;
	public GameObject waitPanel;
	public GameObject waitCircle;
	public GameObject bonusRemoveAdsPanel;
	
	void Start () {
		// Adjust wait panel between the banner and the pack panel.
		float bannerHeight = GetComponent<RectTransform>().rect.size.y;
		float pack1ToY = pack1Panel.GetComponent<RectTransform>().anchoredPosition.y;
		// Worked example: with pack1 at y 100 and a banner 400 high, packTopY is 100 + 210 + 200 -
		// 229.5 = 280.5, and the circle lands at half that, y 140.25.
		float packTopY = pack1ToY + 210 + bannerHeight / 2 - 229.5f;
		float posY = packTopY / 2f;
		waitCircle.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, posY);
	}
	
	void OnEnable() {
		EventManager.StartListening("PURCHASE_START", OnPurchaseStart);
		EventManager.StartListening("PURCHASE_FINISH", OnPurchaseFinish);
		// Cleared on every enable, so a wait panel still showing from an earlier visit does not
		// reappear.
		waitPanel.SetActive(false);
	}
	
	void OnDisable() {
		EventManager.StopListening("PURCHASE_START", OnPurchaseStart);
		EventManager.StopListening("PURCHASE_FINISH", OnPurchaseFinish);
	}
	
	private void OnPurchaseStart(EventManager.EventParams param) {
		waitPanel.SetActive(true);
	}
	
	private void OnPurchaseFinish(EventManager.EventParams param) {
		waitPanel.SetActive(false);
	}

	private void SetPosXUI(GameObject obj, float x) {
		Vector2 current = obj.GetComponent<RectTransform>().anchoredPosition;
		obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, current.y);
	}
	
	public float AnimateShow() {
		float timeSlotFadeDuration = 0.3f;
		float timeWait = 0.2f;
		
		// Panels start 50 units past the menu's width, e.g. x 1130 for a 1080-wide menu, and then
		// slide to their resting x values below.
		float width = Menu.Instance.gameObject.GetComponent<RectTransform>().rect.width + 50;
		SetPosXUI(pack1Panel, width);
		SetPosXUI(pack2Panel, width);
		SetPosXUI(pack3Panel, width);
		bonusRemoveAdsPanel.SetActive(Billing.ShouldShowAds());

		GameUtil.SetAlphaRecursiveUI(backPanel, 0);
		GameUtil.SetAlphaRecursiveUI(opacityBg, 0);

		// activeInHierarchy is also false when a parent is inactive, so the alpha reset and
		// fade-in run only when the panel will actually show.
		if (bonusRemoveAdsPanel.activeInHierarchy) {
			GameUtil.SetAlphaRecursiveUI(bonusRemoveAdsPanel, 0);
		}
		
		GameUtil.MoveXUI(this, pack1Panel, -319, timeSlotFadeDuration, 0);
		GameUtil.MoveXUI(this, pack2Panel, 320, timeSlotFadeDuration, 0);
		GameUtil.MoveXUI(this, pack3Panel, 0, timeSlotFadeDuration, timeWait);
		GameUtil.FadeInUI(this, backPanel, timeSlotFadeDuration, timeWait);
		if (bonusRemoveAdsPanel.activeInHierarchy) {
			GameUtil.FadeInUI(this, bonusRemoveAdsPanel, timeSlotFadeDuration, timeWait);
		}

		GameUtil.FadeUI(this, opacityBg, 0.3f, 0.48235294f, 0);
		
		// Animate coin text color
		Menu.Instance.InGameMenu.AnimateCoinTextColor();
		
		// The result is 0.5 s because the delayed pack3 move and the fade-ins start at 0.2 s and
		// last 0.3 s, so callers can wait for the whole show.
		return timeSlotFadeDuration + timeWait;
	}
	
	public float AnimateHide() {
		float duration = 0.3f;
		float width = Menu.Instance.gameObject.GetComponent<RectTransform>().rect.width + 50;
		GameUtil.FadeOutUI(this, opacityBg, duration, 0);
		GameUtil.FadeOutUI(this, backPanel, duration, 0);
		GameUtil.FadeOutUI(this, bonusRemoveAdsPanel, duration, 0);

		GameUtil.MoveXUI(this, pack1Panel, width, duration, 0);
		GameUtil.MoveXUI(this, pack2Panel, width, duration, 0);
		GameUtil.MoveXUI(this, pack3Panel, width, duration, 0);

		if (waitPanel.activeInHierarchy) {
			GameUtil.FadeOutUI(this, waitPanel, 0.2f, 0);
		}
		// Only 0.3 s is reported; the 0.2 s wait-panel fade finishes within that time.
		return duration;
	}
	
	public void OnTouchPack1() {
		Soomla.Store.StoreInventory.BuyItem("packagecoin_1");
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}
	
	public void OnTouchPack2() {
		Soomla.Store.StoreInventory.BuyItem("packagecoin_2");
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}
	
	public void OnTouchPack3() {
		Soomla.Store.StoreInventory.BuyItem("packagecoin_3");
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}
	
	public void OnTouchBackBtn() {
		Menu.Instance.HideCoinShop();
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}

	void Update () {
		
		// The state check keeps Escape from closing the shop while another menu state is in front.
		if (Input.GetKeyDown(KeyCode.Escape)
		    && Menu.Instance.GetState() == Menu.State.COIN_SHOP) {
				OnTouchBackBtn();
		}
	}

}
