/*
 * Drives the character selection panel. Enabling the panel shows the characterSelector object and
 * disabling it hides the selector again. The active and selected characters are read from that
 * object's CharacterSelector. Play checks that the selected character is unlocked, stores it as
 * active, raises CHARACTER_SELECTED, resumes the battle and returns to the in-game menu. Like
 * opens a page and grants the selected character at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCharacterMenu : MonoBehaviour {
    public GameObject characterSelector;
    public Text characterName;
    public Text characterCategory;
    public GameObject playButton;
    public GameObject likeButton;

    public AudioController audioCtrl;

    public void Show()
    {

    }

    // Use this for initialization
    void OnEnable () {
        characterSelector.SetActive(true);
	}

    void OnDisable()
    {
        characterSelector.SetActive(false);
    }
	
	public void UpdateCharacterName(string name)
    {
        characterName.text = name;
    }

	public void UpdateCharacterCategory (string name, Color color) {
		characterCategory.text = name;
		characterCategory.color = color;
	}

	public Character ActiveCharacter
	{
		get { return characterSelector.GetComponent<CharacterSelector>().ActiveCharacter; }
	}

	public Character SelectedCharacter
	{
		get { return characterSelector.GetComponent<CharacterSelector>().SelectedCharacter; }
	}

	public void SetPlayButtonActive(bool active) {
		Material material = playButton.GetComponent<Image> ().material;
		// The shader property _GrayFactor gets 0 when the button is active and 1 when it is
		// inactive.
		material.SetFloat("_GrayFactor", active ? 0 : 1);
	}

	public void OnPlayButtonClicked()
	{
		//If locked - return
		if (!Settings.IsCharacterUnlocked(SelectedCharacter.ID))
        {
			GameSound.PlaySoundEffect(audioCtrl.buttonAudioFailSource);
            return;
        }

        // CHARACTER_SELECTED listeners run synchronously here. They see the new active character
        // before the battle resumes and the panels switch.
        Settings.SetActiveCharacter(SelectedCharacter.ID);
		EventManager.TriggerEvent (EventManager.CHARACTER_SELECTED, null);
		BattleController.Instance.Resume ();
        Menu.Instance.ShowInGameMenu(true);
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
    }

	public void OnBackButtonClicked() {
		// Back leaves the stored active character unchanged and does not check whether the
		// selection is unlocked.
		BattleController.Instance.Resume ();
		Menu.Instance.ShowInGameMenu(true);
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
	}

	public void OnLikeButtonClicked()
	{
		GameSound.PlaySoundEffect(audioCtrl.buttonAudioSource);
		Utils.OpenFacebook("YOUR_FACEBOOK_PAGE_ID", "examplepage");

		// The character is granted and made active in the same click, without waiting for any
		// result from the page.
		Settings.GiveCharacter (SelectedCharacter);
		Settings.SetActiveCharacter(SelectedCharacter.ID);
		characterSelector.GetComponent<CharacterSelector>().UpdateSelected(SelectedCharacter, false);
		
		characterSelector.GetComponent<CharacterSelector>().Ungrayscale(SelectedCharacter.gameObject);
		EventManager.TriggerEvent (EventManager.CHARACTER_SELECTED, null);
	}
}
