// Stand-in for UnityEngine.Rendering's enums (Unity is not on this machine), with Unity's values.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off, On, TwoSided, ShadowsOnly
    }

    public enum RenderQueue
    {
        Background = 1000, Geometry = 2000, AlphaTest = 2450, Transparent = 3000, Overlay = 4000
    }
}
