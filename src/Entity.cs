/*
 * Base for pooled scene objects: it caches the Renderer and Collider in Awake, and Cleanup is a
 * hook for subclasses to override.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
    protected Renderer rendereer;
    protected Collider collideer;

    /// <summary>
    /// Enemy and Item hide this with their own Awake and call base.Awake first, so the cached
    /// components are available to them.
    /// </summary>
    protected void Awake()
    {
        rendereer = GetComponent<Renderer>();
        collideer = GetComponent<Collider>();
    }


    public virtual void Cleanup()
    {
    }
    public Bounds GetBound()
    {
        // The mesh bounds are in local space, so the box keeps the mesh's unscaled size but is
        // moved to center on the object's position.
        Bounds bound = GetComponent<MeshFilter>().sharedMesh.bounds;
        bound.center = transform.position;
        return bound;
    }
}
