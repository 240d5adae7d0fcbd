// Stand-in for the Unity engine: Time (moved on by EngineHost.RunFrame, simulated clock) and Debug (writes to the console).
using System;

namespace UnityEngine
{
    public class Time
    {
        internal static float s_Time, s_DeltaTime, s_UnscaledTime, s_UnscaledDeltaTime, s_FixedTime, s_FixedUnscaledTime;
        internal static float s_TimeScale = 1f, s_FixedDeltaTime = 0.02f, s_MaximumDeltaTime = 1f / 3f, s_SmoothDeltaTime, s_LevelLoadTime;
        internal static double s_Realtime;
        internal static int s_FrameCount;
        internal static bool s_InFixed;

        public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixed ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float unscaledTime { get { return s_InFixed ? s_FixedUnscaledTime : s_UnscaledTime; } }
        /// <summary>
        /// Unity returns the fixed unscaled step when read inside FixedUpdate. This stub returns
        /// the last frame's unscaled delta even during the fixed step.
        /// </summary>
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = Math.Max(value, 0.0001f); } }
        public static float maximumDeltaTime { get { return s_MaximumDeltaTime; } set { s_MaximumDeltaTime = Math.Max(value, s_FixedDeltaTime); } }
        public static float smoothDeltaTime { get { return s_SmoothDeltaTime; } }
        public static int frameCount { get { return s_FrameCount; } }
        /// <summary>
        /// This value moves only by the frame lengths passed to Advance, so it stands still between
        /// frames. In Unity it follows wall-clock time.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
        public static int captureFramerate { get; set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f || value > 100f) { Debug.LogWarning("Time.timeScale is out of range. The value must be between 0.0 and 100.0."); return; }
                s_TimeScale = value;
            }
        }

        internal static void Reset()
        {
            s_Time = s_DeltaTime = s_UnscaledTime = s_UnscaledDeltaTime = s_FixedTime = s_FixedUnscaledTime = s_SmoothDeltaTime = s_LevelLoadTime = 0f;
            s_TimeScale = 1f; s_FixedDeltaTime = 0.02f; s_MaximumDeltaTime = 1f / 3f; s_Realtime = 0; s_FrameCount = 0; s_InFixed = false;
            captureFramerate = 0;
        }

        internal static void Advance(float frame)
        {
            s_FrameCount++;
            if (captureFramerate > 0) frame = 1f / captureFramerate;
            s_UnscaledDeltaTime = frame;
            s_UnscaledTime += frame;
            s_Realtime += frame;
            s_DeltaTime = Math.Min(frame, s_MaximumDeltaTime) * s_TimeScale;
            s_Time += s_DeltaTime;
            s_SmoothDeltaTime = s_FrameCount == 1 ? s_DeltaTime : s_SmoothDeltaTime + (s_DeltaTime - s_SmoothDeltaTime) * 0.2f;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public class Debug
    {
        /// <summary>Raised for every message (condition, stack trace, type); Application.logMessageReceived can listen here.</summary>
        internal static event Action<string, string, LogType> Logged;

        internal static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log) Console.Out.WriteLine(text);
            else Console.Error.WriteLine(type == LogType.Exception ? text + "\n" + stackTrace : (type == LogType.Warning ? "Warning: " : "Error: ") + text);
            Logged?.Invoke(text, stackTrace ?? "", type);
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace); }

        // Nothing is drawn: there is no renderer.
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    }
}
