// Stand-in for UnityEngine's Time (Unity is not on this machine): fixed frames of 1/60 s and no
// wall clock, so runs repeat exactly; deltaTime and time follow timeScale.
namespace UnityEngine
{
    public static class Time
    {
        const float Step = 1f / 60;
        static double scaled, real;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)scaled;
        public static float realtimeSinceStartup => (float)real;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            scaled = real = 0;
            frameCount = 0;
            timeScale = 1;
            deltaTime = unscaledDeltaTime = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Step;
            deltaTime = Step * timeScale;
            real += Step;
            scaled += deltaTime;
        }
    }
}
