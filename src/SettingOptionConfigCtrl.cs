/*
 * Shows the unread inquiry count on the badge and connects the inquiry and purchase-restore
 * buttons to the callbacks passed to Init.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 設定画面のお問い合わせ（未読の返信数つき）と購入の復元ボタン
/// </summary>
public class SettingOptionConfigCtrl : MonoBehaviour
{
	[SerializeField]
	private ButtonCtrl m_InformationButton;
	[SerializeField]
	private ButtonCtrl m_RecoveryButton;
	[SerializeField]
	private NewCtrl m_InquiryBadge;

	public void Init(int inquiryCount, System.Action informationCallback, System.Action recoveryCallback)
	{
		m_InquiryBadge.Set(inquiryCount);
		m_InformationButton.SetOnPointerClickCallback(informationCallback);
		m_RecoveryButton.SetOnPointerClickCallback(recoveryCallback);
	}
}
