/*
 * Full-screen color overlay that fades in to cover the screen, fades out to reveal it, or does
 * both in turn. Awake adds an Image to its own GameObject, keeps the object across scene loads and
 * stores itself as the static Instance. Update then steps the Image's alpha each frame while a
 * fade runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFadeCtrl : MonoBehaviour
{
    public enum FadeType
    {
        IN,
        OUT,
        INOUT
    }

    private static ScreenFadeCtrl instance;

    static Color FadeColor = new Color(208 / 255f, 252 / 255f, 242 / 255f);

    /// <summary>
    /// +1 while alpha rises, -1 while it falls.
    /// </summary>
    float dir;
    float timeCounter;

    Image bg;
    bool isFading;
    FadeType fadeType;
    float duration;

    void Awake()
    {
        instance = this;
        isFading = false;

        bg = gameObject.AddComponent<Image>();
        bg.enabled = false;

        DontDestroyOnLoad(gameObject);
    }

    public void StartFade(FadeType fadeType, float duration)
    {
        isFading = true;
        bg.enabled = true;

        this.fadeType = fadeType;
        this.duration = duration;
        // IN and INOUT both start by rising from transparent, while OUT starts from opaque.
        if (fadeType == FadeType.IN || fadeType == FadeType.INOUT)
        {
            FadeIn();
        }
        else
        {
            FadeOut();
        }
    }

    void StopFade()
    {
        isFading = false;

        // Hides the Image only after a falling fade, so a finished IN leaves the screen covered.
        if (dir < 0)
        {
            bg.enabled = false;
        }
    }

    void Update()
    {
        if (isFading)
        {
            Color color = bg.color;
            // Uses unscaled time, and duration covers one direction, so INOUT takes about twice
            // duration. At 60 fps with duration 0.5, each frame adds about 0.033.
            float alphaStep = dir * Time.unscaledDeltaTime / duration;

            color.a += alphaStep;

            // Tested before clamping: once alpha is clamped to 1, the next frame pushes it past 1,
            // so the turn or stop comes one frame after full alpha.
            if (color.a > 1 && dir > 0)
            {
                if (fadeType == FadeType.INOUT)
                {
                    FadeOut();
                }
                else
                {
                    StopFade();
                }
            }
            else if (color.a < 0 && dir < 0)
            {
                StopFade();
            }
            color.a = Mathf.Clamp(color.a, 0, 1);
            bg.color = color;
        }

    }

    void FadeIn()
    {
        dir = 1;
        bg.color = new Color(FadeColor.r, FadeColor.g, FadeColor.b, 0);
    }

    void FadeOut()
    {
        dir = -1;
        bg.color = new Color(FadeColor.r, FadeColor.g, FadeColor.b, 1);
    }

    public static ScreenFadeCtrl Instance
    {
        get
        {
            return instance;
        }
    }
}
