// Stand-in for the Unity engine: turns plain asset files (from Assets/Resources or a bundle) into engine objects.
//
// Which file gives which asset (the asset's name is the file name without extension):
//   .prefab                    GameObject template (text format below); a Component type asks for that component of its root
//   .png .jpg .jpeg            Texture2D (or Sprite covering the whole texture, pivot at the centre, when a Sprite is asked for)
//   .ttf .otf                  Font;  .wav .mp3 .ogg  AudioClip (length from a WAV header)
//   .json                      RuntimeAnimatorController when one is asked for (format in Rendering/AnimatorController.cs)
//   .json .asset               a ScriptableObject filled by JsonUtility when one is asked for (an .asset file may name its
//                              type in a top-level "$type" member, so an untyped load finds it), else a TextAsset
//   anything else              TextAsset (text and bytes as they are: .txt .json .csv .bytes ...)
//
// Prefab format (UTF-8 text, one item a line, nesting by indentation; a line starting with # is a comment):
//   Name [inactive]            a GameObject; the first is the root, deeper-indented ones are children of the one above
//   +TypeName                  a component added to the GameObject above (full or short type name, any loaded assembly;
//                              +Transform / +RectTransform give the object's own transform)
//   member = value             sets a field (any access) or settable property of the component above. value is a JSON
//                              value (30, 1.5, true, "text", [1,2], {"x":1,"y":2,"z":0}); a bare word is a string or enum
//                              name; @path is a reference to the GameObject at path below the root (@ alone: the root),
//                              or to its component of the member's type; for a member of another asset type (e.g.
//                              runtimeAnimatorController = @Animators/Window) it is that asset's path under Resources.
//                              An array or List<> member takes a list of such references: m_Particles = [@A, @B/C];
//                              a member of a [Serializable] class field is set through it: m_Hp.m_Gauge = @Gauge
// Example:
//   APICallCtrlPrefab
//     +APICallCtrl
//       m_timeout = 30
//     Label [inactive]
//       +UnityEngine.UI.Text
//         text = "Loading"
//
// The loaded root is a template kept out of the scene (an asset: no Awake/OnEnable/Start run in it, Find does not see it);
// Object.Instantiate copies it into the scene, where the copy wakes up (unless marked [inactive]).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    internal static class AssetFiles
    {
        static readonly string[] TextureExts = { ".png", ".jpg", ".jpeg" };

        /// <summary>An asset of type want (or a subtype) from a file's bytes, or null when the file cannot give one.</summary>
        internal static Object Make(string name, string ext, byte[] bytes, Type want)
        {
            want ??= typeof(Object);
            ext = ext.ToLowerInvariant();
            Object o = null;
            if (ext == ".prefab")
            {
                if (want.IsAssignableFrom(typeof(GameObject))) o = Prefab.Load(name, Text(bytes));
                else if (typeof(Component).IsAssignableFrom(want)) return Prefab.Load(name, Text(bytes)).GetComponent(want);
            }
            else if (TextureExts.Contains(ext))
            {
                if (want == typeof(Sprite))
                {
                    var tex = Texture(name, bytes);
                    o = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                }
                else if (want.IsAssignableFrom(typeof(Texture2D))) o = Texture(name, bytes);
            }
            else if (ext == ".ttf" || ext == ".otf") { if (want.IsAssignableFrom(typeof(Font))) o = new Font(name); }
            else if (ext == ".wav" || ext == ".mp3" || ext == ".ogg") { if (want.IsAssignableFrom(typeof(AudioClip))) o = new AudioClip(name, bytes); }
            else if (ext == ".json" && want == typeof(RuntimeAnimatorController)) o = RuntimeAnimatorController.FromJson(name, Text(bytes));
            else if ((ext == ".json" || ext == ".asset") && ScriptableType(want, ext, bytes) is Type so)
            {
                o = ScriptableObject.CreateInstance(so);
                JsonUtility.FromJsonOverwrite(Text(bytes), o);
            }
            else if (want.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(name, bytes);
            if (o != null) o.name = name;
            return o;
        }

        static string Text(byte[] bytes) => new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF');

        static Texture2D Texture(string name, byte[] bytes)
        {
            var tex = new Texture2D(2, 2);
            tex.LoadImage(bytes);
            tex.name = name;
            return tex;
        }

        static Type ScriptableType(Type want, string ext, byte[] bytes)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(want) && !want.IsAbstract) return want;
            if (ext != ".asset" || !want.IsAssignableFrom(typeof(ScriptableObject))) return null;
            try
            {
                using var doc = JsonDocument.Parse(Text(bytes));
                return doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("$type", out var t) && t.ValueKind == JsonValueKind.String
                    && FindType(t.GetString()) is Type found && typeof(ScriptableObject).IsAssignableFrom(found) && want.IsAssignableFrom(found) ? found : null;
            }
            catch (JsonException) { return null; }
        }

        static readonly ConcurrentDictionary<string, Type> types = new ConcurrentDictionary<string, Type>();

        /// <summary>A type by full or short name across the loaded assemblies (a full-name match wins, then a component).</summary>
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            var all = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(EngineHost.SafeTypes).ToArray();
            found = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
                ?? all.FirstOrDefault(t => t.Name == name);
            if (found != null) types[name] = found;
            return found;
        }
    }

    internal static class Prefab
    {
        sealed class Node
        {
            public string name; public bool inactive; public int indent; public Node parent; public GameObject go;
            public readonly List<Node> children = new List<Node>();
            public readonly List<(Type type, List<(string member, string value, int line)> sets)> comps = new List<(Type, List<(string, string, int)>)>();
        }

        internal static GameObject Load(string assetName, string text)
        {
            Node root = null, last = null;
            List<(string, string, int)> sets = null;
            int compIndent = -1, lineNo = 0;
            foreach (string raw in text.Split('\n'))
            {
                lineNo++;
                string line = raw.TrimEnd('\r').Replace("\t", "    ");
                string item = line.Trim();
                if (item.Length == 0 || item[0] == '#') continue;
                int indent = line.Length - line.TrimStart(' ').Length;
                if (item[0] == '+')
                {
                    if (last == null) throw Error(assetName, lineNo, "component before any object");
                    Type t = AssetFiles.FindType(item.Substring(1).Trim());
                    if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract) throw Error(assetName, lineNo, "no component type " + item.Substring(1));
                    last.comps.Add((t, sets = new List<(string, string, int)>()));
                    compIndent = indent;
                }
                else if (item.Contains('=') && sets != null && indent > compIndent)
                {
                    int eq = item.IndexOf('=');
                    sets.Add((item.Substring(0, eq).Trim(), item.Substring(eq + 1).Trim(), lineNo));
                }
                else
                {
                    var n = new Node { indent = indent, inactive = item.EndsWith("[inactive]") };
                    n.name = n.inactive ? item.Substring(0, item.Length - 10).TrimEnd() : item;
                    Node up = last;
                    while (up != null && up.indent >= indent) up = up.parent;
                    if (up == null && root != null) throw Error(assetName, lineNo, "a second root object");
                    if (up == null) root = n; else { n.parent = up; up.children.Add(n); }
                    last = n;
                    sets = null;
                }
            }
            if (root == null) throw Error(assetName, lineNo, "no object");
            Build(root, null);
            var all = new List<Node>();
            void Walk(Node n) { all.Add(n); n.children.ForEach(Walk); }
            Walk(root);
            foreach (var n in all)
                foreach (var (type, list) in n.comps)
                {
                    Component c = n.go.GetComponent(type);
                    foreach (var (member, value, line) in list) SetMember(c, member, value, root.go, assetName, line);
                }
            return root.go;
        }

        // An asset object (kept out of the scene, so no Awake/OnEnable runs in it), with its transform type and components.
        static void Build(Node n, Transform parent)
        {
            Type tt = n.comps.Select(c => c.type).FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            var tr = (Transform)Activator.CreateInstance(tt, true);
            n.go = new GameObject(n.name, tr, true) { m_ActiveSelf = !n.inactive };
            if ((object)parent != null) { tr.m_Parent = parent; parent.m_Children.Add(tr); }
            foreach (var (type, _) in n.comps) if (!typeof(Transform).IsAssignableFrom(type)) n.go.AddComponent(type);
            foreach (var ch in n.children) Build(ch, tr);
        }

        static FormatException Error(string asset, int line, string what) => new FormatException($"Prefab '{asset}' line {line}: {what}");

        static void SetMember(object c, string member, string value, GameObject root, string asset, int lineNo)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            int dot = member.IndexOf('.');
            string name = dot < 0 ? member : member.Substring(0, dot);
            FieldInfo f = null; PropertyInfo p = null;
            for (Type t = c.GetType(); t != null && f == null && p == null; t = t.BaseType)
            {
                f = t.GetField(name, all);
                p = f == null && dot < 0 ? t.GetProperty(member, all) : null;
                if (p != null && !p.CanWrite) p = null;
            }
            if (f == null && p == null) throw Error(asset, lineNo, c.GetType().Name + " has no member " + name);
            if (dot >= 0)
            {
                // A member of a [Serializable] class field: the field gets its object as Unity's serializer gives it.
                object inner = f.GetValue(c) ?? Activator.CreateInstance(f.FieldType, true);
                SetMember(inner, member.Substring(dot + 1), value, root, asset, lineNo);
                f.SetValue(c, inner);
                return;
            }
            Type mt = f?.FieldType ?? p.PropertyType;
            Type et = mt.IsArray ? mt.GetElementType() : mt.IsGenericType && mt.GetGenericTypeDefinition() == typeof(List<>) ? mt.GetGenericArguments()[0] : null;
            object v;
            if (value.StartsWith("@")) v = Ref(mt, value, root, asset, lineNo);
            else if (et != null && value.StartsWith("[") && value.Contains('@'))
            {
                string[] items = value.Trim('[', ']').Split(',');
                var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (string item in items) list.Add(Ref(et, item.Trim(), root, asset, lineNo));
                if (mt.IsArray) { var a = Array.CreateInstance(et, list.Count); list.CopyTo(a, 0); v = a; } else v = list;
            }
            else
            {
                JsonDocument doc;
                try { doc = JsonDocument.Parse(value); }
                catch (JsonException) { doc = JsonDocument.Parse(JsonSerializer.Serialize(value)); }
                using (doc)
                    if (!JsonUtility.TryRead(doc.RootElement, mt, f?.GetValue(c), 0, out v))
                        throw Error(asset, lineNo, "value " + value + " does not fit " + mt.Name);
            }
            if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
        }

        // One @ reference for a member (or element) of type mt.
        static object Ref(Type mt, string value, GameObject root, string asset, int lineNo)
        {
            string path = value.Substring(1).Trim();
            if (typeof(Object).IsAssignableFrom(mt) && mt != typeof(Object) && mt != typeof(GameObject) && !typeof(Component).IsAssignableFrom(mt))
                return Resources.Load(path, mt) ?? throw Error(asset, lineNo, "no " + mt.Name + " asset at " + value);
            Transform tr = path == "" || path == "." ? root.transform : root.transform.Find(path);
            if ((object)tr == null) throw Error(asset, lineNo, "no object at " + value);
            return mt == typeof(GameObject) ? tr.gameObject : typeof(Component).IsAssignableFrom(mt) ? tr.GetComponent(mt) : (object)tr.gameObject;
        }
    }
}
