/*
 * Keeps the performance-skip slider, its on/off label and PlayerPrefs in step; the slider value
 * and the stored value are the same number, 0 for off and 1 for on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 設定画面の演出省略のオンオフ（PlayerPrefs の "SETTING_PERFORMANCE_SKIP_SWITCH"、1 がオン）
/// </summary>
public class SettingPerformanceSkipConfigCtrl : MonoBehaviour
{
	private const string PREFS_KEY = "SETTING_PERFORMANCE_SKIP_SWITCH";

	[SerializeField]
	private Slider m_SwitchSlider;
	[SerializeField]
	private Text m_OnOffText;
	[SerializeField]
	private Button m_Button;

	public void Init(System.Action<Text, bool> setOnOffTextCallback)
	{
		int prefsValue = PlayerPrefs.GetInt(PREFS_KEY, 0);
		m_SwitchSlider.value = prefsValue;
		setOnOffTextCallback(m_OnOffText, prefsValue != 0);

		// A tap on the button only flips the slider value, which runs this listener, so the sound,
		// the stored value and the label all follow from it.
		m_SwitchSlider.onValueChanged.AddListener((value) =>
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_SELECT);
			PlayerPrefs.SetInt(PREFS_KEY, (int)value);
			setOnOffTextCallback(m_OnOffText, value >= 1f);
		});
		// タップでオンオフを入れ替える
		m_Button.onClick.AddListener(() => m_SwitchSlider.value = m_SwitchSlider.value >= 1f ? 0 : 1);
	}
}
