/*
 * Sets this element's positions for three screen orientations, portrait ones mirrored from the
 * scene position.
 */
using UnityEngine;

public class CharacterViewBGCtrl : CharacterViewUIAnimationBase
{
    /// <summary>
    /// 横画面の位置をシーンから取り、縦画面用に反転させる（右回転は y、左回転は x）.
    /// </summary>
    public override void Init()
    {
        m_HorizontalPosition = m_RectTransform.localPosition;
        m_RightVerticalPosition = m_HorizontalPosition;
        // Example: landscape (300, 120, 0) gives right (300, -120, 0) and left (-300, 120, 0).
        m_RightVerticalPosition.y *= -1f;
        m_LeftVerticalPosition = m_HorizontalPosition;
        m_LeftVerticalPosition.x *= -1f;
    }
}
