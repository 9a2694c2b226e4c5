/*
 * Pre-renders each configured font's characters into its glyph texture at start, sized by the
 * canvas scale factor, one coroutine per entry.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Canvas))]
public class FontCacher : MonoBehaviour {
	[System.Serializable]
	public struct CacheFont {
		public string description;
		public Font font;
		public int size;
		public FontStyle style;
		public string characters;
	}

	public CacheFont[] caches;

	void Start () {
		foreach (var cache in caches) {
			StartCoroutine(Cache(cache));
		}
	}

	IEnumerator Cache(CacheFont cache) {
		var scaleFactor = GetComponent<Canvas>().scaleFactor;
		// Size 20 at scale factor 1.5 requests 30; the cast truncates fractions.
		cache.font.RequestCharactersInTexture(cache.characters, (int)(cache.size * scaleFactor), cache.style);
		yield return null;
	}
}
