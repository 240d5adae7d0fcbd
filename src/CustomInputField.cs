/*
 * Input field that skips select, click and per-frame selected handling while IsEnableTouch is
 * false. A successful select also plays the common page-open sound effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CustomInputField : InputField
{
    public bool IsEnableTouch = true;

    public override void OnSelect(BaseEventData eventData)
    {
        if (IsEnableTouch == false)
        {
            return;
        }

        // The sound plays only after the base select runs, and not at all while touch is disabled.
        base.OnSelect(eventData);
        SA.m_SoundManagerCtrl.PlayCommonSE((int)SE_LIST.C06_SE_COMMON_PAGE_OPEN);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (IsEnableTouch == false)
        {
            return;
        }

        base.OnPointerClick(eventData);
    }

    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (IsEnableTouch == false)
        {
            return;
        }

        base.OnUpdateSelected(eventData);
    }
}
