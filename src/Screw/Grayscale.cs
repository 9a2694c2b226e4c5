/*
 * Drives a global shader grayscale effect: the GRAYSCALE_ON keyword switches it on and the global
 * _GrayScaleFactor sets its strength. StartAnimateIn and StartAnimateOut stop any running fade and
 * animate from the current factor, so reversing mid-fade continues smoothly. Fading out disables
 * the keyword once the factor reaches 0.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Screw
{
	
	public class Grayscale : MonoBehaviour
	{
		private System.Collections.IEnumerator inRoutine;
		private System.Collections.IEnumerator outRoutine;

		/// <summary>
		/// -1 means no fade has run yet, so a fade starts from its full opposite end: 0 for in, 1
		/// for out.
		/// </summary>
		float currentFactor = -1;

		Color savedCameraColor;
		Color cameraGrayColor;
		
		public static void EnableGrayscale()
		{
			Shader.EnableKeyword("GRAYSCALE_ON");
		}
		
		public static void DisableGrayscale()
		{
			Shader.DisableKeyword("GRAYSCALE_ON");
		}
		
		public static void AnimateIn(float duration)
		{
			var grayscale = Camera.main.GetComponent<Grayscale>();
			grayscale.StartAnimateIn(duration);
		}
		
		public static void AnimateOut(float duration)
		{
			var grayscale = Camera.main.GetComponent<Grayscale>();
			grayscale.StartAnimateOut(duration);
		}
		
		public void StartAnimateIn(float duration)
		{
			if(inRoutine != null)
				StopCoroutine(inRoutine);
			if(outRoutine != null)
				StopCoroutine(outRoutine);
			
			EnableGrayscale();
			Shader.SetGlobalFloat("_GrayScaleFactor", 0);
			
			// Luminance-weighted gray; for example, red (1, 0, 0) gives 0.21.
			float grayColorFactor = savedCameraColor.r*0.21f + savedCameraColor.g*0.72f + savedCameraColor.b*0.07f;
			
			cameraGrayColor = new Color(grayColorFactor, grayColorFactor, grayColorFactor);
			
			inRoutine = DoAnimate(duration, currentFactor < 0 ? 0 : currentFactor, 1);
			StartCoroutine(inRoutine);
		}
		
		public void StartAnimateOut(float duration)
		{
			if(inRoutine != null)
				StopCoroutine(inRoutine);
			if(outRoutine != null)
				StopCoroutine(outRoutine);

			outRoutine = DoAnimate(duration, currentFactor < 0 ? 1 : currentFactor, 0, DisableGrayscale);
			StartCoroutine(outRoutine);
		}
		

		
		/// <summary>
		/// This coroutine is not kept in inRoutine or outRoutine, so StartAnimateIn and
		/// StartAnimateOut cannot stop it.
		/// </summary>
		public void Animate(float duration, float fromGray, float toGray)
		{
			StartCoroutine(DoAnimate(duration, fromGray, toGray));
		}

		System.Collections.IEnumerator DoAnimate(float duration, float fromGray, float toGray, UnityAction callback = null)
		{
			currentFactor = fromGray;
			Shader.SetGlobalFloat("_GrayScaleFactor", currentFactor);
			
			float t = 0;
			// Unscaled time keeps the fade running while the game is paused; a duration of 0 skips
			// the loop and jumps straight to toGray.
			while(t < duration)
			{
				t += Time.unscaledDeltaTime;
				
				currentFactor = Mathf.Lerp(fromGray, toGray, t / duration);
				Shader.SetGlobalFloat("_GrayScaleFactor", currentFactor);
				yield return null;
			}
			currentFactor = toGray;
			Shader.SetGlobalFloat("_GrayScaleFactor", currentFactor);
			
			if(callback != null)
				callback();
		}
	}
}
