// Stand-in for UnityEngine's colliders and trigger messages (Unity is not on this machine): each
// frame, two enabled colliders of active objects, one a trigger, that begin to overlap (world
// axis-aligned bounds) send OnTriggerEnter(other) to the scripts of both objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal override bool Live => enabled;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // The world box enclosing the rotated, scaled box.
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.zero;
                foreach (Vector3 axis in new[] { Vector3.right * size.x, Vector3.up * size.y, Vector3.forward * size.z })
                {
                    Vector3 w = transform.TransformVector(axis);
                    s += new Vector3(Mathf.Abs(w.x), Mathf.Abs(w.y), Mathf.Abs(w.z));
                }
                return new Bounds(transform.TransformPoint(center), s);
            }
        }

        internal override void OnCloned(Component source)
        {
            BoxCollider s = (BoxCollider)source;
            enabled = s.enabled;
            isTrigger = s.isTrigger;
            center = s.center;
            size = s.size;
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            List<Collider> all = new List<Collider>();
            List<Bounds> bounds = new List<Bounds>();
            foreach (Component c in Engine.All())
            {
                if (c is Collider col && col.enabled && c.go.activeInHierarchy)
                {
                    all.Add(col);
                    bounds.Add(col.bounds);
                }
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Overlap is tested on world axis-aligned bounds, so rotated boxes can touch
                    // here where Unity's exact box test finds no contact; no Rigidbody is needed,
                    // though Unity reports trigger contacts only when one object has one.
                    if ((a.isTrigger || b.isTrigger) && a.go != b.go && bounds[i].Intersects(bounds[j]))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Enter(a, b);
                            Enter(b, a);
                        }
                    }
                }
            }
            // Only entering is reported, unlike Unity, which also sends OnTriggerStay and
            // OnTriggerExit.
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Enter(Collider self, Collider other)
        {
            foreach (Component c in self.go.components.ToArray())
            {
                if (c is MonoBehaviour && c.awoken && !c.destroyed && !other.destroyed)
                {
                    Engine.Send(c, "OnTriggerEnter", other);
                }
            }
        }
    }
}
