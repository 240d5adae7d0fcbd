/*
 * Gathers pointer events and raw touches for the character view and forwards them to callbacks set
 * by the screen. Every path is gated by one touchable flag. Update measures the two-finger
 * distance each frame to turn pinches into scale deltas, and drags are dropped during a pinch so
 * moving and scaling do not mix.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// キャラ確認画面の入力. タップ・ダブルタップ・離す・ドラッグ移動・二本指の拡縮をコールバックへ渡す.
/// Open から Close までの間だけ受け付ける.
/// </summary>
public class CharacterViewInputCtrl : MonoBehaviour, IPointerClickHandler, IPointerUpHandler, IDragHandler
{
    private Action<PointerEventData> m_ClickCallback;
    private Action m_DoubleClickCallback;
    private Action<PointerEventData> m_PointerUpCallback;
    private Action<Vector2> m_MoveCallback;
    private Action<float> m_ScaleCallback;
    private bool m_IsTouchable;
    /// <summary>
    /// Finger distance from the previous frame; 0 means no pinch is being tracked.
    /// </summary>
    private float m_PinchDistance;

    public void Init()
    {
        m_IsTouchable = false;
        m_PinchDistance = 0f;
    }

    public void Open()
    {
        m_IsTouchable = true;
    }

    public void Close()
    {
        m_IsTouchable = false;
    }

    public bool IsTouchable()
    {
        return m_IsTouchable;
    }

    public void SetClickCallback(Action<PointerEventData> callback) { m_ClickCallback = callback; }
    public void SetDoubleClickCallback(Action callback) { m_DoubleClickCallback = callback; }
    public void SetPointerUpCallback(Action<PointerEventData> callback) { m_PointerUpCallback = callback; }
    public void SetMoveCallback(Action<Vector2> callback) { m_MoveCallback = callback; }
    public void SetScaleCallback(Action<float> callback) { m_ScaleCallback = callback; }

    public void OnPointerClick(PointerEventData e)
    {
        if (!m_IsTouchable) return;
        // 二度目のタップはダブルタップ
        if (e.clickCount >= 2 && m_DoubleClickCallback != null)
        {
            m_DoubleClickCallback();
            return;
        }
        // Without a double-tap callback, a second tap falls through as an ordinary click.
        if (m_ClickCallback != null) m_ClickCallback(e);
    }

    public void OnPointerUp(PointerEventData e)
    {
        if (!m_IsTouchable) return;
        if (m_PointerUpCallback != null) m_PointerUpCallback(e);
    }

    public void OnDrag(PointerEventData e)
    {
        // 二本指の間はドラッグで動かさない
        if (!m_IsTouchable || Input.touchCount >= 2) return;
        if (m_MoveCallback != null) m_MoveCallback(e.delta);
    }

    private void Update()
    {
        // Resetting here makes each new pinch start from its own first frame instead of an old
        // distance.
        if (!m_IsTouchable || Input.touchCount < 2)
        {
            m_PinchDistance = 0f;
            return;
        }
        // 二本指の距離の変化を拡縮量として渡す
        float distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
        // The first two-finger frame only records the distance. Example: 200 px apart, then 230 px
        // next frame, passes +30; back to 210 passes -20.
        if (m_PinchDistance > 0f && distance > 0f && m_ScaleCallback != null)
        {
            m_ScaleCallback(distance - m_PinchDistance);
        }
        m_PinchDistance = distance;
    }
}
