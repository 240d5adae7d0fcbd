// Stand-in for the Unity engine: UnityEngine.UI.Text and TextAnchor. Lays characters out on a fixed grid (no font rasterising): a wide
// character is fontSize across, any other half of that; a line is fontSize x lineSpacing high.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        static readonly Regex s_Tags = new Regex(@"</?(b|i|size|color|material|quad)(=[^>]*)?>");
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] bool m_RichText = true;

        public virtual string text
        {
            get { return m_Text; }
            set { var v = value ?? string.Empty; if (m_Text != v) { m_Text = v; SetVerticesDirty(); SetLayoutDirty(); } }
        }
        public Font font { get { return m_Font; } set { if (m_Font != value) { m_Font = value; SetAllDirty(); } } }
        public int fontSize { get { return m_FontSize; } set { if (m_FontSize != value) { m_FontSize = value; SetVerticesDirty(); SetLayoutDirty(); } } }
        public TextAnchor alignment { get { return m_Alignment; } set { if (m_Alignment != value) { m_Alignment = value; SetVerticesDirty(); } } }
        public bool supportRichText { get { return m_RichText; } set { if (m_RichText != value) { m_RichText = value; SetVerticesDirty(); SetLayoutDirty(); } } }

        /// <summary>Called when the font's texture was rebuilt: the mesh is built again.</summary>
        public void FontTextureChanged() { if (IsActive()) { SetVerticesDirty(); SetLayoutDirty(); } }

        /// <summary>
        /// Lines never wrap to the rect's width, unlike Unity's Text, which wraps by default.
        /// </summary>
        string[] Lines() { return (m_RichText ? s_Tags.Replace(m_Text, "") : m_Text).Replace("\r", "").Split('\n'); }
        float CharWidth(char c) { return c >= '\u1100' ? m_FontSize : m_FontSize * 0.5f; }
        float LineWidth(string line) { float w = 0f; foreach (char c in line) w += CharWidth(c); return w; }
        float LineHeight { get { return m_FontSize * m_LineSpacing; } }

        public virtual float preferredWidth { get { float w = 0f; foreach (var l in Lines()) w = Mathf.Max(w, LineWidth(l)); return w; } }
        public virtual float preferredHeight { get { return Lines().Length * LineHeight; } }

        /// <summary>One quad per visible character, lines placed by the alignment inside the rect.</summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // Quads are built even with no font set, unlike Unity's Text, which draws nothing
            // then.
            vh.Clear();
            var r = rectTransform != null ? rectTransform.rect : default(Rect);
            var lines = Lines();
            int a = (int)m_Alignment, col = a % 3, row = a / 3;
            float y = r.yMax - (r.height - lines.Length * LineHeight) * row * 0.5f;
            foreach (var line in lines)
            {
                float x = r.xMin + (r.width - LineWidth(line)) * col * 0.5f;
                foreach (char c in line)
                {
                    float w = CharWidth(c);
                    if (!char.IsWhiteSpace(c)) AddQuad(vh, new Rect(x, y - m_FontSize, w, m_FontSize), color, new Vector4(0f, 0f, 1f, 1f));
                    x += w;
                }
                y -= LineHeight;
            }
        }
    }
}
