/*
 * A mesh effect that reveals a UI Text one character at a time with a fade, recolors ranges of
 * characters and draws an outline. Initialize clears the state and hides the text, SetText and
 * SetColor fill it, StartSending begins the animation, and EndSending shows the rest quickly.
 * While animating, Update dirties the text every frame, which triggers ModifyMesh. ModifyMesh
 * keeps finished characters, fades a window of up to 64 characters, drops later characters,
 * applies gradation and outline, and advances the alphas. The state then moves from animating to
 * ending and stays in END_LOOP.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;// Listを使用するのに必要

public class TextAlphaSendCtrl : BaseMeshEffect {
    #region ANIM_STATE

    /// <summary>
    /// 初期値
    /// 流し込み前
    /// </summary>
    public const int STATE_OPEN_WAIT = 0;
    /// <summary>
    /// アニメーション中
    /// </summary>
    public const int STATE_ANIMATE = 1;
    /// <summary>
    /// 終了前
    /// </summary>
    public const int STATE_END = 2;
    /// <summary>
    /// アニメーション終わり
    /// </summary>
    public const int STATE_END_LOOP = 3;

    #endregion

    #region ParametersInspector

    public int AnimationState
    {
        get { return m_State; }
    }

    [SerializeField]
    int m_State;

    /// <summary>
    /// A character starts to fade only once the character before it is ahead by this much alpha, so
    /// 0.2 staggers neighbouring characters.
    /// </summary>
    [SerializeField]
    float m_PreTextAlphaBuffer = 0.2f;

    public void SetPreTextAlphaBuffer(float buffer)
    {
        m_PreTextAlphaBuffer = buffer;
    }

    /// <summary>
    /// This divides the frame time in UpdateAlpha, so larger values fade more slowly.
    /// </summary>
    [SerializeField]
    float m_FadeSec = 0.5f;

    public void SetAlphaPower(float fadePerSec)
    {
        // The value becomes the divisor m_FadeSec, so 0.25 fades twice as fast as the default of
        // 0.5.
        this.m_FadeSec = fadePerSec;
    }

    [SerializeField]
    UnityEngine.UI.Text m_Text;

    /// <summary>
    /// 1文字あたりの頂点数
    /// </summary>
    const int TEXT_VERTEX_CNT = 6;

    /// <summary>
    /// 一度に表示する最大の文字数
    /// </summary>
    const int ANIM_TEXT_RANGE = 64;
    /// <summary>
    /// Index of the oldest character still inside the fade window; characters before it are drawn
    /// with their own vertex alpha.
    /// </summary>
    int m_CurrentAnimTextCnt;
    /// <summary>
    /// Set by EndSending, so the whole text shows at once.
    /// </summary>
    bool m_IsViewAll;
    /// <summary>
    /// 色のパラメータ
    /// </summary>
    public class TextColorParameter
    {
        Color32 m_BaseColor;
        Color32 m_OutlineColor;
        Color32 m_GradationColor;

        public int m_StartIndex { get; private set; }

        public int m_EndIndex { get; private set; }

        public bool HasBaseColor { get; private set; }
        public Color32 BaseColor() { return this.m_BaseColor; }

        public bool HasOutlineColor { get; private set; }
        public Color32 OutlineColor() { return this.m_OutlineColor; }

        public bool HasGradationColor { get; private set; }
        public Color32 GradationColor() { return this.m_GradationColor; }

        /// <summary>
        /// Start and end are inclusive 1-based character numbers, so (1, 3) covers the first three
        /// characters. A string that ColorUtility cannot parse leaves the matching Has flag false,
        /// and that color is then not applied.
        /// </summary>
        public TextColorParameter(int startIdx, int endIdx, 
            string baseColorCode, string outlineColorCode, string gradationColorCode)
        {
            this.m_StartIndex = startIdx;
            this.m_EndIndex = endIdx;

            Color color;

            this.HasBaseColor = ColorUtility.TryParseHtmlString(baseColorCode, out color);
            if (this.HasBaseColor)
            {
                this.m_BaseColor = color;
            }

            this.HasOutlineColor = ColorUtility.TryParseHtmlString(outlineColorCode, out color);
            if (this.HasOutlineColor)
            {
                this.m_OutlineColor = color;
            }

            this.HasGradationColor = ColorUtility.TryParseHtmlString(gradationColorCode, out color);
            if (this.HasGradationColor)
            {
                this.m_GradationColor = color;
            }
        }
    }
    /// <summary>
    /// Ranges added by SetColor; only Initialize clears them.
    /// </summary>
    List<TextColorParameter> m_ColorList = new List<TextColorParameter>();
    #endregion

    #region OutLine
    /// <summary>
    /// アウトラインの色を変更(デフォルトは赤、再生中も変更可能)
    /// </summary>
    [SerializeField]
    Color32 m_OutlineColor = new Color32(0xFF, 0, 0, 0xFF);
    /// <summary>
    /// アウトラインの色を変更(デフォルトは赤、再生中も変更可能)
    /// </summary>
    public Color32 Color
    {
        get { return m_OutlineColor; }
        set
        {
            m_OutlineColor = value;
            // Marking the vertices dirty makes ModifyMesh rebuild the outline with the new color.
            if (graphic != null) graphic.SetVerticesDirty();
        }
    }

    /// <summary>
    /// アウトラインを何倍にするか(デフォルトは4、再生中も変更可能)
    /// </summary>
    [SerializeField]
    float m_OutlineRadius = 4.0f;

    /// <summary>
    /// アウトラインを掛けるか(デフォルトはTrue、再生中も変更可能)
    /// </summary>
    [SerializeField]
    bool m_OutlineOn = true;

    #endregion

    #region Vertices
    /// <summary>
    /// 頂点のパラメータ
    /// </summary>
    List<UIVertex> m_MeshInputVertexs = new List<UIVertex>();

    /// <summary>
    /// 頂点のパラメータ
    /// </summary>
    List<UIVertex> m_MeshOutputVertexs = new List<UIVertex>();
    #endregion

    #region Outline
    /// <summary>
    /// アウトライン用
    /// </summary>
    List<UIVertex> m_OutlineVertexs = new List<UIVertex>();
    #endregion

    /// <summary>
    /// A ring buffer of per-character alpha indexed by character number modulo 64, so slot 3 serves
    /// characters 3, 67, 131 and so on.
    /// </summary>
    float[] m_Alpha = new float[ANIM_TEXT_RANGE];

    /// <summary>
    /// 1つ1つのテキストが１文字ずつ表示してくやつのコントローラー
    /// </summary>

    // 毎回、初期化呼び出し推奨
    public void Initialize() {
        // Call this before every new text: it moves the window back to the first character, zeroes
        // every slot and drops the earlier color ranges.
        m_State = STATE_OPEN_WAIT;
        m_CurrentAnimTextCnt = 0;
        m_IsViewAll = false;
        m_MeshInputVertexs.Clear();
        m_MeshOutputVertexs.Clear();
        m_OutlineVertexs.Clear();
        m_ColorList.Clear();
        for (int i = 0; i < ANIM_TEXT_RANGE; ++i) {
            m_Alpha[i] = 0f;
        }
        m_Text.SetAllDirty();
        // The text stays disabled until StartSending or EndSending, and Update also keeps it
        // disabled while waiting.
        m_Text.enabled = false;

    }

    public void SetText(string text) {
        m_Text.text = text;
    }

    public void SetColor(TextColorParameter textColor) {
        m_ColorList.Add(textColor);
    }

    public void StartSending() {
        m_State = STATE_ANIMATE;
        m_Text.enabled = true;
    }

    public void EndSending() {
        // This also sets the animating state, so it works without a prior StartSending.
        m_State = STATE_ANIMATE;
        m_IsViewAll = true;
        m_Text.enabled = true;
        // With every slot at 1, each rebuild moves the window forward by up to 64 characters, so
        // the remaining text appears within a few frames.
        for (int i = 0; i < ANIM_TEXT_RANGE; ++i) {
            m_Alpha[i] = 1;
        }
    }

    // 頂点をシェーダーに渡すときに使用する関数
    public override void ModifyMesh(VertexHelper helper) {
        if (!IsActive()) return;

        m_MeshInputVertexs.Clear();
        m_MeshOutputVertexs.Clear();

        //頂点の情報を取得
        helper.GetUIVertexStream(m_MeshInputVertexs);
        //ベクタ情報が0になおっている場合は脱出
        if (m_MeshInputVertexs.Count <= 0)
        {
            return;
        }

        //現在処理がおわっている文字列同士の頂点数
        int startCnt = m_CurrentAnimTextCnt*6;
        // A window start beyond the last vertex means every character has finished.
        if (startCnt >= m_MeshInputVertexs.Count)
        {
            m_State = STATE_END;
        }
        
        //アニメーションしてる文字列同士の頂点数
        int endCnt = (m_CurrentAnimTextCnt+ ANIM_TEXT_RANGE  - 1) * 6;
        // In the waiting and final states the window is not shrunk and the state is left alone.
        bool isOkLoop = false;
        if (m_State == STATE_OPEN_WAIT)
        {
            isOkLoop = true;
        }
        else if(m_State == STATE_END_LOOP)
        {
            isOkLoop = true;
        }
        while (false == isOkLoop)
        {
            // Pulls endCnt back one character at a time until it points at an existing character.
            // With 10 characters (60 vertices) and a window start of 0, endCnt drops from 378 to
            // 54.
            if (endCnt >= m_MeshInputVertexs.Count)
            {
                endCnt -= 6;
            }
            else
            {
                // When the window has shrunk to its start character, the last character has been
                // reached and the animation ends.
                if (startCnt == endCnt)
                {
                    m_State = STATE_END;
                    break;
                }
                else
                {
                    isOkLoop = true;
                }
            }
        }

        //アニメーション終了していた場合等音
        for (int i = 0; i < startCnt; ++i)
        {
            m_MeshOutputVertexs.Add(m_MeshInputVertexs[i]);
        }
        //今見えているテキストのスタート地点からのテキスト
        for (int i = startCnt; i < endCnt + 6; ++i)
        {
            // This guards the states that skip the shrinking loop, where endCnt can lie past the
            // end of the text.
            if (i >= m_MeshInputVertexs.Count)
            {
                break;
            }
            int colorCnt = ((i / 6) % (ANIM_TEXT_RANGE));
            UIVertex vertex = m_MeshInputVertexs[i];
            // The vertex alpha is replaced, not scaled, by the slot alpha: 0.5 gives (byte)127.5,
            // which is 127.
            vertex.color.a = (byte)(255 * m_Alpha[colorCnt]);
            m_MeshOutputVertexs.Add(vertex);
        }

        // これやらないとかかない
        helper.Clear();
        // Rebuilds the mesh from the output stream with one triangle per three vertices, so
        // characters after the window are left out and not drawn.
        for (int i = 0; i < m_MeshOutputVertexs.Count; i += 3) {
            for (int j = i; j < i + 3; j++) {
                helper.AddVert(m_MeshOutputVertexs[j]);
            }
            helper.AddTriangle(i, i + 1, i + 2);
        }
        UpdateGradation(helper);

        UpdateOutline(helper);

        // The alphas advance once per mesh rebuild, and Update requests a rebuild every frame
        // while animating.
        UpdateAlpha(m_MeshInputVertexs.Count);
    }
    private void UpdateGradation(VertexHelper helper) {
        if (m_ColorList.Count> 0)
        {
            UIVertex vertex = new UIVertex();
            for (int i = 0; i < helper.currentVertCount; ++i)
            {
                // The 1-based character number, matched against the inclusive color ranges.
                int textCnt = ((i / 6) + 1);
                // Every matching range is applied in turn, so overlapping ranges multiply their
                // colors together.
                for (int j = 0; j < m_ColorList.Count; ++j)
                {
                    if (m_ColorList[j].m_StartIndex <= textCnt
                        && textCnt <= m_ColorList[j].m_EndIndex)
                    {
                        helper.PopulateUIVertex(ref vertex, i);
                        // Of each character's six stream vertices, indices 0, 1 and 5 take the
                        // base color, and 2, 3 and 4 take the gradation color.
                        if (i % 6 == 0 || i % 6 == 1
                            || i % 6 == 5)
                        {
                            //テキストの頂点作る時間1の上
                            vertex.color = GetColorBase(vertex.color, j);
                        }
                        else
                        {
                            vertex.color = GetColorGradation(vertex.color, j);
                        }
                        helper.SetUIVertex(vertex, i);
                    }
                }
            }
        }
    }

    public Color32 GetColorBase(Color32 baseColor, int colorIdx)
    {
        if(true == this.m_ColorList[colorIdx].HasBaseColor)
        {
            return MulColor(baseColor, this.m_ColorList[colorIdx].BaseColor());
        }
        //今のままのテキストの色
        return baseColor;
    }
    /// <summary>
    /// Falls back to the base color when the range has no gradation color, so a range that has only
    /// a base color tints the character evenly.
    /// </summary>
    public Color32 GetColorGradation(Color32 baseColor, int colorIdx)
    {
        if (true == this.m_ColorList[colorIdx].HasGradationColor)
        {
            return MulColor(baseColor, this.m_ColorList[colorIdx].GradationColor());
        }
        else if(true == this.m_ColorList[colorIdx].HasBaseColor)
        {
            return MulColor(baseColor, this.m_ColorList[colorIdx].BaseColor());
        }
        //今のままのテキストの色
        return baseColor;
    }
    /// <summary>
    /// A channel-wise product scaled to 0–255 that keeps Color1's alpha. For example, 200 times 128
    /// gives 25600, and 25600 / 255 is 100 with integer division.
    /// </summary>
    public Color32 MulColor(Color32 Color1, Color32 Color2)
    {
        Color1.r = (byte)(Color1.r * Color2.r / 255);
        Color1.g = (byte)(Color1.g * Color2.g / 255);
        Color1.b = (byte)(Color1.b * Color2.b / 255);
        return Color1;
    }

    private void UpdateOutline(VertexHelper helper) {
        if (m_OutlineOn) {
            m_OutlineVertexs.Clear();
            // アウトライン用の入れ物をまず用意
            var allVertCnt = helper.currentVertCount;
            m_OutlineVertexs.Capacity = helper.currentVertCount;
            // 文字列の数だけポリゴンを用意
            for (int i = 0; i < helper.currentVertCount; ++i) {
                UIVertex Vertexola_ = new UIVertex();
                helper.PopulateUIVertex(ref Vertexola_, i);
                m_OutlineVertexs.Add(Vertexola_);
            }
            // アウトライン用の入れ物に色々な角度からぼかすポリゴンを追加
            ModifyMesh(ref m_OutlineVertexs);
            // The first block now holds an outline copy and the unshifted text lands in the last
            // block, so the text is drawn over every outline. The first block already has
            // triangles from ModifyMesh, so only the appended blocks get new ones, two per
            // character.
            for (int i = 0; i < m_OutlineVertexs.Count; ++i) {
                UIVertex Vertexola_ = m_OutlineVertexs[i];
                // 描きたい場所だけSetUIVertexで、他はAddVertで入れ物に追加
                if (i < helper.currentVertCount) {
                    helper.SetUIVertex(Vertexola_, i);
                }
                else {
                    helper.AddVert(Vertexola_);
                }
            }
            // 孤立した頂点だらけなので、三角形に再設定
            for (int i = allVertCnt / 6; i < m_OutlineVertexs.Count / 6; ++i) {
                // ポリゴン1
                helper.AddTriangle(i * 6 + 0, i * 6 + 1, i * 6 + 2);
                // ポリゴン 2
                helper.AddTriangle(i * 6 + 3, i * 6 + 4, i * 6 + 5);
            }
        }
    }

    /// <summary>
    /// アウトラインを実際に作っている関数
    /// </summary>
    /// <param name="verts">ShadeMeshだとここに元のテキストの頂点情報が入っている</param>
    public void ModifyMesh(ref List<UIVertex> verts) {
        if (!IsActive()) return;

        // アウトラインの太さを算出
        // 半径からアウトラインを書くピクセル数を算出
        var CntOutline = 0;
        // Counts the lattice points inside the circle, including the centre; radius 4 gives 49.
        for (int nloop_y = (int)(-m_OutlineRadius) ; nloop_y <= (int)(m_OutlineRadius); ++nloop_y) {
            for (int nloop_x = (int)(-m_OutlineRadius); nloop_x <= (int)(m_OutlineRadius); ++nloop_x) {
                // 円を書いているだけで三平方の定理
                if (nloop_x * nloop_x + nloop_y * nloop_y > m_OutlineRadius * m_OutlineRadius) continue;
                CntOutline++;
            }
        }
        
        // 今の文字数からアウトラインポリゴンの配列数を算出
        var OneTextCnt = verts.Count / 6;
        // The final size is one block per offset plus the original text, which is exactly Count
        // times CntOutline, so capacity is reserved once.
        var AllTextCnt = verts.Count * CntOutline;
        // 頂点情報確保
        if (verts.Capacity < AllTextCnt) {
            verts.Capacity = AllTextCnt;
        }

        var nBaseNum = verts.Count;
        var nCnt = 0;
        for (int nloop_y = (int)(-m_OutlineRadius); nloop_y <= (int)m_OutlineRadius; ++nloop_y) {
            for (int nloop_x = (int)(-m_OutlineRadius); nloop_x <= (int)m_OutlineRadius; ++nloop_x) {
                // 円を書いているだけで三平方の定理
                if (nloop_x * nloop_x + nloop_y * nloop_y > m_OutlineRadius * m_OutlineRadius || (nloop_x == 0 && nloop_y == 0)) continue;
                // The centre is skipped, so radius 4 yields 48 shifted blocks.
                ApplyShadow(verts, OneTextCnt, nBaseNum, nCnt, nloop_x, nloop_y);
                nCnt++;
            }
        }
    }

    /// <summary>
    /// コピペさせたもらいました
    /// </summary>
    /// <param name="verts"></param>
    /// <param name="allTextCnt">アウトラインの頂点の数</param>
    /// <param name="baseNum"></param>
    /// <param name="count"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    protected void ApplyShadow(List<UIVertex> verts, int allTextCnt, int baseNum, int count, float x          , float y)
    {
        UIVertex vt;
        // Each call shifts block count in place and appends an unshifted copy of it, which the
        // next call then shifts. After the last call, the original text sits unshifted in the
        // final block.
        var start = baseNum * count;
        var end = baseNum * (count + 1);
        for (int i = start; i < end; ++i) {
            // The 1-based character number within the block.
            var textCnt = ((i % baseNum) / 6) + 1;
            Color32 color = m_OutlineColor;
            // Only the first matching range that has an outline color is used, unlike gradation,
            // which applies every match.
            for (int j = 0; j < m_ColorList.Count; ++j)
            {
                if (m_ColorList[j].HasOutlineColor == false) continue;
                if (m_ColorList[j].m_StartIndex <= textCnt
                    && textCnt <= m_ColorList[j].m_EndIndex)
                {
                    color = m_ColorList[j].OutlineColor();
                    break;
                }
            }
            // 頂点数のアウトラインのポリゴン情報
            vt = verts[i];
            verts.Add(vt);
            var newV = vt.position;
            newV.x += x;
            newV.y += y;
            vt.position = newV;
            UIVertex vertex = verts[i];
            // The outline takes the character's current alpha, so it fades in along with its
            // character.
            color.a = vertex.color.a;
            vt.color = color;
            verts[i] = vt;
        }
    }

    // 文字の透明度
    /// <summary>
    /// 文字のアルファ値更新
    /// </summary>
    /// <param name="vertexCnt"></param>
    void UpdateAlpha(int vertexCnt)
    {
        // Walks all 64 slots, starting at the window's first character.
        int startCnt = m_CurrentAnimTextCnt;
        for (int c = startCnt; c < startCnt + ANIM_TEXT_RANGE; ++c)
        {
            int i = c % ANIM_TEXT_RANGE;
            var preIdx = c - 1;
            // A character after the first one waits at 0 until the character before it is ahead by
            // at least m_PreTextAlphaBuffer. The first character in the window always advances.
            if (0 <= preIdx
                && m_CurrentAnimTextCnt <= preIdx)
            {
                if (this.m_Alpha[i] <= 0.0f
                    && m_Alpha[preIdx % ANIM_TEXT_RANGE] - m_Alpha[i] < m_PreTextAlphaBuffer)
                {
                    //何もしない
                    continue;
                }
            }
            // Alpha eases toward 1.1 rather than 1, so it passes 1 in finite time. With m_FadeSec
            // at 0.5 and a 1/60-second frame, the first step from 0 is 1.1 / 30, about 0.037.
            m_Alpha[i] += (1.1f - m_Alpha[i]) * Time.smoothDeltaTime / m_FadeSec;
            
            if (m_Alpha[i] >= 1.0f)
            {
                var prevCnt = m_CurrentAnimTextCnt;
                m_CurrentAnimTextCnt++;
                // The window start stops at the last character, which is how ModifyMesh detects
                // the end.
                var maxCnt = vertexCnt / 6 - 1;
                if (m_CurrentAnimTextCnt >= maxCnt)
                {
                    m_CurrentAnimTextCnt = maxCnt;
                }
                this.m_Alpha[i] = 1;
                if (m_CurrentAnimTextCnt > prevCnt)
                {
                    // The finished character's slot passes to the character 64 on, which starts hidden
                    // unless the whole text is shown at once.
                    this.m_Alpha[prevCnt % ANIM_TEXT_RANGE] = m_IsViewAll ? 1 : 0;
                }
            }
        }
    }
    protected override void OnCanvasGroupChanged() {
        // The parent groups are gathered in Start, so this returns early before then.
        if (this.m_CanvasGroup == null)
        {
            return;
        }
        if (this.m_CanvasGroup.Length == 0)
        {
            return;
        }
        var alpha = 1.0f;
        for (int i = 0; i < m_CanvasGroup.Length; ++i)
        {
            alpha = alpha * m_CanvasGroup[i].alpha;
        }
        // Squares the combined alpha: 0.5 gives 255 * 0.25 = 63.75, which is stored as 63.
        var a = Lerp(alpha, 0.0f, 255);
        Color32 color = this.Color;
        color.a = (byte)a;
        // Setting the value through the property marks the vertices dirty, so the outline is
        // rebuilt.
        this.Color = color;
    }

    private CanvasGroup[] m_CanvasGroup;
    protected override void Start()
    {
        base.Start();
        m_CanvasGroup = GetComponentsInParent<CanvasGroup>();
    }
    protected override void OnEnable() {
        base.OnEnable();

    }

    protected override void OnTransformParentChanged() {
        // The parent groups are gathered again because a new parent can bring different
        // CanvasGroups.
        m_CanvasGroup = GetComponentsInParent<CanvasGroup>();
    }

    private void Update() {
        if (m_Text == null)
        {
            return;
        }
        // While waiting, the text is kept hidden every frame. While animating, it is dirtied every
        // frame to drive ModifyMesh. On ending, it is dirtied once more and then per-frame
        // rebuilds stop.
        if (m_State == STATE_OPEN_WAIT)
        {
            m_Text.enabled = false;
        }
        else if(m_State == STATE_ANIMATE)
        {
            //アニメーション始まったらテキスト更新
            m_Text.SetAllDirty();
        }
        else if(m_State == STATE_END)
        {
            m_Text.SetAllDirty();
            m_State = STATE_END_LOOP;
        }
    }

    private float Lerp(float r, float pS, float pE) {
        // Returns pS + (pE - pS) * r squared, a quadratic blend rather than a linear one.
        pE -= pS;
        return pE * r * r + pS;
    }
    
    public bool IsSetuped
    {
        get
        {
            // Ready means the text is set, no animation has started since Initialize, and the
            // GameObject's own active flag is on, whatever its parents' flags are.
            if (string.IsNullOrEmpty(m_Text.text)) return false;
            if (m_State != STATE_OPEN_WAIT) return false;
            return this.gameObject.activeSelf;
        }
    }
    public int VisibleCharCnt
    {
        get
        {
            return m_CurrentAnimTextCnt;
        }
    }
}
