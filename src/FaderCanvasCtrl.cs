/*
 * Keeps the fader canvas alive across scene loads once it awakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FaderCanvasCtrl : MonoBehaviour {

	void Awake() {
		GameObject.DontDestroyOnLoad(this.gameObject);
	}
}
