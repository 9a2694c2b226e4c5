/*
 * Fades a material's _Alpha from its starting value to 0 over 3 seconds, then deactivates itself;
 * enabling it again restores the alpha and restarts the fade.
 */
using UnityEngine;

public class Mark : MonoBehaviour
{
    const float FadeDuration = 3;
    Renderer rendereer;
    float fromAlpha;
    float fadeTimeCounter;

    void Awake()
    {
        rendereer = GetComponent<Renderer>();
        fromAlpha = rendereer.material.GetFloat("_Alpha");
        // Reading .material gives this renderer its own material copy. A render queue of
        // Transparent + 1 draws it after objects in the default transparent queue.
        rendereer.material.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent + 1;
    }
    void OnEnable()
    {
        rendereer.material.SetFloat("_Alpha", fromAlpha);
        fadeTimeCounter = 0;
    }

	void Update()
    {
        if (fadeTimeCounter < FadeDuration)
        {
            fadeTimeCounter += Time.deltaTime;
            // The counter can pass 3 on the last frame; Lerp clamps t, so alpha stops at 0.
            float alpha = Mathf.Lerp(fromAlpha, 0, fadeTimeCounter / FadeDuration);
            rendereer.material.SetFloat("_Alpha", alpha);
        }
        else
        {
            gameObject.SetActive(false);
        }
	}
}
