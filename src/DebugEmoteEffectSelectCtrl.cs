/*
 * Fills a debug list with one button for each character effect type in the enum, stopping at the
 * CHAR_EFFECT_MAX member. Each clone of the template button shows the effect name without its
 * CHAR_EFFECT_ prefix. Clicking a button writes that name into a label and passes the effect's
 * integer value to the callback given to Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DebugEmoteEffectSelectCtrl : MonoBehaviour
{
    [SerializeField]
    public ButtonCtrl m_ClearButton;
    [SerializeField]
    public ButtonCtrl m_CloseButton;

    [SerializeField]
    private ButtonCtrl m_EffectSelectButton;

    [SerializeField]
    private Text m_EffectNameText;

    private Action<int> m_EffectSelectCallback;


    public void Init(Action<int> a_EffectSelectClickCallback)
    {
        this.m_EffectSelectCallback = a_EffectSelectClickCallback;

        // Enum.GetValues returns members ordered by value, so breaking at CHAR_EFFECT_MAX drops
        // that member and every member with a larger value.
        foreach (ScriptCommandConst.CharaEffectType t_effectType in Enum.GetValues(typeof(ScriptCommandConst.CharaEffectType)))
        {
            if (t_effectType == ScriptCommandConst.CharaEffectType.CHAR_EFFECT_MAX)
            {
                break;
            }

            GameObject t_effectSelectButtonObj = UnityEngine.Object.Instantiate(this.m_EffectSelectButton.gameObject);
            String labelTxt = t_effectType.ToString().Replace("CHAR_EFFECT_", string.Empty);
            t_effectSelectButtonObj.transform.SetParent(m_EffectSelectButton.transform.parent, false);
            t_effectSelectButtonObj.name = labelTxt;
            t_effectSelectButtonObj.GetComponentInChildren<Text>().text = labelTxt;

            // Each click handler captures its own effect value, so the label and callback match
            // the button that was pressed.
            ScriptCommandConst.CharaEffectType delegateData = t_effectType;
            t_effectSelectButtonObj.GetComponent<ButtonCtrl>().SetOnPointerClickCallback(() =>
            {
                this.m_EffectNameText.text = delegateData.ToString().Replace("CHAR_EFFECT_", string.Empty);
                this.m_EffectSelectCallback((int) delegateData);
            });
        }
    }

    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
