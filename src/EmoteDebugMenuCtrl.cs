/*
 * Debug panel for an EmoteCtrl that cycles through a fixed list of local PSB files, adjusts the
 * display scale, triggers animations and flips the SVO render-mode flag. Awake registers the
 * instance in SA, replaces the serialized path list with a single entry and hides the panel. While
 * an EmoteCtrl is assigned, Update copies the playing timeline name into a label each frame.
 */
using SakashoAPI;
using UnityEngine;
using UnityEngine.UI;

public class EmoteDebugMenuCtrl : MonoBehaviour
{
    public const int RENDER_MODE_RENDER_TEX = 0;
    public const int RENDER_MODE_EMOTE_TEX = 1;

    public EmoteCtrl m_EmoteCtrl;

    [SerializeField]
    private string[] filepaths;

    [SerializeField] private Text m_TimeLineNameText;
    [SerializeField] private Text m_ResourceNameText;
    [SerializeField] private Text m_RenderModeText;

    private int m_OnViewId;
    private float m_Scale;

    private void Awake()
    {
        SA.m_EmoteDebugMenuCtrl = this;
        m_Scale = 1.0f;
        filepaths = new string[] {
            "emote_test"
        };

        // Starts at the last index so that the first OnClickLoadPSB increments and wraps to 0;
        // with one path, the index is always 0.
        m_OnViewId = filepaths.Length - 1;
        this.CloseRq();
    }

    private void Update()
    {
        if (m_EmoteCtrl == null)
        {
            return;
        }

        m_TimeLineNameText.text = m_EmoteCtrl.GetPlayingTimeLineName();
    }

    public void OnClickOpenClose()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        if (rectTransform.anchoredPosition.x >= 0.0f)
        {
            rectTransform.anchoredPosition = new Vector3(-(rectTransform.sizeDelta.x - 100), 0, 0);
        }
        else
        {
            rectTransform.anchoredPosition = new Vector3(0, 0, 0);
        }
    }

    public void OpenRq()
    {
        this.gameObject.SetActive(true);
    }

    public void CloseRq()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClickX()
    {
        this.CloseRq();
    }

    public void OnClickLoadPSB()
    {
        if (m_EmoteCtrl == null)
        {
            return;
        }

        m_OnViewId++;
        if (m_OnViewId >= filepaths.Length)
        {
            m_OnViewId = 0;
        }

        m_EmoteCtrl.LoadPSB_Local(filepaths[m_OnViewId]);

        // Index 0 gets scale 1.6 and every other index gets 0.8; the scale buttons then step from
        // that value.
        if (m_OnViewId == 0)
        {
            m_Scale = 1.6f;
            m_EmoteCtrl.SetScale(m_Scale);
        }
        else
        {
            m_Scale = 0.8f;
            m_EmoteCtrl.SetScale(m_Scale);
        }
    }


    public void OnClickScaleUp()
    {
        // Steps by 0.2 with no clamp; for example, 1.6 becomes 1.8.
        m_Scale += 0.2f;
        m_EmoteCtrl.SetScale(m_Scale);
    }

    public void OnClickScaleDown()
    {
        m_Scale -= 0.2f;
        m_EmoteCtrl.SetScale(m_Scale);
    }

    public void OnClickTouchedAnimation()
    {
        // Chooses by whole seconds since startup: even seconds play the short animation and odd
        // seconds the long one, so Time.time 4.7 gives 4 and the short one.
        if (((int)Time.time) % 2 == 0)
        {
            m_EmoteCtrl.PlaySexAppealAnimation_Short1();
        }
        else
        {
            m_EmoteCtrl.PlaySexAppealAnimation_Long();
        }
    }

    public void OnSwitchRenderMode()
    {
        // Toggles a shared SVO flag, then labels the mode: false shows emote_tex and true shows
        // render_tex.
        SVO.view_emote_by_render_rexture = !SVO.view_emote_by_render_rexture;

        if (!SVO.view_emote_by_render_rexture)
        {
            m_RenderModeText.text = "render_mode:emote_tex";
        }
        else
        {
            m_RenderModeText.text = "render_mode:render_tex";
        }
    }

    public void OnSQRun_EmoteDebug()
    {
    }
}
