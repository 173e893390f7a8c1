// Plain stand-in for the Unity engine API, written from the client's calls.
// Time: the clock that PlayerLoop advances once per frame.
namespace UnityEngine
{
    public static class Time
    {
        static float s_timeScale = 1f;

        public static int frameCount { get; private set; }
        public static float time { get; private set; }
        public static float deltaTime { get; private set; } = 1f / 30f;
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; } = 1f / 30f;
        public static float smoothDeltaTime { get; private set; } = 1f / 30f;

        /// <summary>Wall-clock seconds when PlayerLoop.RealTime is on, otherwise the unscaled frame clock.</summary>
        public static float realtimeSinceStartup => PlayerLoop.RealTime ? (float)PlayerLoop.RealSeconds : unscaledTime;

        public static float timeScale
        {
            get => s_timeScale;
            set => s_timeScale = value < 0f ? 0f : value;
        }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * s_timeScale;
            time += deltaTime;
            smoothDeltaTime += (deltaTime - smoothDeltaTime) * 0.2f;
        }

        internal static void ResetClock()
        {
            frameCount = 0;
            time = 0f;
            unscaledTime = 0f;
            s_timeScale = 1f;
        }
    }
}
