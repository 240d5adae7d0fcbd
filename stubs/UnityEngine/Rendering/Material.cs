// Stand-in for the Unity engine: Shader, Material and MaterialPropertyBlock (nothing drawn; property values are held
// by property id, so a Get returns what a Set put).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        Shader(string name) { this.name = name; }
        /// <summary>The named shader; every name resolves (the stand-in has no shader compiler to reject one).</summary>
        public static Shader Find(string name)
        {
            lock (s_Shaders)
            {
                if (!s_Shaders.TryGetValue(name, out var s) || s == null) s_Shaders[name] = s = new Shader(name);
                return s;
            }
        }
        public static int PropertyToID(string name)
        {
            lock (s_Ids) { if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1; return id; }
        }
        public bool isSupported => true;
        public int renderQueue => 2000;
        public int maximumLOD { get; set; } = -1;
        static readonly PropertyStore s_Globals = new PropertyStore();
        public static void SetGlobalFloat(string name, float value) => s_Globals.Set(PropertyToID(name), value);
        public static void SetGlobalFloat(int nameID, float value) => s_Globals.Set(nameID, value);
        public static float GetGlobalFloat(string name) => s_Globals.Get<float>(PropertyToID(name));
        public static void SetGlobalColor(string name, Color value) => s_Globals.Set(PropertyToID(name), value);
        public static Color GetGlobalColor(string name) => s_Globals.Get<Color>(PropertyToID(name));
        public static void SetGlobalVector(string name, Vector4 value) => s_Globals.Set(PropertyToID(name), value);
        public static void SetGlobalTexture(string name, Texture value) => s_Globals.Set(PropertyToID(name), value);
    }

    // Property values by Shader.PropertyToID id.
    internal sealed class PropertyStore
    {
        readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();
        public void Set(int id, object value) => m_Values[id] = value;
        public T Get<T>(int id) => m_Values.TryGetValue(id, out var v) && v is T t ? t : default;
        public bool Has(int id) => m_Values.ContainsKey(id);
        public void Clear() => m_Values.Clear();
        public bool IsEmpty => m_Values.Count == 0;
        public void CopyFrom(PropertyStore other) { m_Values.Clear(); foreach (var kv in other.m_Values) m_Values[kv.Key] = kv.Value; }
    }

    public class Material : Object
    {
        internal readonly PropertyStore m_Props = new PropertyStore();
        readonly HashSet<string> m_Keywords = new HashSet<string>();
        int m_RenderQueue = -1;
        static readonly int s_Color = Shader.PropertyToID("_Color"), s_MainTex = Shader.PropertyToID("_MainTex");
        static readonly int s_MainTexST = Shader.PropertyToID("_MainTex_ST");

        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; m_RenderQueue = source.m_RenderQueue;
            m_Props.CopyFrom(source.m_Props);
            m_Keywords.UnionWith(source.m_Keywords);
        }
        public Shader shader { get; set; }
        public Color color { get => GetColor(s_Color); set => SetColor(s_Color, value); }
        public Texture mainTexture { get => GetTexture(s_MainTex); set => SetTexture(s_MainTex, value); }
        public Vector2 mainTextureOffset { get { var st = GetVector(s_MainTexST); return new Vector2(st.z, st.w); } set { var s = mainTextureScale; SetVector(s_MainTexST, new Vector4(s.x, s.y, value.x, value.y)); } }
        public Vector2 mainTextureScale { get { var st = m_Props.Has(s_MainTexST) ? GetVector(s_MainTexST) : new Vector4(1f, 1f, 0f, 0f); return new Vector2(st.x, st.y); } set { var o = mainTextureOffset; SetVector(s_MainTexST, new Vector4(value.x, value.y, o.x, o.y)); } }
        public int renderQueue { get => m_RenderQueue >= 0 ? m_RenderQueue : shader != null ? shader.renderQueue : 2000; set => m_RenderQueue = value; }
        public int passCount => 1;
        public string[] shaderKeywords { get { var a = new string[m_Keywords.Count]; m_Keywords.CopyTo(a); return a; } set { m_Keywords.Clear(); if (value != null) m_Keywords.UnionWith(value); } }
        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
        public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);

        /// <summary>True when a value was set for the property (the stand-in's shaders declare none of their own).</summary>
        public bool HasProperty(string name) => m_Props.Has(Shader.PropertyToID(name));
        public bool HasProperty(int nameID) => m_Props.Has(nameID);
        public void SetFloat(string name, float value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => m_Props.Set(nameID, value);
        public float GetFloat(string name) => m_Props.Get<float>(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => m_Props.Get<float>(nameID);
        public void SetInt(string name, int value) => SetFloat(name, value);
        public void SetInt(int nameID, int value) => SetFloat(nameID, value);
        public int GetInt(string name) => (int)GetFloat(name);
        public int GetInt(int nameID) => (int)GetFloat(nameID);
        public void SetColor(string name, Color value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => m_Props.Set(nameID, value);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => m_Props.Has(nameID) ? m_Props.Get<Color>(nameID) : nameID == s_Color ? Color.white : default;
        public void SetVector(string name, Vector4 value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetVector(int nameID, Vector4 value) => m_Props.Set(nameID, value);
        public Vector4 GetVector(string name) => m_Props.Get<Vector4>(Shader.PropertyToID(name));
        public Vector4 GetVector(int nameID) => m_Props.Get<Vector4>(nameID);
        public void SetTexture(string name, Texture value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) => m_Props.Set(nameID, value);
        public Texture GetTexture(string name) => m_Props.Get<Texture>(Shader.PropertyToID(name));
        public Texture GetTexture(int nameID) => m_Props.Get<Texture>(nameID);
        public void SetMatrix(string name, Matrix4x4 value) => m_Props.Set(Shader.PropertyToID(name), value);
        public Matrix4x4 GetMatrix(string name) => m_Props.Get<Matrix4x4>(Shader.PropertyToID(name));
        public void CopyPropertiesFromMaterial(Material mat) { m_Props.CopyFrom(mat.m_Props); m_Keywords.Clear(); m_Keywords.UnionWith(mat.m_Keywords); }
        public bool SetPass(int pass) => true;
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly PropertyStore m_Props = new PropertyStore();
        public bool isEmpty => m_Props.IsEmpty;
        public void Clear() => m_Props.Clear();
        public void SetFloat(string name, float value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => m_Props.Set(nameID, value);
        public float GetFloat(string name) => m_Props.Get<float>(Shader.PropertyToID(name));
        public void SetColor(string name, Color value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => m_Props.Set(nameID, value);
        public Color GetColor(string name) => m_Props.Get<Color>(Shader.PropertyToID(name));
        public void SetVector(string name, Vector4 value) => m_Props.Set(Shader.PropertyToID(name), value);
        public Vector4 GetVector(string name) => m_Props.Get<Vector4>(Shader.PropertyToID(name));
        public void SetTexture(string name, Texture value) => m_Props.Set(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) => m_Props.Set(nameID, value);
        public Texture GetTexture(string name) => m_Props.Get<Texture>(Shader.PropertyToID(name));
        public Texture GetTexture(int nameID) => m_Props.Get<Texture>(nameID);
    }
}
