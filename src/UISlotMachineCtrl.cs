/*
 * Drives the slot machine screen's UI and opens or closes the 3D machine alongside it. A spin
 * state gates the buttons: AnimateShow enters PreSpin, a panel touch moves to Spining and raises
 * MACHINE_PRESSED, and the CHARACTER_SPINED event moves to PostSpin and shows the hero's name and
 * category. Back works only in PreSpin or PostSpin, and Play only in PostSpin.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// control UI logic of slot machine. eg: back button, coin number, character info
public class UISlotMachineCtrl : MonoBehaviour 
{
	enum SpinState
	{
		Invalid,
		PreSpin,
		Spining,
		PostSpin,
	}

	public GameObject backBtn;
	public GameObject coinBottomPanel;
	public GameObject coinTopPanel;
	public GameObject playPanel;
	public GameObject machine;
	public Text coinText;
	public Text heroNameText;
	public Text heroCategoryText;
    public AudioController audioCtrl;

	/// <summary>
	/// Stays Invalid until AnimateShow runs, so every handler ignores input before then.
	/// </summary>
	SpinState spinState;

	#region implement MonoBehaviour-Message...
	void OnEnable()
	{
		heroNameText.gameObject.SetActive(false);
		heroCategoryText.gameObject.SetActive(false);

		coinText.text = TimeCtrl.HippoSpinCost.ToString();

		EventManager.StartListening("CHARACTER_SPINED", OnCharacterSpined);
	}

	void OnDisable()
	{
		EventManager.StopListening("CHARACTER_SPINED", OnCharacterSpined);
	}

	#endregion

	IEnumerator StartOpen()
	{
        Menu.Instance.InGameMenu.AnimateCoinTextColor();

        GameUtil.SetAlphaRecursiveUI(playPanel, 0f);
		GameUtil.SetAlphaRecursiveUI(backBtn, 0f);

		machine.SetActive(true);
		machine.GetComponent<SlotMachineCtrl>().AnimateShow();

		// Collapsing the x scale to 0 and growing it back to 1 after the machine's 0.2 s slide
		// shows the coin panel as a horizontal grow-in.
		coinBottomPanel.GetComponent<RectTransform>().localScale = new Vector3(0f, 1f, 1f);

		yield return new WaitForSeconds(0.2f);
        
		GameUtil.FadeInUI(this, backBtn, 0.2f);

		GameUtil.SetAlphaRecursiveUI(coinBottomPanel, 1f);
		GameUtil.ScaleUI(this, coinBottomPanel, new Vector3(1f, 1f, 1f), 0.2f);
	}

	IEnumerator StartClose()
	{
		machine.GetComponent<SlotMachineCtrl>().AnimateHide();
		GameUtil.FadeOutUI(this, backBtn, 0.2f);
        
		yield return new WaitForSeconds(0.2f);

		machine.SetActive(false);
	}

	/// <summary>
	/// The returned 0.2 matches the fixed wait in StartOpen. Callers get no other signal that the
	/// animation has ended.
	/// </summary>
	public float AnimateShow()
	{
		spinState = SpinState.PreSpin;

		StartCoroutine(StartOpen());

		coinBottomPanel.SetActive(true);
		
		// there's no other way to know when this animate end
		return 0.2f;
	}

	public float AnimateHide()
	{
		StartCoroutine(StartClose());
				
		return 0.2f;
	}

	void OnCharacterSpined(EventManager.EventParams param)
	{
		spinState = SpinState.PostSpin;

		GameUtil.FadeInUI(this, playPanel, 0.05f);
		GameUtil.FadeOutUI(this, coinBottomPanel, 0.05f);
		GameUtil.FadeInUI(this, backBtn, 0.05f);

		heroNameText.gameObject.SetActive(true);
		heroCategoryText.gameObject.SetActive(true);

		// The cast throws if the event carries any other payload type. SlotMachineCtrl raises this
		// event with SpinedCharacterEventParams.
		SlotMachineCtrl.SpinedCharacterEventParams eventParams = (SlotMachineCtrl.SpinedCharacterEventParams)param;
		heroNameText.text = eventParams.charName;
		heroCategoryText.text = eventParams.charCategory.ToString();

		heroCategoryText.color = Character.CategoryColor(eventParams.charCategory);
	}
		
	#region public button handler...
	public void OnTouchPlayBtn()
	{
		if(spinState == SpinState.PostSpin)
		{
			Menu.Instance.OnSpined();
            GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
		}
	}

	public void OnTouchPanel()
	{
		if(spinState == SpinState.PreSpin)
		{
			spinState = SpinState.Spining;

			GameUtil.FadeOutUI(this, backBtn, 0.2f);
			
            // Only the PreSpin check guards this, and the state changes first, so a second touch
            // cannot raise the event again. The coin display animates down by the spin cost over
            // 0.25 s.
            EventManager.TriggerEvent("MACHINE_PRESSED", null);
            // count the coins down by the spin cost
            Menu.Instance.CounterCoin(Settings.GetCoin(), Settings.GetCoin() - TimeCtrl.HippoSpinCost, 0.25f, false);
        }
	}


    public void OnTouchBackBtn()
	{
		if(spinState == SpinState.PreSpin || spinState == SpinState.PostSpin)
		{
			Menu.Instance.HideSlotMachineMenu();
            GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
        }
	}

	#endregion
	void Update()
	{
		// The menu-state check keeps Escape from acting while another menu is showing.
		if(Input.GetKeyDown(KeyCode.Escape) && Menu.Instance.GetState()==Menu.State.SLOT_MACHINE)
		{
			// simulate back button when user press back button on Android platform
			OnTouchBackBtn();
		}
	}


}
