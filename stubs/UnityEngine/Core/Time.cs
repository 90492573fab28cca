// Stand-in for UnityEngine.Time: follows EngineLoop.Frame. realtimeSinceStartup is the sum of the unscaled frame times
// (the host's simulated clock), and deltaTime reads fixedDeltaTime inside FixedUpdate, as in Unity.
namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta, unscaledFrameDelta;
        internal static bool inFixedStep;

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get { return unscaledFrameDelta; } }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float unscaled)
        {
            unscaledFrameDelta = unscaled;
            frameDelta = unscaled * timeScale;
            time += frameDelta;
            unscaledTime += unscaled;
            frameCount++;
        }
    }
}
