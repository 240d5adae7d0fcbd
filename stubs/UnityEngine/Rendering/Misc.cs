// Stand-in for the Unity engine: SystemInfo (this machine's values), Profiler (the managed heap), IMGUI style
// holders (nothing drawn) and Gizmos (no-op).
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public sealed class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static string deviceModel => RuntimeInformation.OSArchitecture.ToString();
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static int processorCount => Environment.ProcessorCount;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
    }

    public enum TextClipping { Overflow = 0, Clip = 1 }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { alignment = other.alignment; fontSize = other.fontSize; wordWrap = other.wordWrap; normal = other.normal; }
        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public bool wordWrap { get; set; }
        public TextClipping clipping { get; set; }
    }

    public sealed class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine.Profiling
{
    public sealed class Profiler
    {
        public static bool enabled { get; set; }
        public static long GetTotalAllocatedMemoryLong() => GC.GetTotalMemory(false);
        public static long GetTotalReservedMemoryLong() => GC.GetGCMemoryInfo().HeapSizeBytes;
        public static long GetMonoUsedSizeLong() => GC.GetTotalMemory(false);
        public static long GetMonoHeapSizeLong() => GC.GetGCMemoryInfo().HeapSizeBytes;
        public static uint GetTotalAllocatedMemory() => (uint)Math.Min(uint.MaxValue, GetTotalAllocatedMemoryLong());
        public static uint GetTotalReservedMemory() => (uint)Math.Min(uint.MaxValue, GetTotalReservedMemoryLong());
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }
}
