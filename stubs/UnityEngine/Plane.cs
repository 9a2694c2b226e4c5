// Stand-in for UnityEngine's Plane (Unity is not on this machine): normal and distance, Raycast as Unity.
namespace UnityEngine
{
    public struct Plane
    {
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Vector3.Dot(normal, inPoint);
        }

        // Clockwise a, b, c seen from the side the normal points to.
        public Plane(Vector3 a, Vector3 b, Vector3 c) : this(Vector3.Cross(b - a, c - a), a) { }

        // enter is set even when the hit lies behind the ray (then false is returned).
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, normal);
            if (Mathf.Approximately(vdot, 0))
            {
                enter = 0;
                return false;
            }
            enter = (-Vector3.Dot(ray.origin, normal) - distance) / vdot;
            return enter > 0;
        }
    }
}
