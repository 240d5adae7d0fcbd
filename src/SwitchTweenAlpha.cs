/*
 * Alternates two CanvasGroups. One group fades in, holds for the delay, then fades out, and then
 * the other group takes its turn while the idle group stays at alpha 0. Init must run first,
 * because Update does nothing while the speed is zero or below, or while either group's GameObject
 * is inactive.
 */
using UnityEngine;

public class SwitchTweenAlpha : MonoBehaviour {

    [SerializeField]
    private CanvasGroup m_CanvasGroupA;

    [SerializeField]
    private CanvasGroup m_CanvasGroupB;

    private float m_DelayTime;
    private float m_Speed;
    private float m_Ratio;
    private float m_Direction;
    private bool m_IsDelay;
    private float m_DelayElapsedTime;
    private bool m_IsSwitch;

    public void Init(float delay, float speed) {
        m_Ratio = 0.0f;
        m_Direction = +1.0f;
        m_IsSwitch = false;
        m_IsDelay = false;
        m_DelayElapsedTime = 0.0f;

        m_DelayTime = delay;
        m_Speed = speed;
    }

    public void ResetCanvasGroups() {
        // Both groups become fully visible, and the next Update overwrites this unless it returns
        // early.
        m_CanvasGroupA.alpha = 1.0f;
        m_CanvasGroupB.alpha = 1.0f;
    }

    private void Update() {
        // update condition
        if (m_Speed <= 0) {
            return;
        }

        if (!m_CanvasGroupA.gameObject.activeSelf) {
            return;
        }
        if (!m_CanvasGroupB.gameObject.activeSelf) {
            return;
        }

        // The hold only happens at full alpha; at zero the switch to the other group is immediate.
        if (m_IsDelay) {
            m_DelayElapsedTime += Time.unscaledDeltaTime;
            if (m_DelayElapsedTime >= m_DelayTime) {
                m_IsDelay = false;
            }
            return;
        }

        // At speed 2 each fade lasts 0.5 unscaled seconds, so one group's turn lasts 1 second plus
        // the delay.
        m_Ratio += Time.unscaledDeltaTime * m_Direction * m_Speed;

        if (m_Ratio >= 1.0f) {
            m_Ratio = 1.0f;
            m_Direction = -1.0f;
            m_IsDelay = true;
            m_DelayElapsedTime = 0.0f;
        }
        if (m_Ratio <= 0.0f) {
            m_Ratio = 0.0f;
            m_Direction = +1.0f;
            m_IsSwitch = !m_IsSwitch;
        }

        if (!m_IsSwitch) {
            m_CanvasGroupA.alpha = m_Ratio;
            m_CanvasGroupB.alpha = (0.0f);
        } else {
            m_CanvasGroupA.alpha = (0.0f);
            m_CanvasGroupB.alpha = m_Ratio;
        }
    }
}
