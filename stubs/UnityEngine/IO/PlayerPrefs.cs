// Stand-in for the Unity engine: PlayerPrefs, kept in Application.persistentDataPath/PlayerPrefs.json (read lazily, written on Set/Save).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> int, float or string (a key holds one type at a time, as in Unity)
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Forget() { values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath) && JsonNode.Parse(File.ReadAllText(FilePath)) is JsonObject o)
                    foreach (var kv in o)
                    {
                        var v = kv.Value.AsObject();
                        if (v.TryGetPropertyValue("i", out var i)) values[kv.Key] = i.GetValue<int>();
                        else if (v.TryGetPropertyValue("f", out var f)) values[kv.Key] = f.GetValue<float>();
                        else if (v.TryGetPropertyValue("s", out var s)) values[kv.Key] = s.GetValue<string>();
                    }
                return values;
            }
        }

        /// <summary>
        /// Every Set here writes the whole file straight away, unlike Unity, which keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            if (values == null) return;
            var o = new JsonObject();
            foreach (var kv in values)
                o[kv.Key] = new JsonObject { [kv.Value is int ? "i" : kv.Value is float ? "f" : "s"] = kv.Value switch { int i => JsonValue.Create(i), float f => JsonValue.Create(f), _ => JsonValue.Create((string)kv.Value) } };
            File.WriteAllText(FilePath, o.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
