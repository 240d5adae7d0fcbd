/*
 * Sub-menu that reuses the emote button's pressed-state positions and adds a fade read and written
 * through its CanvasGroup alpha.
 */
using UnityEngine;

/// <summary>
/// サブメニュー. システムボタン押下中は別の位置へ動き、CanvasGroup のアルファでフェードする.
/// </summary>
public class CharacterViewSubMenuCtrl : CharacterViewPlayEmoteButtonCtrl
{
    [SerializeField]
    private CanvasGroup m_CanvasGroup;

    public float GetAlpha()
    {
        return m_CanvasGroup.alpha;
    }

    public void SetAlpha(float alpha)
    {
        m_CanvasGroup.alpha = alpha;
    }
}
