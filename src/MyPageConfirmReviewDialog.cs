/*
 * Passes the review and later callbacks to the base dialog's Init with false as its third
 * argument, and wires the inquiry button directly.
 */
using System;
using UnityEngine;

/// <summary>
/// ストアのレビューを頼むダイアログ（レビューする、あとで、ご意見・ご要望）
/// </summary>
public class MyPageConfirmReviewDialog : StandardDialogCtrl
{
	[SerializeField]
	private ButtonCtrl m_InquiryButton;

	/// <summary>
	/// ボタンのコールバックを設定する（開くのは OpenRq）
	/// </summary>
	public void Init(Action a_ReviewCallBack, Action a_LaterCallBack, Action a_InquiryCallBack)
	{
		Init(a_ReviewCallBack, a_LaterCallBack, false);
		m_InquiryButton.SetOnPointerClickCallback(a_InquiryCallBack);
	}
}
