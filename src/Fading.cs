/*
 * Draws a texture over the whole screen, tinted with color at the current alpha; Fade ramps alpha
 * from 0 to 1 over the given seconds, then pins it at 1.
 */
using UnityEngine;
using System.Collections;

public class Fading : MonoBehaviour
{
	public Texture texture;
	public Color color;
	[Range(0, 1)]
	public float alpha = 1;
	
	void OnGUI()
	{
		color.a = alpha;
		
		GUI.color = color;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
	}
	
	public void Fade(float duration)
	{
		StartCoroutine(DoFade(duration));
	}
	
	IEnumerator DoFade(float duration)
	{
		alpha = 0;
		
		float elapsed = 0;
		while(elapsed <= duration)
		{
			alpha = elapsed / duration;
			elapsed += Time.deltaTime;
			yield return null;
		}
		alpha = 1;
	}
}
