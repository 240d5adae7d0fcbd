// Stand-in for the Unity engine: Renderer components and MeshFilter (values held, nothing drawn).

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        bool m_Instanced;
        readonly PropertyStore m_Block = new PropertyStore();
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; m_Instanced = false; } }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = false; } }

        /// <summary>This renderer's own copies of its materials, made on first use (a default material when none is set).</summary>
        public Material material
        {
            get { Instance(); return m_Materials[0]; }
            set => sharedMaterial = value;
        }
        void Instance()
        {
            if (m_Materials.Length == 0) m_Materials = new[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } };
            if (m_Instanced) return;
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            m_Instanced = true;
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest) => dest.m_Props.CopyFrom(m_Block);
    }

    public class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component { }
}
