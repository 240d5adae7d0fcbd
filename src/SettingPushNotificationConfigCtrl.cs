/*
 * Connects the push notification button to a tap callback and keeps the on/off label matched to
 * the slider. The slider's value is set from outside through switchSlider.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 設定画面のプッシュ通知のオンオフ。スライダーの値と保存は SQ_SettingCtrl が持つ
/// </summary>
public class SettingPushNotificationConfigCtrl : MonoBehaviour
{
	[SerializeField]
	private Slider m_SwitchSlider;
	[SerializeField]
	private Text m_OnOffText;
	[SerializeField]
	private Button m_Button;

	public Slider switchSlider { get { return m_SwitchSlider; } }
	public Text onOffText { get { return m_OnOffText; } }

	public void Init(System.Action buttonTapCallback, System.Action<Text, bool> setOnOffTextCallback)
	{
		m_Button.onClick.AddListener(() => buttonTapCallback());
		// スライダーの値が変わったら表示を合わせる
		m_SwitchSlider.onValueChanged.AddListener((value) => setOnOffTextCallback(m_OnOffText, value >= 1f));
	}
}
