/*
 * Keeps an Image sprite in step with the current language. On enable and on every LANGUAGE_CHANGED
 * event it fetches the term from the source, sets the sprite at native size, then invokes the
 * callback with the language actually used.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events ;

public class Localize : MonoBehaviour
{
    [System.Serializable]
	public class OnLocalizedEvent : UnityEvent<SystemLanguage, string, UnityEngine.Object> { }

	public LocalizeSource source;
	public string termName;
	public OnLocalizedEvent onLocalizedCallback;

	void OnEnable()
	{
		OnLocalize();
		EventManager.StartListening("LANGUAGE_CHANGED",OnLanguageChanged);
	}
		 
	void OnDisable()
	{
		EventManager.StopListening ("LANGUAGE_CHANGED",OnLanguageChanged);
	}

	void OnLanguageChanged(object obj)
	{
		OnLocalize ();
	}

	void OnLocalize()
	{
		SystemLanguage languageType;
		LocalizedItem localizedItem = source.GetLocalizedItem(termName,out languageType);
		Image image = GetComponent<Image>() ;
		// The callback still fires when there is no Image or no item, in which case the image
		// passed may be null.
		if (image != null && localizedItem != null) {
			image.sprite = localizedItem.sprite;
			image.SetNativeSize ();
		}

		onLocalizedCallback.Invoke(languageType,termName,image);
	}
}
