// Stand-in for the engine: the frame clock, advanced by EngineHost.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static int s_Frame;
        static float s_DeltaTime;
        static float s_UnscaledDeltaTime;
        static float s_Time;
        static float s_TimeScale = 1f;

        /// <summary>The host's frame time multiplied by timeScale.</summary>
        public static float deltaTime
        {
            get { return s_DeltaTime; }
        }

        /// <summary>The host's frame time, whatever timeScale is.</summary>
        public static float unscaledDeltaTime
        {
            get { return s_UnscaledDeltaTime; }
        }

        /// <summary>Scaled seconds since the session began.</summary>
        public static float time
        {
            get { return s_Time; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        internal static void Advance(float hostDeltaTime)
        {
            s_Frame++;
            s_UnscaledDeltaTime = hostDeltaTime;
            s_DeltaTime = hostDeltaTime * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_Frame = 0;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_Time = 0f;
            s_TimeScale = 1f;
        }
    }
}
