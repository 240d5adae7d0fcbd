/*
 * Debug panel that edits two static settings, a count and an on/off flag, which can be read
 * without an instance. Awake copies the static count into the slider so the value survives
 * recreating the panel, forces the flag off, refreshes both labels and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutLineSettingDebugCtrl : MonoBehaviour 
{
    [SerializeField]
    private Slider m_SliderCount;

    [SerializeField]
    private Text m_TextCount;

    [SerializeField]
    private Text m_TextOnOff;

    public static int Count = 10;
    public static bool IsOn;

    void Awake()
    {
        m_SliderCount.value = Count;
        IsOn = false;

        UpdateText();
        OnClickCloseButton();
    }

    public void OnValueChangedCircleCount()
    {
        Count = (int)m_SliderCount.value;
        UpdateText();
    }

    public void OnClickOnOff()
    {
        IsOn = !IsOn;
        UpdateText();
    }

    public void OnClickCloseButton()
    {
        gameObject.SetActive( false );
    }

    private void UpdateText()
    {
        m_TextCount.text = "オブジェクト数 : " + Count;
        m_TextOnOff.text = "Off";
        if (IsOn)
        {
            m_TextOnOff.text = "On";
        }
    }
}
