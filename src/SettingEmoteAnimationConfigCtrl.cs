/*
 * Shows the emote animation switch as a slider and writes each change straight to PlayerPrefs. It
 * inverts between the slider's 1 for on and the stored 0 for on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 設定画面のキャラのアニメーション（エモート）のオンオフ。PlayerPrefs の "SETTING_EMOTE_ANIMATION_SWITCH" は 0 がオン、1 がオフ
/// </summary>
public class SettingEmoteAnimationConfigCtrl : MonoBehaviour
{
	private const string PREFS_KEY = "SETTING_EMOTE_ANIMATION_SWITCH";

	[SerializeField]
	private Slider m_SwitchSlider;

	public void Init()
	{
		// スライダーは 1 がオン
		m_SwitchSlider.value = PlayerPrefs.GetInt(PREFS_KEY, 0) == 0 ? 1 : 0;
		// Added after the initial value is set, so loading the switch plays no sound and writes
		// nothing.
		m_SwitchSlider.onValueChanged.AddListener((value) =>
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_SELECT);
			PlayerPrefs.SetInt(PREFS_KEY, value >= 1f ? 0 : 1);
			PlayerPrefs.Save();
		});
	}
}
