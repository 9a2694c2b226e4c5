// Stand-in for UnityEngine's Shader, Material and renderers (Unity is not on this machine): materials
// hold their named values, Shader keeps the global keywords and floats; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly HashSet<string> keywords = new HashSet<string>();
        static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();

        // Every shader name is known here: the same Shader for the same name.
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader s) || s == null)
            {
                shaders[name] = s = new Shader { name = name };
            }
            return s;
        }

        public static void EnableKeyword(string keyword) => keywords.Add(keyword);
        public static void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public static void SetGlobalFloat(string name, float value) => globalFloats[name] = value;

        // For Host.Reset: a fresh start has no global keywords or floats set.
        internal static void ResetGlobals()
        {
            keywords.Clear();
            globalFloats.Clear();
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = (int)RenderQueue.Geometry;

        // Unset properties read as 0, clear and null, as in Unity.
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public void SetColor(string name, Color value) => vectors[name] = value;
        public Color GetColor(string name) => vectors.TryGetValue(name, out Vector4 v) ? v : Color.clear;
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        // Materials this renderer copied for itself through `material`; a clone starts with none.
        readonly HashSet<Material> instances = new HashSet<Material>();

        [field: SerializeField] public bool useLightProbes { get; set; } = true;
        [field: SerializeField] public bool receiveShadows { get; set; } = true;
        [field: SerializeField] public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = (Material[])value.Clone();
        }

        // The renderer's own copy of its first material, made on first use, as in Unity.
        public Material material
        {
            get
            {
                Material m = sharedMaterial;
                if (m != null && !instances.Contains(m))
                {
                    m = new Material(m) { name = m.name + " (Instance)" };
                    instances.Add(m);
                    m_Materials[0] = m;
                }
                return m;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
