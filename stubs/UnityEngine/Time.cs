// Stand-in for the Unity engine (UnityEngine): Time, advanced by Host one frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        static float sDeltaTime;
        static bool sInFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int captureFramerate;

        public static float time { get; private set; }
        public static float fixedTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        // The scaled delta eased over the last frames (each frame moves it a fifth of the way).
        public static float smoothDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - sLevelLoadTime; } }
        public static int frameCount { get; private set; }
        static float sLevelLoadTime;

        // Scaled; inside FixedUpdate it is the fixed step, as in the engine.
        public static float deltaTime
        {
            get { return sInFixedStep ? fixedDeltaTime : sDeltaTime; }
        }

        internal static void BeginFrame(float realDelta)
        {
            ++frameCount;
            unscaledDeltaTime = realDelta;
            realtimeSinceStartup += realDelta;
            // With a capture frame rate set, game time steps 1/captureFramerate a frame, whatever the real time.
            sDeltaTime = (captureFramerate > 0 ? 1f / captureFramerate : realDelta) * timeScale;
            time += sDeltaTime;
            smoothDeltaTime = frameCount == 1 ? sDeltaTime : smoothDeltaTime + (sDeltaTime - smoothDeltaTime) * 0.2f;
        }

        internal static void BeginFixedStep()
        {
            sInFixedStep = true;
        }

        internal static void EndFixedStep()
        {
            fixedTime += fixedDeltaTime;
            sInFixedStep = false;
        }

        internal static void LevelLoaded()
        {
            sLevelLoadTime = time;
        }

        internal static void Reset()
        {
            time = fixedTime = unscaledDeltaTime = smoothDeltaTime = realtimeSinceStartup = sDeltaTime = sLevelLoadTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            captureFramerate = 0;
        }
    }
}
