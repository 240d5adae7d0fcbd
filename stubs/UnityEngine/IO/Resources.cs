// Stand-in for the Unity engine: Resources, reading plain asset files under Root/Assets/Resources (see AssetFiles.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static Resources() { EngineHost.Resetting += cache.Clear; }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>The first file at path (any extension, path case-insensitive) that gives an asset of the type; null if none.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            var key = (path.Replace('\\', '/').ToLowerInvariant(), systemTypeInstance ?? typeof(Object));
            if (cache.TryGetValue(key, out Object hit) && hit != null) return hit;
            string[] parts = key.Item1.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            string dir = Path.Combine(Application.dataPath, "Resources");
            foreach (string part in parts.Take(parts.Length - 1))
                if ((dir = Directory.Exists(dir) ? Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) : null) == null) return null;
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir).OrderBy(x => x, StringComparer.Ordinal))
            {
                if (f.EndsWith(".meta") || !string.Equals(Path.GetFileNameWithoutExtension(f), parts[^1], StringComparison.OrdinalIgnoreCase)) continue;
                Object o = AssetFiles.Make(Path.GetFileNameWithoutExtension(f), Path.GetExtension(f), File.ReadAllBytes(f), key.Item2);
                if (o != null) return cache[key] = o;
            }
            return null;
        }

        /// <summary>Drops the load cache (assets still referenced stay usable); completes on the next frame.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            cache.Clear();
            var op = new AsyncOperation();
            EngineHost.CompleteNextFrame(op);
            return op;
        }
    }
}
