/*
 * Stores the material, start alpha, end alpha and duration that StartWithTarget receives for a
 * fade of that material.
 */
using UnityEngine;

public class Fade  {
	private float fromAlpha;
	private float toAlpha;
	private float duration;
	private float timeCounter;
	private Material target;

	public void StartWithTarget(Material target, float fromAlpha, float toAlpha, float duration) {
		this.target = target;
		this.fromAlpha = fromAlpha;
		this.toAlpha = toAlpha;
		this.duration = duration;
	}

	public void Update() {

	}
}
