/*
 * An image effect that blits each rendered frame through its material, and can ramp the material's
 * _GrayFactor from 0 to 1 over a given time.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Screw
{
	[ExecuteInEditMode]
	public class DistanceGrayscale : ImageEffectBase {
		[Range(0, 1)]
		public float grayFactor = 1;
		
		public static void AddToCameraAndStart()
		{
			var cam = Camera.main;
			
			var gray = cam.gameObject.AddComponent<Grayscale>();
			gray.Animate(1, 0, 1);
		}

		public void Animate(float duration)
		{
			StartCoroutine(DoAnimate(duration));
		}
		
		// Postprocess the image
		void OnRenderImage (RenderTexture source, RenderTexture destination) {
			Graphics.Blit (source, destination, material);
		}
		
		System.Collections.IEnumerator DoAnimate(float duration)
		{
			grayFactor = 0;
			while(grayFactor <= 1)
			{
				// Uses unscaled time, so the ramp runs even when Time.timeScale is 0; the value
				// can pass 1 on the last step before it is pinned to 1.
				grayFactor += Time.unscaledDeltaTime / duration;
				material.SetFloat("_GrayFactor", grayFactor);
				yield return null;
			}
			grayFactor = 1;
			material.SetFloat("_GrayFactor", grayFactor);
		}
	}
}
