// Engine stand-in: Time, counted in the host's simulated steps, never the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal static float frameStep = 1f / 60f;
        internal static float fixedTimeValue;
        internal static bool inFixedStep;
        static float scaledDelta, unscaledDelta, timeValue, unscaledTimeValue;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : scaledDelta;
        /// <summary>
        /// Not smoothed: equals this frame's scaled step, where Unity averages deltaTime over
        /// recent frames.
        /// </summary>
        public static float smoothDeltaTime => scaledDelta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float time => inFixedStep ? fixedTimeValue : timeValue;
        public static float unscaledTime => unscaledTimeValue;
        public static float realtimeSinceStartup => unscaledTimeValue;

        internal static void BeginFrame()
        {
            unscaledDelta = Mathf.Min(frameStep, maximumDeltaTime);
            scaledDelta = unscaledDelta * timeScale;
            timeValue += scaledDelta;
            unscaledTimeValue += unscaledDelta;
        }
        internal static void Reset()
        {
            fixedTimeValue = timeValue = unscaledTimeValue = scaledDelta = unscaledDelta = 0f;
            timeScale = 1f; fixedDeltaTime = 0.02f; maximumDeltaTime = 0.3333333f; inFixedStep = false; frameStep = 1f / 60f;
        }
    }
}
