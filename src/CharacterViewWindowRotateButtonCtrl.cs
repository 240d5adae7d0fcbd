/*
 * Records the current local position as the horizontal layout and mirrors it for the vertical
 * ones: (300, 200) gives right (300, -200) and left (-300, 200).
 */
using UnityEngine;

public class CharacterViewWindowRotateButtonCtrl : CharacterViewUIAnimationBase
{
    public override void Init()
    {
        m_HorizontalPosition = m_RectTransform.localPosition;
        m_RightVerticalPosition = m_HorizontalPosition;
        m_RightVerticalPosition.y *= -1f;
        m_LeftVerticalPosition = m_HorizontalPosition;
        m_LeftVerticalPosition.x *= -1f;
    }
}
