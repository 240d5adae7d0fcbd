// Stand-in for the Unity engine: JsonUtility, by Unity's serializer rules — public and [SerializeField] fields (no properties)
// of [Serializable] types, arrays and List<T>, nested serializable classes, enums as numbers, object references as
// {"instanceID":n}; no dictionaries, no null class fields (written as empty instances), at most 10 levels deep.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly ConcurrentDictionary<Type, FieldInfo[]> fields = new ConcurrentDictionary<Type, FieldInfo[]>();
        static readonly JsonDocumentOptions readOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            // The stub has no check for engine types, so a Texture2D gives "{}", while Unity
            // throws an ArgumentException for any Object that is neither a MonoBehaviour nor a
            // ScriptableObject.
            Type t = obj.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || ElementType(t) != null) return "{}";
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, t, 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object o = New(type);
            using (var doc = Parse(json)) ReadObject(doc.RootElement, o, type, 0);
            return o;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            // The stub has no check for engine types, while Unity throws an ArgumentException when
            // an Object that is neither a MonoBehaviour nor a ScriptableObject is overwritten
            // outside the Editor.
            using (var doc = Parse(json)) ReadObject(doc.RootElement, objectToOverwrite, objectToOverwrite.GetType(), 0);
        }

        static JsonDocument Parse(string json)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json, readOptions); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            if (doc.RootElement.ValueKind != JsonValueKind.Object) { doc.Dispose(); throw new ArgumentException("JSON must represent an object type."); }
            return doc;
        }

        // ---- which fields and types Unity serializes ----

        internal static FieldInfo[] Fields(Type type) => fields.GetOrAdd(type, t =>
        {
            var chain = new List<Type>();
            for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
            {
                if (typeof(Object).IsAssignableFrom(b) && b.Assembly == typeof(Object).Assembly) break;
                chain.Insert(0, b);
            }
            return chain.SelectMany(b => b.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Supported(f.FieldType, true))
                .ToArray();
        });

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static bool Supported(Type t, bool allowList)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            Type e = ElementType(t);
            if (e != null) return allowList && Supported(e, false);
            if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition || t.Assembly == typeof(object).Assembly || t.IsPointer) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is ConstructorInfo c
                ? c.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- writing ----

        static void WriteObject(Utf8JsonWriter w, object o, Type t, int depth)
        {
            w.WriteStartObject();
            if (depth <= MaxDepth)
            {
                (o as ISerializationCallbackReceiver)?.OnBeforeSerialize();
                foreach (var f in Fields(t))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(o), f.FieldType, depth);
                }
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float)) WriteReal(w, (float)v, ((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double)) WriteReal(w, (double)v, ((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive || t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && o != null ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (ElementType(t) is Type e)
            {
                w.WriteStartArray();
                if (v != null) foreach (object x in (IEnumerable)v) WriteValue(w, x, e, depth + 1);
                w.WriteEndArray();
            }
            else if (depth + 1 > MaxDepth) { w.WriteStartObject(); w.WriteEndObject(); }
            else WriteObject(w, v ?? New(t), t, depth + 1);
        }

        static void WriteReal(Utf8JsonWriter w, double d, string s)
        {
            if (double.IsNaN(d) || double.IsInfinity(d)) { w.WriteNumberValue(0); return; }
            w.WriteRawValue(s.Contains('.') || s.Contains('E') ? s : s + ".0", true);
        }

        // ---- reading ----

        static void ReadObject(JsonElement e, object target, Type t, int depth)
        {
            if (depth <= MaxDepth)
                foreach (var f in Fields(t))
                    if (e.TryGetProperty(f.Name, out JsonElement v) && TryRead(v, f.FieldType, f.GetValue(target), depth, out object x))
                        f.SetValue(target, x);
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        /// <summary>Reads one JSON value into a value of type t (used by the prefab loader for field values too).</summary>
        internal static bool TryRead(JsonElement v, Type t, object existing, int depth, out object result)
        {
            result = null;
            try
            {
                switch (v.ValueKind)
                {
                    case JsonValueKind.String:
                        if (t == typeof(string)) { result = v.GetString(); return true; }
                        if (t.IsEnum && Enum.TryParse(t, v.GetString(), true, out result)) return true;
                        return false;
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                        if (t != typeof(bool)) return false;
                        result = v.GetBoolean();
                        return true;
                    case JsonValueKind.Number:
                        if (t == typeof(float)) result = (float)v.GetDouble();
                        else if (t == typeof(double)) result = v.GetDouble();
                        else if (!(t.IsPrimitive || t.IsEnum) || t == typeof(bool)) return false;
                        else
                        {
                            object n = v.TryGetInt64(out long l) ? l : v.TryGetUInt64(out ulong u) ? u : (object)Math.Truncate(v.GetDouble());
                            result = t.IsEnum ? Enum.ToObject(t, Convert.ToInt64(n)) : Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
                        }
                        return true;
                    case JsonValueKind.Array:
                        Type e = ElementType(t);
                        if (e == null) return false;
                        var items = v.EnumerateArray().Select(x => TryRead(x, e, null, depth + 1, out object r) ? r : (e.IsValueType ? Activator.CreateInstance(e) : null)).ToList();
                        if (t.IsArray) { var a = Array.CreateInstance(e, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); result = a; }
                        else { var list = (IList)Activator.CreateInstance(t); foreach (var x in items) list.Add(x); result = list; }
                        return true;
                    case JsonValueKind.Object:
                        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || ElementType(t) != null || typeof(Object).IsAssignableFrom(t) || !Supported(t, true)) return false;
                        result = existing ?? New(t);
                        ReadObject(v, result, t, depth + 1);
                        return true;
                }
            }
            catch (OverflowException) { }
            catch (InvalidCastException) { }
            return false;
        }
    }
}
