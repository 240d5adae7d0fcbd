/*
 * Adds a second set of orientation positions for while the system button is pressed. Init derives
 * both sets, the normal one from the scene and the pressed one from the inspector. Each
 * OnSystemButton*Animation moves to the matching position, then applies the base rotation for that
 * orientation.
 */
using UnityEngine;

/// <summary>
/// エモート再生ボタン. システムボタン押下中は別の位置（m_OnSystemButton*Position）へ動く.
/// </summary>
public class CharacterViewPlayEmoteButtonCtrl : CharacterViewUIAnimationBase
{
    [SerializeField]
    protected Vector3 m_OnSystemButtonHorizontalPosition = Vector3.zero;
    /// <summary>
    /// Not serialized: both portrait positions are filled only by Init, so they stay zero until
    /// Init runs.
    /// </summary>
    protected Vector3 m_OnSystemButtonRightVerticalPosition = Vector3.zero;
    protected Vector3 m_OnSystemButtonLeftVerticalPosition = Vector3.zero;

    public override void Init()
    {
        m_HorizontalPosition = m_RectTransform.localPosition;
        m_RightVerticalPosition = m_HorizontalPosition;
        m_RightVerticalPosition.y *= -1f;
        m_LeftVerticalPosition = m_HorizontalPosition;
        m_LeftVerticalPosition.x *= -1f;
        // Example: pressed landscape (80, -30, 0) gives right (80, 30, 0) and left (-80, -30, 0).
        m_OnSystemButtonRightVerticalPosition = m_OnSystemButtonHorizontalPosition;
        m_OnSystemButtonRightVerticalPosition.y *= -1f;
        m_OnSystemButtonLeftVerticalPosition = m_OnSystemButtonHorizontalPosition;
        m_OnSystemButtonLeftVerticalPosition.x *= -1f;
    }

    public virtual void OnSystemButtonHorizontalMove()
    {
        Move(m_OnSystemButtonHorizontalPosition);
    }

    public virtual void OnSystemButtonRightVerticalMove()
    {
        Move(m_OnSystemButtonRightVerticalPosition);
    }

    public virtual void OnSystemButtonLeftVerticalMove()
    {
        Move(m_OnSystemButtonLeftVerticalPosition);
    }

    public virtual void OnSystemButtonHorizontalAnimation()
    {
        OnSystemButtonHorizontalMove();
        HorizontalRotate();
    }

    public virtual void OnSystemButtonRightVerticalAnimation()
    {
        OnSystemButtonRightVerticalMove();
        RightVerticalRotate();
    }

    public virtual void OnSystemButtonLeftVerticalAnimation()
    {
        OnSystemButtonLeftVerticalMove();
        LeftVerticalRotate();
    }
}
