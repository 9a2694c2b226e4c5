/*
 * Fills this menu with one button per language the source supports, cloning a child named _tmp as
 * the row template; clicking a row sets Localizer.Language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaguageMenu : MonoBehaviour
{
	public LocalizeSource source;

	void Start()
	{
		BuildMenu ();
	}

	private void BuildMenu()
	{
		SystemLanguage[] languages = source.supportedLanguages ();
		GameObject template = null;
		foreach (Transform trans in transform) {
			if (trans.gameObject.name == "_tmp") {
				template = trans.gameObject;
				break;
			}
		}

		// A child named _tmp must exist or this line throws. Each row sits one template height
		// below the previous one; e.g. a height of 40 starting at y 0 gives 0, -40, -80.
		Rect rect = template.GetComponent<RectTransform> ().rect;
		float offsetY = rect.height;

		Vector2 rowPos = template.GetComponent<RectTransform> ().anchoredPosition;

		foreach (SystemLanguage lanType in languages) {
			GameObject instance = Instantiate (template);
			instance.name = lanType.ToString ();
			instance.transform.SetParent (transform);
			instance.GetComponent<Text> ().text = lanType.ToString();
			instance.GetComponent<RectTransform> ().anchoredPosition = rowPos;
			instance.GetComponent<RectTransform> ().localScale = Vector3.one;

			Button btn = instance.GetComponent<Button> ();
			// A per-iteration copy, so each listener keeps its own language.
			SystemLanguage curLan = lanType;
			btn.onClick.AddListener (() => OnSelectLanguage (curLan));
			rowPos.y -= offsetY;
		}

		// The template is hidden only after all clones are made, because each clone copies its
		// active state.
		template.SetActive (false);
	}

	public void OnSelectLanguage(SystemLanguage lang)
	{
		Debug.Log ("Choose " + lang.ToString ());
		Localizer.Language = lang;
	}
}
