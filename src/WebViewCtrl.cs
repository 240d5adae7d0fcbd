/*
 * Resident page window that registers itself in SA on Awake. SetUrl only stores the address.
 * OpenReqWithCloseCallback keeps a callback and opens the window, and the close button plays the
 * close sound and passes that callback on to CloseRq.
 */
using System;
using UnityEngine;

/// <summary>
/// Webページの窓（常駐）。SetUrl で開くページを決めて OpenRq で開き、閉じるボタンで閉じる。
/// ページの表示はWebビューのプラグインにまかせる（この環境には無いので URL を覚えるだけ）
/// </summary>
public class WebViewCtrl : BaseUI
{
	[SerializeField]
	private ButtonCtrl m_CloseButton = null;

	private string m_Url = string.Empty;
	private Action m_CloseCallback;

	protected override void Awake()
	{
		base.Awake();
		SA.m_WebViewCtrl = this;
		if (m_CloseButton != null)
		{
			m_CloseButton.SetOnPointerClickCallback(OnClickClose);
		}
	}

	public void SetUrl(string a_Url)
	{
		m_Url = a_Url;
	}

	/// <summary>
	/// 開き、閉じたらコールバックを呼ぶ
	/// </summary>
	public void OpenReqWithCloseCallback(Action a_CloseCallback)
	{
		m_CloseCallback = a_CloseCallback;
		OpenRq();
	}

	private void OnClickClose()
	{
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_CLOSE);
		// The field is cleared before CloseRq, so a later plain OpenRq cannot rerun an old
		// callback.
		Action callback = m_CloseCallback;
		m_CloseCallback = null;
		CloseRq(callback);
	}
}
