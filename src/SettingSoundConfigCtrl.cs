/*
 * Binds the BGM, SE and voice sliders to their category volumes. Each value is stored under the
 * PlayerPrefs key indexed by the category's number.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 設定画面のサウンド音量（BGM・SE・ボイス）。スライダーを動かすとすぐに音量を変え、PlayerPrefs に保存する
/// </summary>
public class SettingSoundConfigCtrl : MonoBehaviour
{
	[SerializeField]
	private Slider m_BgmSlider;
	[SerializeField]
	private Slider m_SeSlider;
	[SerializeField]
	private Slider m_VoiceSlider;

	public void Init()
	{
		InitSlider(m_BgmSlider, Adx2Const.CATEGORY.BGM);
		InitSlider(m_SeSlider, Adx2Const.CATEGORY.SE);
		InitSlider(m_VoiceSlider, Adx2Const.CATEGORY.VOICE);
	}

	private void InitSlider(Slider a_Slider, Adx2Const.CATEGORY a_Category)
	{
		string key = OutGameConst.settingSoundPrefsKeys[(int)a_Category];
		// Full volume 1 when nothing is stored; it is set before the listener is added, so loading
		// does not call SetMainVolume.
		a_Slider.value = PlayerPrefs.GetFloat(key, 1f);
		a_Slider.onValueChanged.AddListener((value) =>
		{
			SA.m_SoundManagerCtrl.SetMainVolume(a_Category, value);
			PlayerPrefs.SetFloat(key, value);
			PlayerPrefs.Save();
		});
	}
}
