/*
 * Drives a full-screen overlay with a left-to-right two-colour gradient. Each side's colour is
 * animated by its own BattleEventObjectColor, which writes back through SetColorLeft or
 * SetColorRight, so the animation advances only when a caller runs UpdateManual. Every colour
 * change ends in SetColorAfter, which hides the overlay object when it would show nothing. Blend
 * swaps the material on the gradient's Image, and the chosen material affects that hide rule.
 */
using UnityEngine;

public class BattleUIScreenFade : MonoBehaviour
{
    //--------------------------------------
    // メンバ変数
    //--------------------------------------
    [SerializeField] private UiGradation2D m_Image;
    /// <summary>
    /// Indexed by BattleDefine.BLEND cast to int, so the element order follows that enum.
    /// </summary>
    [SerializeField] private Material[] m_BlendMaterials;

    private UnityEngine.UI.Image m_MaterialImage;

    private BattleEventObjectColor m_ColorObjLeft;
    private BattleEventObjectColor m_ColorObjRight;

    //--------------------------------------
    // メンバ関数
    //--------------------------------------
    // 初期化
    private void Start()
    {
        m_ColorObjLeft = new BattleEventObjectColor();
        m_ColorObjRight = new BattleEventObjectColor();

        // Each colour object starts from the gradient's current colour and reports changes through
        // the matching setter.
        m_ColorObjLeft.Init(SetColorLeft, m_Image.ColorLeft);
        m_ColorObjRight.Init(SetColorRight, m_Image.ColorRight);
        m_MaterialImage = m_Image.GetComponent<UnityEngine.UI.Image>();
        // Applies the hide rule to the starting colours.
        SetColorAfter();
    }

    // 手動で更新する
    public void UpdateManual(float deltTime)
    {
        m_ColorObjLeft.UpdateManual(deltTime);
        m_ColorObjRight.UpdateManual(deltTime);
    }

    // ブレンドを変更する
    public void Blend(BattleDefine.BLEND type)
    {
        // type must be a valid index into m_BlendMaterials; the hide rule in SetColorAfter reads
        // the material but is not re-run here, so a new blend takes effect on visibility only at
        // the next colour change.
        m_MaterialImage.material = m_BlendMaterials[(int)type];
    }

    // 左の色を設定
    private void SetColorLeft(Color val)
    {
        m_Image.ColorLeft = val;
        SetColorAfter();
    }

    // 右の色を設定
    private void SetColorRight(Color val)
    {
        m_Image.ColorRight = val;
        SetColorAfter();
    }

    // 色を設定
    public void SetColor(Color colorLeft, Color colorRight)
    {
        m_Image.ColorLeft = colorLeft;
        m_Image.ColorRight = colorRight;
        SetColorAfter();
    }

    // 色を設定後の処理
    public void SetColorAfter()
    {
        // 透明なら非アクティブにする
        bool isOffActive = (m_Image.ColorLeft.a <= 0 && m_Image.ColorRight.a <= 0) || (m_Image.ColorLeft.r + m_Image.ColorLeft.g + m_Image.ColorLeft.b <= 0 && m_Image.ColorRight.r + m_Image.ColorRight.g + m_Image.ColorRight.b <= 0 && m_BlendMaterials.Length > 1 && m_MaterialImage.material == m_BlendMaterials[1]);
        // Hidden when both alphas are 0 or less, or when both sides are black while
        // m_BlendMaterials[1] is the active material; for example, left and right both (0,0,0,1)
        // under material 1 hide it. SetActive is called only when the state actually differs.
        if (m_Image.gameObject.activeSelf != !isOffActive)
        {
            m_Image.gameObject.SetActive(!isOffActive);
        }
    }

    // 色をアップデートする
    public void ColorToUpdate(Color colorLeft, Color colorRight, float time)
    {
        m_ColorObjLeft.ColorToUpdate(colorLeft, time, 1f);
        m_ColorObjRight.ColorToUpdate(colorRight, time, 1f);
    }

    // リセットする
    public void Reset()
    {
        // 透明に戻す
        m_ColorObjLeft.ColorToUpdate(Color.clear, 0.00f, 1.00f);
        m_ColorObjRight.ColorToUpdate(Color.clear, 0.00f, 1.00f);
    }
}
