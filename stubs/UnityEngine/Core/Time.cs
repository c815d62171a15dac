// Stand-in for UnityEngine.Time (Unity engine, not rebuilt here); Host.Frame advances it.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow;

        public static float time => (float)now;
        public static float unscaledTime => (float)unscaledNow;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
