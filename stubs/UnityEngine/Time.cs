// Stand-in for Unity's Time (engine stand-in, no renderer): frame and fixed-step clocks advanced by the Host.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, fixedDeltaTime is a fixed 0.02 with no setter, and without timeScale
    /// unscaledDeltaTime equals deltaTime.
    /// </summary>
    public static class Time
    {
        static float s_Time;
        static float s_DeltaTime;
        internal static bool inFixedStep;

        public static float time { get { return inFixedStep ? fixedTime : s_Time; } }

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : s_DeltaTime; } }

        public static float unscaledDeltaTime { get { return s_DeltaTime; } }

        public static float fixedDeltaTime { get { return 0.02f; } }

        public static float fixedTime { get; internal set; }

        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            s_Time = s_DeltaTime = fixedTime = 0f;
            frameCount = 0;
            inFixedStep = false;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            s_DeltaTime = dt;
            s_Time += dt;
        }
    }
}
