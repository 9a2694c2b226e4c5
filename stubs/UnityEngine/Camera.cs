// Stand-in for UnityEngine's Camera and GeometryUtility (Unity is not on this machine): a perspective
// camera that measures the screen and casts rays; Render draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [field: SerializeField] public float fieldOfView { get; set; } = 60;
        [field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
        [field: SerializeField] public float farClipPlane { get; set; } = 1000;
        [field: SerializeField] public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.47058824f, 0);
        [field: SerializeField] public RenderTexture targetTexture { get; set; }
        [SerializeField] float fixedAspect;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in Enabled())
                {
                    if (c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public static Camera[] allCameras => Enabled().ToArray();

        // A camera counts as soon as its object is active, before its scripts wake, as in Unity.
        static List<Camera> Enabled()
        {
            return Engine.All().FindAll(c => c is Camera && ((Camera)c).enabled && c.gameObject.activeInHierarchy).ConvertAll(c => (Camera)c);
        }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        // Follows the target's shape until set.
        public float aspect
        {
            get => fixedAspect > 0 ? fixedAspect : (float)pixelWidth / pixelHeight;
            set => fixedAspect = value;
        }

        // The camera-space direction (z = 1) through a screen point.
        Vector3 Through(float sx, float sy)
        {
            float tan = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((2 * sx / pixelWidth - 1) * tan * aspect, (2 * sy / pixelHeight - 1) * tan, 1);
        }

        // Starts on the near plane, as Unity's does.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = transform.position + transform.rotation * (Through(position.x, position.y) * nearClipPlane);
            return new Ray(origin, origin - transform.position);
        }

        public void Render()
        {
        }

        // Planes facing inwards: left, right, bottom, top, near, far.
        internal Plane[] FrustumPlanes()
        {
            Vector3 eye = transform.position;
            Quaternion rot = transform.rotation;
            Vector3 forward = rot * Vector3.forward;
            Vector3 bl = rot * Through(0, 0), tl = rot * Through(0, pixelHeight);
            Vector3 br = rot * Through(pixelWidth, 0), tr = rot * Through(pixelWidth, pixelHeight);
            return new[]
            {
                new Plane(Vector3.Cross(tl, bl), eye),
                new Plane(Vector3.Cross(br, tr), eye),
                new Plane(Vector3.Cross(bl, br), eye),
                new Plane(Vector3.Cross(tr, tl), eye),
                new Plane(forward, eye + forward * nearClipPlane),
                new Plane(-forward, eye + forward * farClipPlane),
            };
        }
    }

    public static class GeometryUtility
    {
        public static Plane[] CalculateFrustumPlanes(Camera camera) => camera.FrustumPlanes();
    }
}
