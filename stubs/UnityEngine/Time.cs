// Stand-in for Time (UnityEngine): clocks advanced by StandIn.Step, timeScale settable.
namespace UnityEngine
{
    public class Time
    {
        static float s_timeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => s_timeScale;
            set => s_timeScale = value < 0f ? 0f : value;
        }

        internal static void Advance(float dt)
        {
            if (dt < 0f) dt = 0f;
            unscaledDeltaTime = dt;
            // Unlike Unity, this stub does not cap deltaTime at a maximumDeltaTime.
            deltaTime = dt * s_timeScale;
            time += deltaTime;
            unscaledTime += dt;
            // This clock moves only by the stepped dt, unlike Unity, where realtimeSinceStartup
            // follows wall-clock time.
            realtimeSinceStartup += dt;
            timeSinceLevelLoad += deltaTime;
            frameCount = StandIn.FrameCount;
        }

        /// <summary>A scene load restarts timeSinceLevelLoad (SceneManagement calls this).</summary>
        internal static void ResetLevelTime() { timeSinceLevelLoad = 0f; }

        internal static void ResetState()
        {
            s_timeScale = 1f;
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
            frameCount = 0;
        }
    }
}
