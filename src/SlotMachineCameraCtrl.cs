/*
 * Each enable restarts a fade of the overlay material's color from fully transparent black toward
 * alpha 0.54901963 over 0.35 s, raising alpha linearly every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlotMachineCameraCtrl : MonoBehaviour {

	public Material opacityBgMaterial;

	void OnEnable() {
		StartCoroutine(AnimateBg());
	}

	IEnumerator AnimateBg() {
		Color color = new Color(0, 0, 0, 0);
		opacityBgMaterial.SetColor("_Color", color);
		float t = 0;
		float duration = 0.35f;
		while (t < duration) {
			t += Time.deltaTime;
			color.a = t / duration * 0.54901963f;
			opacityBgMaterial.SetColor("_Color", color);
			yield return null;
		}
	}
}
