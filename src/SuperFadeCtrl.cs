/*
 * Fades its own Graphic between zero and the alpha it had at Awake, ignoring the current alpha:
 * OUT goes from that alpha to 0, and IN goes from 0 back to it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SuperFadeCtrl : MonoBehaviour {

	public enum FadeType
	{
		IN,
		OUT
	}

	float originAlpha;

	void Awake(){
		Graphic image = GetComponent<Graphic>();
		if(image != null){
			originAlpha = image.color.a;
		}
	}

	IEnumerator _StartFade(float duration, FadeType fadeType){
		Graphic image = GetComponent<Graphic>();
		Color color = image.color;

		float fromAlpha, toAlpha;
		
		if(fadeType == FadeType.OUT){
			fromAlpha = originAlpha;
			toAlpha = 0;
		}
		else{
			fromAlpha = 0;
			toAlpha = originAlpha;
		}

		image.color = new Color(color.r, color.g, color.b, fromAlpha);

		float t = 0;
		// Uses unscaled time, and with <= a zero duration snaps to the target in one frame.
		while(t <= duration){
			t += Time.unscaledDeltaTime;
			color.a = Mathf.Lerp(fromAlpha, toAlpha, t / duration);
			image.color = color;
			yield return null;
		}
	}

	public void StartFade(float duration, FadeType fadeType){
		StartCoroutine(_StartFade(duration, fadeType));
	}
}
