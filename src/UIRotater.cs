/*
 * Spins its RectTransform about z at speed degrees per unscaled second, counting at most 1/30 s
 * per frame so a long frame turns it at most speed/30 degrees.
 */
using UnityEngine;

public class UIRotater : MonoBehaviour {

	public float speed;

	RectTransform rectTransform;

	void Awake(){
		rectTransform = GetComponent<RectTransform>();
	}

	// Update is called once per frame
	void Update () {
		float da = speed * Mathf.Min(Time.unscaledDeltaTime, 1 / 30f);
		rectTransform.Rotate(0, 0, da);
	}
}
