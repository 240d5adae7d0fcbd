/*
 * Holds the main menu of the emote debug scene. Its buttons are public so other code can wire
 * them, and its own logic only shows or hides the menu and sets a two-line label saying whether
 * input is on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugEmoteMainMenuCtrl : MonoBehaviour
{
    [SerializeField]
    public ButtonCtrl m_CharaSelectButton;
    [SerializeField]
    public ButtonCtrl m_AnimSelectButton;
    [SerializeField]
    public ButtonCtrl m_EffectSelectButton;
    [SerializeField]
    public ButtonCtrl m_SetInputEnableButton;
    [SerializeField]
    private Text m_InputEnableText;
    [SerializeField]
    public ButtonCtrl m_ResetCharacterTransformButton;
    [SerializeField]
    public ButtonCtrl m_SceneCloseButton;

    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    public void SetInputEnableText(bool enable)
    {
        if (enable)
        {
            this.m_InputEnableText.text = "Input\nON";
        }
        else
        {
            this.m_InputEnableText.text = "Input\nOFF";
        }
    }
}
