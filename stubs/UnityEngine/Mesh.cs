// Stand-in for UnityEngine's Mesh and MeshFilter (Unity is not on this machine): the arrays are kept,
// the bounds follow the vertices.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];

        // Setting the vertices recalculates the bounds, as in Unity.
        public Vector3[] vertices
        {
            get => (Vector3[])verts.Clone();
            set
            {
                verts = (Vector3[])value.Clone();
                bounds = default(Bounds);
                if (verts.Length > 0)
                {
                    Vector3 min = verts[0], max = verts[0];
                    foreach (Vector3 v in verts)
                    {
                        min = Vector3.Min(min, v);
                        max = Vector3.Max(max, v);
                    }
                    Bounds b = new Bounds();
                    b.SetMinMax(min, max);
                    bounds = b;
                }
            }
        }

        public int[] triangles { get; set; } = new int[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        [field: SerializeField] public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            set => sharedMesh = value;
        }
    }
}
