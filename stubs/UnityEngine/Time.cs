// Part of the Unity engine stand-in: Time (advanced by PlayerLoop; realtimeSinceStartup is a real clock).
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public sealed class Time
    {
        const float DefaultDelta = 0.02f;
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();

        internal static float s_Time;
        internal static float s_DeltaTime = DefaultDelta;
        internal static float s_UnscaledDeltaTime = DefaultDelta;
        internal static float s_FixedTime;
        internal static float s_FixedDeltaTime = DefaultDelta;
        internal static float s_TimeScale = 1f;
        internal static float s_MaximumDeltaTime = 1f / 3f;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        /// <summary>Game time at the start of this frame (the fixed step's time inside FixedUpdate).</summary>
        public static float time => s_InFixedStep ? s_FixedTime : s_Time;

        /// <summary>Scaled frame time (fixedDeltaTime inside FixedUpdate).</summary>
        public static float deltaTime => s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime;

        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        internal static float s_LevelLoadTime;
        public static int frameCount => s_FrameCount;
        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;

        public static float fixedDeltaTime
        {
            get => s_FixedDeltaTime;
            set => s_FixedDeltaTime = Math.Max(value, 0.0001f);
        }

        public static float maximumDeltaTime
        {
            get => s_MaximumDeltaTime;
            set => s_MaximumDeltaTime = Math.Max(value, s_FixedDeltaTime);
        }

        public static float timeScale
        {
            get => s_TimeScale;
            set
            {
                if (value < 0f || value > 100f) { Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); return; }
                s_TimeScale = value;
            }
        }

        /// <summary>Starts a frame; a measured delta is capped at maximumDeltaTime (as Unity does), a given one is used as is.</summary>
        internal static void BeginFrame(float unscaledDelta, bool capAtMaximum)
        {
            if (unscaledDelta < 0f) unscaledDelta = 0f;
            s_FrameCount++;
            s_UnscaledDeltaTime = unscaledDelta;
            s_DeltaTime = (capAtMaximum ? Math.Min(unscaledDelta, s_MaximumDeltaTime) : unscaledDelta) * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static void ResetState()
        {
            s_Time = 0f;
            s_DeltaTime = DefaultDelta;
            s_UnscaledDeltaTime = DefaultDelta;
            s_FixedTime = 0f;
            s_FixedDeltaTime = DefaultDelta;
            s_TimeScale = 1f;
            s_MaximumDeltaTime = 1f / 3f;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }
    }
}
