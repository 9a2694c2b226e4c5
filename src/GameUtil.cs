/*
 * Animates Unity objects over time by starting coroutines on a MonoBehaviour passed in by the
 * caller. It can count a Text between integers, shake, rotate, move, scale and fade GameObjects,
 * fade material properties and fade UI graphics. Each public method only starts its coroutine and
 * returns at once, so the animation lives on the caller's component and stops when that
 * component's GameObject is deactivated or destroyed. Start positions, scales and alphas are read
 * when the coroutine begins, after any waitTime, not when the method is called. MoveUI, ScaleUI
 * and the UI fades count Time.unscaledDeltaTime and keep running at time scale zero, while the
 * rest count scaled Time.deltaTime.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameUtil
{
    public static void CounterUIText(MonoBehaviour ctrl, Text lb, int fromValue, int toValue, float duration)
    {
        ctrl.StartCoroutine(StartCounterUIText(lb, fromValue, toValue, duration));
    }

    static IEnumerator StartCounterUIText(Text lb, int fromValue, int toValue, float duration)
    {
        // The start value shows at once. During the loop the cast truncates toward zero, so
        // counting 0 to 10 over 1 s shows 5 at t = 0.55.
        lb.text = fromValue.ToString();
        float t = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            int value = (int)Mathf.Lerp(fromValue, toValue, t / duration);
            lb.text = value.ToString();
            yield return null;
        }
        // Reached even when duration is zero or negative and the loop never runs, so the label
        // always ends on toValue.
        lb.text = toValue.ToString();
    }

    /// <summary>
    /// Time advances by smoothDuration per step, not by frame time. With duration 0.5 and
    /// smoothDuration 0.1 that is 5 steps, and one more step moves back to the start position.
    /// smoothDuration must be positive or the loop never ends.
    /// </summary>
    static IEnumerator StartSmoothShakeGO(MonoBehaviour ctrl, GameObject obj, float shakeRange, float smoothDuration, float duration)
    {
        Vector3 originalPos = obj.transform.position;
        float shakeTimeCounter = 0;
        while (shakeTimeCounter < duration)
        {
            shakeTimeCounter += smoothDuration;

            float randX = RandomShakeRange(shakeRange);
            float randY = RandomShakeRange(shakeRange);
            float randZ = RandomShakeRange(shakeRange);
            Vector3 range = new Vector3(randX, randY, randZ);
            // Each step starts its own MoveGO tween, lasting smoothDuration, from wherever the
            // object is toward a new random offset around originalPos, so the object glides
            // between offsets instead of jumping.
            MoveGO(ctrl, obj, smoothDuration, originalPos + range);

            yield return new WaitForSeconds(smoothDuration);
        }
        // Glides back to the captured start over one more smoothDuration after the last offset.
        MoveGO(ctrl, obj, smoothDuration, originalPos);
    }

    public static void SmoothShakeGO(MonoBehaviour ctrl, GameObject obj, float shakeRange, float smoothDuration, float duration)
    {
        ctrl.StartCoroutine(StartSmoothShakeGO(ctrl, obj, shakeRange, smoothDuration, duration));
    }

    public static void ShakeGO(MonoBehaviour ctrl, GameObject obj, float shakeRange, float duration)
    {

        ctrl.StartCoroutine(StartShakeGO(obj, shakeRange, duration));
    }

    /// <summary>
    /// Every frame jumps to a fresh random offset from the position captured at the start, so
    /// offsets never accumulate; the end puts it back there.
    /// </summary>
    static IEnumerator StartShakeGO(GameObject obj, float shakeRange, float duration)
    {
        float shakeTimeCounter = 0f;
        var originalPos = obj.transform.position;
        while (shakeTimeCounter < duration)
        {
            shakeTimeCounter += Time.deltaTime;
            float randX = RandomShakeRange(shakeRange);
            float randY = RandomShakeRange(shakeRange);
            float randZ = RandomShakeRange(shakeRange);

            Vector3 range = new Vector3(randX, randY, randZ);
            obj.transform.position = originalPos + range;

            yield return null;
        }
        obj.transform.position = originalPos;
    }

    static float RandomShakeRange(float range)
    {

        // Abs lets a negative range behave like its positive value, and the float overload of
        // Random.Range can return either bound.
        return UnityEngine.Random.Range(-Mathf.Abs(range), Mathf.Abs(range));
    }

    /// <summary>
    /// Identity easing, which RotateGO uses when no easeFunc is given.
    /// </summary>
    static float LinearFunc(float t)
    {
        return t;
    }

    public static void RotateGO(MonoBehaviour ctrl, GameObject obj, Vector3 axis, float deltaAngle, float duration, Func<float, float> easeFunc = null)
    {
        if(easeFunc == null)
        {
            easeFunc = LinearFunc;
        }
        ctrl.StartCoroutine(StartRotateGO(obj, axis, deltaAngle, duration, easeFunc));
    }

    static IEnumerator StartRotateGO(GameObject obj, Vector3 axis, float deltaAngle, float duration, Func<float, float> easeFunc)
    {
        // appliedAngle holds the total already applied, so each frame rotates only the difference.
        // Example with deltaAngle 90, linear easing, duration 1 and frames of 0.4 s: 36, then 36,
        // then t clamps to 1 and the last step is 18.
        float appliedAngle = 0f;
        float t = 0f;
        // With a duration of zero or less the loop never runs and nothing rotates.
        while (t < duration)
        {
            t += Time.deltaTime;
            // Clamping t keeps the last frame from easing past the end, and Min on the ease result
            // caps an easing that overshoots 1 at the full deltaAngle.
            t = Mathf.Min(duration, t);
            float angleCounter = deltaAngle * Mathf.Min(easeFunc(t / duration), 1);
            float da = angleCounter - appliedAngle;

            appliedAngle = angleCounter;
            // TransformPoint(Vector3.zero) is the object's own world position, so it turns in
            // place about the world-space axis.
            obj.transform.RotateAround(obj.transform.TransformPoint(Vector3.zero), axis, da);
            yield return null;
        }
    }

    public static void MoveXUI(MonoBehaviour ctrl, GameObject obj, float toX, float duration, float waitTime = 0)
    {
        // Only x changes, and y keeps the value it has at call time, even if waitTime delays the
        // move.
        Vector2 destPos = obj.GetComponent<RectTransform>().anchoredPosition;
        destPos.x = toX;
        MoveUI(ctrl, obj, destPos, duration, waitTime);
    }

    public static void MoveYUI(MonoBehaviour ctrl, GameObject obj, float toY, float duration, float waitTime = 0)
    {
        Vector2 destPos = obj.GetComponent<RectTransform>().anchoredPosition;
        destPos.y = toY;
        MoveUI(ctrl, obj, destPos, duration, waitTime);
    }

    public static void SetAlphaRecursiveUI(GameObject obj, float alpha)
    {
        // Expects a Graphic on the object and on every descendant; unlike FadeRecursive, it does
        // not skip objects without one.
        Graphic g = obj.GetComponent<Graphic>();
        Color color = g.color;
        g.color = new Color(color.r, color.g, color.b, alpha);

        for (int i = 0; i < obj.transform.childCount; i++)
        {
            SetAlphaRecursiveUI(obj.transform.GetChild(i).gameObject, alpha);
        }
    }

    public static void ScaleUI(MonoBehaviour ctrl, GameObject obj, Vector3 toScale, float duration, float waitTime = 0)
    {
        ctrl.StartCoroutine(StartScaleUI(obj, toScale, duration, waitTime));
    }

    static IEnumerator StartScaleUI(GameObject obj, Vector3 toScale, float duration, float waitTime)
    {
        if (waitTime > 0)
        {
            yield return new WaitForSeconds(waitTime);
        }
        float t = 0;
        Vector3 fromScale = obj.GetComponent<RectTransform>().localScale;
        // Loops with < on unscaled time. The frame that passes duration lerps with a clamped
        // fraction of 1 and lands on toScale, while a duration of zero leaves the scale unchanged.
        while (t < duration)
        {
            t += Time.unscaledDeltaTime;
            obj.GetComponent<RectTransform>().localScale = Vector3.Lerp(fromScale, toScale, t / duration);

            yield return null;
        }
    }

    public static void FadeGO(MonoBehaviour ctrl, Material mat, string alphaPropertyName, float duration, float toAlpha, float waitTime = 0)
    {
        ctrl.StartCoroutine(StartFadeGO(mat, alphaPropertyName, duration, toAlpha, waitTime));
    }

    static IEnumerator StartFadeGO(Material mat, string alphaPropertyName, float duration, float toAlpha, float waitTime)
    {
        if (waitTime > 0)
        {
            yield return new WaitForSeconds(waitTime);
        }
        float t = 0;
        // Works on a named float shader property, not on the material's color, so the shader
        // decides what the value means.
        float fromAlpha = mat.GetFloat(alphaPropertyName);
        // With <= the loop runs at least once. For a zero duration t / duration is infinite, Lerp
        // clamps it to 1, and the value snaps to toAlpha in one frame.
        while (t <= duration)
        {
            t += Time.deltaTime;

            float a = Mathf.Lerp(fromAlpha, toAlpha, t / duration);
            mat.SetFloat(alphaPropertyName, a);
            yield return null;
        }
    }

    public static void SetLayerRecurtive(GameObject obj, int layer)
    {
        // Depth-first: the object first, then each child's whole subtree.
        obj.layer = layer;
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            SetLayerRecurtive(obj.transform.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// Takes duration before toScale, the reverse of ScaleUI's order.
    /// </summary>
    public static void ScaleGO(MonoBehaviour ctrl, GameObject obj, float duration, Vector3 toScale, float waitTime = 0)
    {
        ctrl.StartCoroutine(StartScaleGO(obj, duration, toScale, waitTime));
    }

    static IEnumerator StartScaleGO(GameObject obj, float duration, Vector3 toScale, float waitTime)
    {
        // Yields even for a zero waitTime, so unlike the other tweens the first scale step comes
        // no earlier than the next frame.
        yield return new WaitForSeconds(waitTime);
        float t = 0;
        Vector3 fromScale = obj.transform.localScale;
        while (t <= duration)
        {
            t += Time.deltaTime;
            obj.transform.localScale = Vector3.Lerp(fromScale, toScale, t / duration);
            yield return null;
        }
    }

    public static void MoveXGO(MonoBehaviour ctrl, GameObject obj, float duration, float dx, float waitTime = 0)
    {
        ctrl.StartCoroutine(StartMoveXGO(obj, duration, dx, waitTime));
    }

    static IEnumerator StartMoveXGO(GameObject obj, float duration, float dx, float waitTime)
    {
        if (waitTime > 0)
        {
            yield return new WaitForSeconds(waitTime);
        }
        float t = 0;
        float fromPosX = obj.transform.position.x;
        // dx is relative, so dx 2 from x 5 ends at x 7.
        float toPosX = fromPosX + dx;
        while (t <= duration)
        {
            t += Time.deltaTime;
            // y and z are read from the transform each frame, so other movement on those axes is
            // kept.
            obj.transform.position = new Vector3(Mathf.Lerp(fromPosX, toPosX, t / duration), obj.transform.position.y, obj.transform.position.z);
            yield return null;
        }
    }

    public static void MoveGO(MonoBehaviour ctrl, GameObject obj, float duration, Vector3 toPos, float waitTime = 0)
    {
        ctrl.StartCoroutine(StartMoveGO(obj, duration, toPos, waitTime));
    }

    static IEnumerator StartMoveGO(GameObject obj, float duration, Vector3 toPos, float waitTime)
    {
        if (waitTime > 0)
        {
            yield return new WaitForSeconds(waitTime);
        }
        float t = 0;
        // World-space position, read after the wait.
        Vector3 fromPos = obj.transform.position;
        while (t <= duration)
        {
            t += Time.deltaTime;
            obj.transform.position = Vector3.Lerp(fromPos, toPos, t / duration);
            yield return null;
        }
    }

    public static void MoveUI(MonoBehaviour ctrl, GameObject obj, Vector2 toPos, float duration, float waitTime = 0)
    {
        ctrl.StartCoroutine(StartMoveUI(ctrl, obj, duration, toPos, waitTime));
    }

    static IEnumerator StartMoveUI(MonoBehaviour ctrl, GameObject obj, float duration, Vector2 toPos, float waitTime)
    {
        if (waitTime > 0)
        {
            yield return new WaitForSeconds(waitTime);
        }
        float t = 0;
        Vector2 fromPos = obj.GetComponent<RectTransform>().anchoredPosition;
        while (t <= duration)
        {
            // Each frame counts at most 1/30 s, so a long frame cannot make the element jump. At
            // 10 fps the move takes three times its duration in real time.
            t += Mathf.Min(Time.unscaledDeltaTime, 1 / 30f);
            obj.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(fromPos, toPos, t / duration);
            yield return null;
        }
    }

    public static void FadeUI(MonoBehaviour ctrl, GameObject obj, float duration, float toAlpha, float waitTime = 0)
    {
        // Activated first so the coroutines can run and a fade-in is visible.
        obj.SetActive(true);
        FadeRecursive(ctrl, obj, duration, toAlpha, waitTime);
    }

    public static void FadeOutUI(MonoBehaviour ctrl, GameObject obj, float duration, float waitTime = 0)
    {
        FadeUI(ctrl, obj, duration, 0, waitTime);
        // Deactivates the hierarchy once waitTime + duration has passed. WaitForSeconds counts
        // scaled time, while the fades count unscaled time.
        ctrl.StartCoroutine(StartSetActive(obj, false, waitTime + duration));
    }

    public static void FadeInUI(MonoBehaviour ctrl, GameObject obj, float duration, float waitTime = 0)
    {
        FadeUI(ctrl, obj, duration, 1, waitTime);
    }

    public static IEnumerator StartSetActive(GameObject obj, bool value, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        obj.SetActive(value);
    }

    static void FadeRecursive(MonoBehaviour ctrl, GameObject obj, float duration, float toAlpha, float waitTime)
    {
        Graphic g = obj.GetComponent<Graphic>();
        if (g != null)
        {
            // Every Graphic in the hierarchy gets its own coroutine on ctrl. Objects without one
            // are skipped, but their children are still visited.
            ctrl.StartCoroutine(StartFadeOnly(obj, duration, toAlpha, waitTime));
        }

        for (int i = 0; i < obj.transform.childCount; i++)
        {
            FadeRecursive(ctrl, obj.transform.GetChild(i).gameObject, duration, toAlpha, waitTime);
        }
    }

    static IEnumerator StartFadeOnly(GameObject obj, float duration, float toAlpha, float waitTime)
    {
        if (waitTime > 0)
        {
            yield return new WaitForSeconds(waitTime);
        }
        Graphic g = obj.GetComponent<Graphic>();
        Color color = g.color;
        // fromAlpha is the current alpha after the wait, so a fade started over another one
        // continues from where that one is.
        float fromAlpha = color.a;
        g.color = new Color(color.r, color.g, color.b, fromAlpha);
        float t = 0;
        while (t <= duration)
        {
            t += Time.unscaledDeltaTime;
            color.a = Mathf.Lerp(fromAlpha, toAlpha, t / duration);
            g.color = color;
            yield return null;
        }
    }
}
