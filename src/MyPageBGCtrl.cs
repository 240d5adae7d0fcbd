/*
 * Shows the my-page background and fades it in and out through its CanvasGroup. Awake loads the
 * day image into slot 0 and then the night image into slot 1, and sets isLoadedBackground only
 * when both are in. LoadBackground puts an event image in slot 2 and suspends the time switch
 * until ReturnNormalBackground is called. Each frame, Update moves the fade alpha toward the
 * requested side, then picks day or night by the hour, cross-fading the night image during the
 * first second of each switch hour. OpenRq and CloseRq start fades, and IsOpen and IsClose report
 * when they have finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyPageBGCtrl : MonoBehaviour
{
    private enum MyPageTimespan
    {
        hiru,
        yoru,
        chara_event,
    }

    private MyPageTimespan m_MyPageTimeSpan;
    [SerializeField]
    private Image[] m_BackImage;
    private CanvasGroup m_CanvasGroup;
    private bool m_OpenRq = false;
    private bool m_CloseRq = false;
    private float m_alpha = 1.0f;
    /// <summary>
    /// Holds the night image tint. Only its alpha is changed, and Update writes it to slot 1 every
    /// frame.
    /// </summary>
    private Color m_Back02Color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    //フェード速度（１秒あたりのフェード量）
    private const float FADE_PER_SEC = 1.0f;

    // <!-- GUIオブジェクトの初期化
    public bool isLoadedBackground { get; private set; }
    private bool isCharaEvent { get; set; }

    void OnDestroy()
    {
        for (int i = 0; i < m_BackImage.Length; i++)
        {
            if (m_BackImage[i] != null)
            {
                MemUtil.SafeDestroyImage(ref m_BackImage[i]);
            }
        }
    }

    void Awake()
    {
        isLoadedBackground = false;
        isCharaEvent = false;

        // The event image stays hidden until LoadBackground supplies one.
        m_BackImage[2].gameObject.SetActive(false);

        m_CanvasGroup = GetComponent<CanvasGroup>();

        ResourceUtil.LoadBackground(OutGameConst.mypageBackground_hiru, (sprite) =>
        {
            m_BackImage[0].sprite = sprite;
            m_BackImage[0].gameObject.SetActive(false);

            // The night load starts inside the day callback, so the two loads finish in order and
            // the flag waits for both.
            ResourceUtil.LoadBackground(OutGameConst.mypageBackground_yoru, (sprite2) =>
            {
                m_BackImage[1].sprite = sprite2;
                m_BackImage[1].gameObject.SetActive(false);
                isLoadedBackground = true;
            });
        });
    }
    // --!>

    public void LoadBackground(string bg_id)
    {
        // The flag stays false until the event sprite arrives. Setting isCharaEvent first stops
        // Update from turning the day and night images back on in the meantime.
        isLoadedBackground = false;
        isCharaEvent = true;

        ResourceUtil.LoadBackground(bg_id, (sprite) =>
        {
            m_BackImage[0].gameObject.SetActive(false);
            m_BackImage[1].gameObject.SetActive(false);
            m_BackImage[2].sprite = sprite;
            m_BackImage[2].gameObject.SetActive(true);
            isLoadedBackground = true;
        });
    }

    public void ReturnNormalBackground()
    {
        isCharaEvent = false;
        // The flag is set at once, with no load, because the day and night sprites come from
        // Awake.
        isLoadedBackground = true;
        m_BackImage[2].gameObject.SetActive(false);
    }

    void Update()
    {
        if (m_OpenRq)
        {
            // OpenRq and CloseRq clear each other, so only one of these blocks runs. At one unit
            // per second, a full fade takes about one second; for example, 0.5 s of frames moves
            // alpha from 0 to 0.5.
            m_alpha += 1.0f * FADE_PER_SEC * Time.smoothDeltaTime;
            if (m_alpha >= 1.0f)
            {
                m_alpha = 1.0f;
                m_OpenRq = false;
            }
        }

        if (m_CloseRq)
        {
            m_alpha -= 1.0f * FADE_PER_SEC * Time.smoothDeltaTime;
            if (m_alpha <= 0.0f)
            {
                m_alpha = 0.0f;
                m_CloseRq = false;
            }
        }

        // The alpha is applied every frame, even when no fade is running.
        m_CanvasGroup.alpha = m_alpha;

        // While an event background shows, the time switch is skipped.
        if(isCharaEvent)
        {
            return;
        }

        // <!-- 背景切り替え
        var now = TimeUtil.GetNowDateTimeForSv();

        // 昼に切り替わる時刻の00分00秒～1秒の間
        if (now.Hour == OutGameConst.gozen1.Hours &&
            now.Minute == 0 &&
            now.Second == 0)
        {
            m_BackImage[0].gameObject.SetActive(true);
            m_BackImage[1].gameObject.SetActive(true);

            // 1000 - ミリ秒 / 1000（ミリ秒）
            float alpha = (1.0f - (float)now.Millisecond / 1000f);
            m_Back02Color.a = alpha;
        }
        // 夜に切り替わる時刻の00分00秒～1秒の間
        else if (
            now.Hour == OutGameConst.yoru1.Hours &&
            now.Minute == 0 &&
            now.Second == 0)
        {
            m_BackImage[0].gameObject.SetActive(true);
            m_BackImage[1].gameObject.SetActive(true);

            // This is the reverse ramp: 250 ms gives 0.25, so the night image rises to full alpha
            // over the second.
            float alpha = ((float)now.Millisecond / 1000f);
            m_Back02Color.a = alpha;
        }
        // 朝と昼
        else if (now.Hour >= OutGameConst.gozen1.Hours && now.Hour < OutGameConst.yoru1.Hours)
        {
            m_BackImage[0].gameObject.SetActive(true);
            m_BackImage[1].gameObject.SetActive(false);
        }
        // 夜
        else
        {
            m_BackImage[0].gameObject.SetActive(false);
            m_BackImage[1].gameObject.SetActive(true);
            m_Back02Color.a = 1.0f;
        }

        // Outside the fade seconds the night image is shown at full alpha during the night.
        m_BackImage[1].color = m_Back02Color;
        // --!> 背景切り替え
    }

    public void OpenRq()
    {
        m_OpenRq = true;
        m_CloseRq = false;
    }

    public bool IsOpen()
    {
        return (m_alpha >= 1.0f) ? true : false;
    }

    public void CloseRq()
    {
        m_OpenRq = false;
        m_CloseRq = true;
    }

    public bool IsClose()
    {
        return (m_alpha <= 0.0f) ? true : false;
    }
}
