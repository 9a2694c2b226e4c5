// Stand-in for UnityEngine's Font (Unity is not on this machine): there are no glyphs to cache.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal, Bold, Italic, BoldAndItalic
    }

    public sealed class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }

        public void RequestCharactersInTexture(string characters, int size, FontStyle style)
        {
        }
    }
}
