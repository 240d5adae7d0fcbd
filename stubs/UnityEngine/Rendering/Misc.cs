// Stand-in for the Unity engine: SystemInfo (this machine's values), Profiler (the managed heap), IMGUI style
// holders (nothing drawn) and Gizmos (no-op).
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public sealed class SystemInfo
    {
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static string deviceModel => RuntimeInformation.OSArchitecture.ToString();
        public static DeviceType deviceType => DeviceType.Desktop;
        /// <summary>
        /// Always true in this stub; Unity answers by what the graphics device supports.
        /// </summary>
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        public TextAnchor alignment { get; set; }
    }

    public sealed class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

namespace UnityEngine.Profiling
{
    public sealed class Profiler
    {
        public static long GetTotalAllocatedMemoryLong() => GC.GetTotalMemory(false);
        public static uint GetTotalAllocatedMemory() => (uint)Math.Min(uint.MaxValue, GetTotalAllocatedMemoryLong());
    }
}
