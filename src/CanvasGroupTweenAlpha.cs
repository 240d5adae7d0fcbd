/*
 * Fades a CanvasGroup in or out on unscaled time, so the fade keeps running when timeScale is
 * zero. OpenRq or CloseRq restarts a shared ratio at 0 and sets one request flag. Update then
 * moves that ratio toward 1 each frame and maps it to alpha, rising for an open and falling for a
 * close. An open calls its optional callback when it completes. A close deactivates the GameObject
 * at the end, so the next OpenRq has to reactivate it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupTweenAlpha : MonoBehaviour {

    /// <summary>
    /// Ratio gained per unscaled second, so a fade at the default speed lasts 0.5 seconds.
    /// </summary>
    private const float FADE_SPEED = 2.0f;

    private CanvasGroup m_CanvasGroup;
    private float m_Ratio;
    private bool m_IsOpen;
    private bool m_IsOpenRq;
    private bool m_IsClose;
    private bool m_IsCloseRq;
    private Action m_CallbackFinished;
    private float m_Speed;


    private void Awake() {
        // Awake runs on the first activation, so a speed passed to SetSpeed before the object was
        // ever active is replaced here.
        m_Speed = FADE_SPEED;
        SetCanvasGroup();
    }

    private void SetCanvasGroup() {
        // The lookup is lazy because OpenRq and CloseRq can run before Awake, while the object is
        // still inactive.
        if (m_CanvasGroup == null) {
            m_CanvasGroup = GetComponent<CanvasGroup>();
        }
    }


    // ================================================== //
    // アニメーション更新
    // ================================================== //
    private void Update() {
        // OPEN
        if (m_IsOpenRq) {
            m_Ratio += Time.unscaledDeltaTime * m_Speed;
            m_Ratio = Mathf.Clamp01(m_Ratio);

            float alpha = m_Ratio;
            m_CanvasGroup.alpha = alpha;

            if (m_Ratio >= 1.0f) {
                m_IsOpen = true;
                m_IsOpenRq = false;

                // The callback is cleared after its call, so it fires once per open.
                if (m_CallbackFinished != null) {
                    m_CallbackFinished();
                    m_CallbackFinished = null;
                }
            }
        }
        // CLOSE
        else if (m_IsCloseRq) {
            m_Ratio += Time.unscaledDeltaTime * m_Speed;
            m_Ratio = Mathf.Clamp01(m_Ratio);

            float alpha = 1.0f - m_Ratio;
            m_CanvasGroup.alpha = alpha;

            if (m_Ratio >= 1.0f) {
                m_IsClose = true;
                m_IsCloseRq = false;

                // Deactivating stops Update, and IsClose stays true until the next OpenRq.
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 1は全力フェード
    /// 0.5なら半分のスピードフェード
    /// </summary>
    /// <param name="speed"></param>
    public void SetSpeed(float speed) {
        // Speed 1 takes one second per fade and 0.5 takes two, because the ratio gains speed times
        // the unscaled frame time.
        m_Speed = speed;
    }


    // ================================================== //

    public void OpenRq(Action callbackFinished = null) {
        // Repeated requests while opening or already open are ignored, but a request during a
        // close restarts the fade from alpha 0.
        if (m_IsOpenRq) {
            return;
        }
        if (m_IsOpen) {
            return;
        }

        SetCanvasGroup();

        m_Ratio = 0.0f;
        m_IsOpen = false;
        m_IsOpenRq = true;
        m_IsClose = false;
        m_IsCloseRq = false;

        const float alpha = 0.0f;
        m_CanvasGroup.alpha = alpha;

        // Activating lets Update run, and on a first activation it also runs Awake.
        gameObject.SetActive(true);

        m_CallbackFinished = callbackFinished;
    }

    public void CloseRq() {
        if (m_IsCloseRq) {
            return;
        }
        if (m_IsClose) {
            return;
        }

        SetCanvasGroup();

        // Calling this during an open abandons that open, and its stored callback is not invoked.
        m_Ratio = 0.0f;
        m_IsOpen = false;
        m_IsOpenRq = false;
        m_IsClose = false;
        m_IsCloseRq = true;

        const float alpha = 1.0f;
        m_CanvasGroup.alpha = alpha;
    }


    // ================================================== //

    public float GetRatio() {
        return m_Ratio;
    }

    public bool IsOpen() {
        return m_IsOpen;
    }

    public bool IsOpenRq() {
        return m_IsOpenRq;
    }

    public bool IsClose() {
        return m_IsClose;
    }

    public bool IsCloseRq() {
        return m_IsCloseRq;
    }
}
