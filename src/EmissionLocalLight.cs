/*
 * Each frame writes this object's position plus an offset into its material's _LocalLightPos; a
 * click eases that offset to Vector3.up over 0.2 seconds.
 */
using System.Collections;
using UnityEngine;

public class EmissionLocalLight : MonoBehaviour
{
    /// <summary>
    /// Fetched once in Start, then written by Update every frame.
    /// </summary>
    Material material;
    public Vector3 localLightOffset = Vector3.zero;

    void Start()
    { material = GetComponent<MeshRenderer>().material; }

    void Update()
    {
        Vector3 lightPos = localLightOffset + transform.position;
        material.SetVector("_LocalLightPos", new Vector4(lightPos.x, lightPos.y, lightPos.z, 0.0f));
    }

    public void LightUp()
    { StartCoroutine(DoLightUp(0.2f)); }

    IEnumerator DoLightUp(float duration)
    {
        Vector3 from = localLightOffset;
        Vector3 to = Vector3.up;

        float elapsed = 0.0f;
        while( elapsed < duration )
        {
            // Starts from the offset at the time of the call, so a click during a running ease
            // starts from wherever the light currently is.
            localLightOffset = Vector3.Lerp(from, to, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }

        localLightOffset = to;
    }

    void OnMouseDown()
    { LightUp(); }
}
