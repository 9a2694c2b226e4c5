// Stand-in for UnityEngine's Canvas (Unity is not on this machine): the root of a UI; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [field: SerializeField] public float scaleFactor { get; set; } = 1;
    }
}
