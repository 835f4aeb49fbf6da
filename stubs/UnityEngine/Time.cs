// Stand-in for Unity's Time: the clocks of EngineLoop (game time scaled by timeScale; real time = the loop's unscaled time).
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD;

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float time => (float)timeD;

        public static float unscaledTime => (float)unscaledTimeD;

        public static float realtimeSinceStartup => (float)unscaledTimeD;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }
    }
}
