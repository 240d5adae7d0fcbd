/*
 * Drives an on/off setting row: a slider holding 0 or 1 is saved under a PlayerPrefs key, and a
 * button flips it and refreshes a label through a callback the caller supplies. Init must run
 * before any tap, since it stores that callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingAdvEventConfigCtrl : MonoBehaviour {

    [SerializeField] Slider m_SwitchSlider;
    [SerializeField] Text m_Title;
    [SerializeField] Text m_Text;
    [SerializeField] Text m_DescText;
    [SerializeField] Button m_Button;
    [SerializeField] Text m_OnOffText;
    System.Action<Text, bool> m_SetOnOffTextCallback;

    public void Init(System.Action<Text, bool> setOnOffTextCallback)
    {
        m_Title.text = text_mast_Proxy.Get_string("ADV_SETTING_TITLE");
        m_Text.text = text_mast_Proxy.Get_string("ADV_SETTING_TEXT");
        m_DescText.text = text_mast_Proxy.Get_string("ADV_SETTING_DESC");

        m_SetOnOffTextCallback = setOnOffTextCallback;
        // A missing key reads as 0, so the setting starts off.
        int prefsValue = PlayerPrefs.GetInt("SETTING_ADV_EVENT_SWITCH" , 0);

        m_SwitchSlider.value = prefsValue;
        m_SetOnOffTextCallback(m_OnOffText , prefsValue != 0);

        m_SwitchSlider.onValueChanged.AddListener((value) =>
        {
            SA.m_SoundManagerCtrl.PlayCommonSE(4);
            PlayerPrefs.SetInt("SETTING_ADV_EVENT_SWITCH" , (int)value);
        });

        m_Button.onClick.AddListener(ButtonTapCallback);

    }

    public void ButtonTapCallback()
    {
        bool value = false;

        // Assigning the value fires the change listener, which saves 0 or 1 and plays the sound. A
        // value strictly between 0 and 1 is left unchanged and reported as off.
        if (m_SwitchSlider.value >= 1.0f)
        {
            m_SwitchSlider.value = 0;
            value = false;
        }
        else if (m_SwitchSlider.value <= 0)
        {
            m_SwitchSlider.value = 1;
            value = true;
        }

        m_SetOnOffTextCallback(m_OnOffText, value);
        SA.m_HadoopLogManager.Add("SETTING_CHANGE_ADV" , "value" , m_SwitchSlider.value.ToString());
    }
}
