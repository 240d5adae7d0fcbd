// Stand-in for the Unity engine: host hooks for the folder under which Application's paths lie, and the quit request.
using System;
using System.IO;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static string root;

        /// <summary>Folder holding Assets/ (UNITY_ROOT, else nearest folder upward with an Assets folder, else the current one).</summary>
        public static string Root
        {
            get { return root ??= FindRoot(); }
            set { root = string.IsNullOrEmpty(value) ? null : Path.GetFullPath(value); PlayerPrefs.Forget(); }
        }

        /// <summary>Set by Application.Quit; the host decides what to do.</summary>
        public static bool QuitRequested;

        static string FindRoot()
        {
            string env = Environment.GetEnvironmentVariable("UNITY_ROOT");
            if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
            for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }

        internal static string UnderRoot(string relative, bool create)
        {
            string p = Path.Combine(Root, relative);
            if (create) Directory.CreateDirectory(p);
            return p.Replace('\\', '/');
        }
    }
}
