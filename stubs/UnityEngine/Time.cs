// Stand-in for the engine's clock (UnityEngine.Time), advanced by the host's frames.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            // No cap is applied here. Unity limits each frame's delta by Time.maximumDeltaTime.
            deltaTime = seconds * timeScale;
            time += deltaTime;
            realtimeSinceStartup += seconds;
            frameCount++;
        }
    }
}
