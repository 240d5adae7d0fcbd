/*
 * Groups the title screen's buttons and hooks a caller-given action onto each one. Init clears
 * every action, so the caller must set them again afterwards. OpenRq shows the object and marks it
 * open, making the screen-touch button interactive or not. Every setter skips a button left
 * unassigned in the Inspector, so a missing button just has no action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトル画面のボタン群（画面タッチでスタート、キャッシュ削除、引き継ぎ、お問い合わせ、お知らせ、GPGS）。
/// OpenRq で表示し、スタートできないときは画面タッチを無効にする
/// </summary>
public class GameStartButtonCtrl : MonoBehaviour
{
	[SerializeField]
	private ButtonCtrl m_ScreenButton;
	[SerializeField]
	private ButtonCtrl m_DeleteResourcesButton;
	[SerializeField]
	private ButtonCtrl m_TakeOverButton;
	[SerializeField]
	private ButtonCtrl m_InquiryButton;
	[SerializeField]
	private ButtonCtrl m_NewsButton;
	[SerializeField]
	private ButtonCtrl m_GpgsButton;
	[SerializeField]
	private GameObject m_InquiryBadge;
	[SerializeField]
	private Text m_InquiryCountText;

	private bool m_IsOpen;

	public void Init()
	{
		// Init resets the open state to false but does not hide the object.
		m_IsOpen = false;
		SetCallbackScreenButton(null);
		SetCallbackDeleteResourcesButton(null);
		SetCallbackTakeOverButton(null);
		SetCallbackInquiryButton(null);
		SetCallbackNewsButton(null);
		SetCallbackGpgsButton(null);
	}

	/// <summary>
	/// 表示する。a_IsStartEnable が false なら画面タッチでスタートできない
	/// </summary>
	public void OpenRq(bool a_IsStartEnable)
	{
		gameObject.SetActive(true);
		SetEnableStartButton(a_IsStartEnable);
		m_IsOpen = true;
	}

	public bool IsOpen()
	{
		return m_IsOpen;
	}

	public void SetEnableStartButton(bool a_Enable)
	{
		if (m_ScreenButton != null)
		{
			// Only the screen-touch button's interactivity changes here; no other button is
			// disabled, and only the GPGS button can be hidden.
			m_ScreenButton.SetInteractiveExceptColor(a_Enable);
		}
	}

	public void SetEnableGpgsButton(bool a_Enable)
	{
		if (m_GpgsButton != null)
		{
			m_GpgsButton.gameObject.SetActive(a_Enable);
		}
	}

	/// <summary>
	/// 未読のお問い合わせ返信の数。0 ならバッジを隠す
	/// </summary>
	public void SetInquiryCount(int a_Count)
	{
		if (m_InquiryBadge != null)
		{
			// A count of 0 or less hides the badge, but the text is still updated; a count of 3
			// shows the badge with "3".
			m_InquiryBadge.SetActive(a_Count > 0);
		}
		if (m_InquiryCountText != null)
		{
			m_InquiryCountText.text = a_Count.ToString();
		}
	}

	public void SetCallbackScreenButton(Action a_Callback) { SetCallback(m_ScreenButton, a_Callback); }
	public void SetCallbackDeleteResourcesButton(Action a_Callback) { SetCallback(m_DeleteResourcesButton, a_Callback); }
	public void SetCallbackTakeOverButton(Action a_Callback) { SetCallback(m_TakeOverButton, a_Callback); }
	public void SetCallbackInquiryButton(Action a_Callback) { SetCallback(m_InquiryButton, a_Callback); }
	public void SetCallbackNewsButton(Action a_Callback) { SetCallback(m_NewsButton, a_Callback); }
	public void SetCallbackGpgsButton(Action a_Callback) { SetCallback(m_GpgsButton, a_Callback); }

	private void SetCallback(ButtonCtrl a_Button, Action a_Callback)
	{
		if (a_Button != null)
		{
			a_Button.SetOnPointerClickCallback(a_Callback);
		}
	}
}
