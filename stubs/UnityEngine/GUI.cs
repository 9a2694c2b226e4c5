// Stand-in for UnityEngine's immediate-mode GUI, Gizmos and QualitySettings (Unity is not on this
// machine): the calls are accepted and draw nothing.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static class QualitySettings
    {
        static int level;

        /// <summary>
        /// Always 0 here, since nothing sets level, while Unity returns the quality level chosen in
        /// its settings.
        /// </summary>
        public static int GetQualityLevel() => level;
    }
}
