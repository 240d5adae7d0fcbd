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
                // Unity's Shader.Find returns null for a name with no shader; this one never does.
                if (!s_Shaders.TryGetValue(name, out var s) || s == null) s_Shaders[name] = s = new Shader(name);
                return s;
            }
        }
        public static int PropertyToID(string name)
        {
            lock (s_Ids) { if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1; return id; }
        }
    }

    // Property values by Shader.PropertyToID id.
    internal sealed class PropertyStore
    {
        readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();
        public void Set(int id, object value) => m_Values[id] = value;
        public T Get<T>(int id) => m_Values.TryGetValue(id, out var v) && v is T t ? t : default;
        public bool Has(int id) => m_Values.ContainsKey(id);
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

        public void SetColor(int nameID, Color value) => m_Props.Set(nameID, value);
        public Color GetColor(int nameID) => m_Props.Has(nameID) ? m_Props.Get<Color>(nameID) : nameID == s_Color ? Color.white : default;
        public void SetVector(int nameID, Vector4 value) => m_Props.Set(nameID, value);
        public Vector4 GetVector(int nameID) => m_Props.Get<Vector4>(nameID);
        public void SetTexture(int nameID, Texture value) => m_Props.Set(nameID, value);
        public Texture GetTexture(int nameID) => m_Props.Get<Texture>(nameID);
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly PropertyStore m_Props = new PropertyStore();
        public Texture GetTexture(string name) => m_Props.Get<Texture>(Shader.PropertyToID(name));
    }
}
