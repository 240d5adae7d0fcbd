/*
 * Scene component that publishes itself as SA.m_CommonCanvasCtrl on Awake. Other code reaches the
 * shared overlay canvas, header and debug parents, input effect, touch mask and two ImageFadeCtrl
 * fades through it. The 2D fade wrappers either start an animated fade from a set starting state
 * or jump straight to a state, and fade speeds can be set per direction or reset to 2 per second.
 */
using UnityEngine;

public class CommonCanvasCtrl : MonoBehaviour {

    #region - Инспектор поля
    [SerializeField]  
    private Canvas      m_OverlayCanvas;        // レンダリングモードOverlayのキャンバス
    [SerializeField]
    private Transform   m_HeaderParent;
    [SerializeField]    
    private ImageFadeCtrl m_Fade3D;
    [SerializeField]
    private ImageFadeCtrl m_Fade2D;
    [SerializeField]
    private Transform   m_InputEffect;
    [SerializeField]
    private Transform   m_DebugParent;
    [SerializeField]
    private GameObject  m_TouchMask;
    [SerializeField]
    private ImageFadeCtrl[] m_IphoneXBackgrounds;
    [SerializeField]
    private RectTransform m_TipsLoadingCharacterRectTransform;
    #endregion - Инспектор поля

    void Awake()
    {
        // Assigned on Awake, so SA.m_CommonCanvasCtrl is not usable before this object has awoken.
        SA.m_CommonCanvasCtrl = this;
    }

    public Transform GetHeaderParent()
    {
        return m_HeaderParent;
    }

    public Transform DebugMenuParent()
    {
        return m_DebugParent;
    }

    public Canvas GetOverlayCanvas()
    {
        return m_OverlayCanvas;
    }

    public void Fade3DIn()
    {
        m_Fade3D.FadeIn();
    }
    public void Fade3DOut()
    {
        m_Fade3D.FadeOut();
    }

    public void Fade2DIn()
    {
        // Forces the faded-out state first, so the fade-in runs from that state rather than from
        // wherever an earlier fade stopped; Fade2DOut does the mirror image.
        m_Fade2D.StateFadeOut();
        m_Fade2D.FadeIn();
    }

    public bool IsFade2DIn()
    {
        return m_Fade2D.IsFadeIn();
    }

    public bool IsFade2DOut()
    {
        return m_Fade2D.IsFadeOut();
    }

    public void SetFade2DIn()
    {
        m_Fade2D.StateFadeIn();
    }

    public void Fade2DOut()
    {
        m_Fade2D.StateFadeIn();
        m_Fade2D.FadeOut();
    }

    public void SetFade2DOut()
    {
        m_Fade2D.StateFadeOut();
    }

    public bool IsFade()
    {
        return m_Fade2D.IsFade();
    }

    public void SetFade2DColor(float a_r, float a_g, float a_b)
    {
        m_Fade2D.SetColor(a_r, a_g, a_b);
    }

    public void ResetFade2DPerSeconds()
    {
        // Restores the rate of 2.0 per second for both the fade-out and fade-in directions.
        SetFade2DPerSeconds(2.0f, 2.0f);
    }

    public void SetFade2DPerSeconds(float a_fadeout_per_sec, float a_fadein_per_sec)
    {
        m_Fade2D.SetFadeOutPerSec(a_fadeout_per_sec);
        m_Fade2D.SetFadeInPerSec(a_fadein_per_sec);
    }

    public void SetActiveInputEffect(bool isActive)
    {
        m_InputEffect.gameObject.SetActive(isActive);
    }

    public void SetActiveTouchMask(bool isActive)
    {
        m_TouchMask.gameObject.SetActive(isActive);
    }
}
