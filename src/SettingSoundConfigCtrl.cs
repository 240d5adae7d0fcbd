using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 設定画面のサウンド音量（BGM・SE・ボイス）。スライダーを動かすとすぐに音量を変え、PlayerPrefs に保存する
/// </summary>
public class SettingSoundConfigCtrl : MonoBehaviour
{
	// Adx2Const.CATEGORY の順（BGM, SE, VOICE）
	[SerializeField]
	private Slider[] m_VolumeSliders;

	public void Init()
	{
		for (int i = 0; i < m_VolumeSliders.Length; i++)
		{
			Adx2Const.CATEGORY category = (Adx2Const.CATEGORY)i;
			string key = OutGameConst.settingSoundPrefsKeys[i];
			m_VolumeSliders[i].value = PlayerPrefs.GetFloat(key, 1f);
			m_VolumeSliders[i].onValueChanged.AddListener((value) =>
			{
				SA.m_SoundManagerCtrl.SetMainVolume(category, value);
				PlayerPrefs.SetFloat(key, value);
				PlayerPrefs.Save();
			});
		}
	}
}
