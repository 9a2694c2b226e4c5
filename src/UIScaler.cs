/*
 * Pulses its RectTransform's uniform scale back and forth between fromScale and toScale, taking
 * duration unscaled seconds for each direction.
 */
using UnityEngine;

public class UIScaler : MonoBehaviour {

	public float fromScale;
	public float toScale;
	public float duration;

	float dir;

	RectTransform rectTransf;

	// Use this for initialization
	void Start () {
		rectTransf = GetComponent<RectTransform>();
		rectTransf.localScale = new Vector3(fromScale, fromScale, 1);
		dir = 1;
	}
	
	// Update is called once per frame
	void Update () {
		// Reads the current scale from x. With fromScale 1, toScale 1.2 and duration 0.5, the
		// scale changes by 0.4 per second, clamping and reversing at either end.
		float ds = Time.unscaledDeltaTime / duration * dir * (toScale - fromScale);
		float newScale = rectTransf.localScale.x + ds;
		if(dir > 0 && newScale > toScale){
			newScale = toScale;
			dir = -1;
		}
		else if(dir < 0 && newScale < fromScale){
			newScale = fromScale;
			dir = 1;
		}
		rectTransf.localScale = new Vector3(newScale, newScale, 1);
	}
}
