// Stand-in for UnityEngine's Application and the device facts it reports (Unity is not on this
// machine): an Android phone whose language the host sets; scenes are loaded from the builders the
// host registered (Host.RegisterScene), at the end of the frame as Unity does.
namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        internal bool additive;

        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage => Host.Language;
        public static string persistentDataPath { get; internal set; }
        public static string temporaryCachePath { get; internal set; }
        public static int targetFrameRate { get; set; } = -1;

        public static void LoadLevel(int index)
        {
            Load(index, false).progress = 0.9f;
        }

        public static void LoadLevelAdditive(int index)
        {
            Load(index, true).progress = 0.9f;
        }

        // Progress stops at 0.9 until allowSceneActivation; then the scene is built at a frame's end.
        public static AsyncOperation LoadLevelAdditiveAsync(int index)
        {
            return Load(index, true);
        }

        static AsyncOperation Load(int index, bool additive)
        {
            AsyncOperation op = new AsyncOperation { scene = index, additive = additive };
            Engine.loads.Add(op);
            return op;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Android Phone";
    }
}
