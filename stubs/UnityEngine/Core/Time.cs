// Stand-in for the Unity engine's Time (no Unity here): a frame clock of 1/60 s unscaled per frame, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal const float frameStep = 1f / 60f;
        internal static double now, fixedNow, unscaledNow;
        internal static bool inFixedStep;
        static float delta;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        public static float time { get { return (float)(inFixedStep ? fixedNow : now); } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : delta; } }
        public static float unscaledDeltaTime { get { return frameCount > 0 ? frameStep : 0f; } }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledNow += frameStep;
            delta = frameStep * timeScale;
            now += delta;
        }

        internal static void Reset()
        {
            now = fixedNow = unscaledNow = 0;
            delta = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            inFixedStep = false;
        }
    }
}
