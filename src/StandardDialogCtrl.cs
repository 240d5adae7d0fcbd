using System;
using UnityEngine;

/// <summary>
/// 決定ボタンとキャンセルボタンを持つダイアログ。Init でボタンのコールバックを設定し、
/// 開くときに共通の開くSEを鳴らす（SetUseCustomSE(true) で派生側が自分で鳴らす）
/// </summary>
public class StandardDialogCtrl : BaseDialogCtrl
{
	/// <summary>
	/// 決定ボタン
	/// </summary>
	[SerializeField]
	protected ButtonCtrl m_DecisionButton = null;

	/// <summary>
	/// キャンセルボタン
	/// </summary>
	[SerializeField]
	protected ButtonCtrl m_CancelButton = null;

	private Action m_DecisionCallBack;
	private Action m_CancellCallBack;
	private bool m_UseCustomSE;

	/// <summary>
	/// ボタンのコールバックを設定する。a_OpenByStart なら続けて開く
	/// </summary>
	/// <param name="a_DecisionCallBack">決定ボタンを押した時のコールバック</param>
	/// <param name="a_CancellCallBack">キャンセルボタンを押した時のコールバック</param>
	/// <param name="a_OpenByStart">すぐに開くか</param>
	public virtual void Init(Action a_DecisionCallBack = null, Action a_CancellCallBack = null, bool a_OpenByStart = true)
	{
		m_DecisionCallBack = a_DecisionCallBack;
		m_CancellCallBack = a_CancellCallBack;

		if (m_DecisionButton != null)
		{
			m_DecisionButton.SetOnPointerClickCallback(OnClickDecision);
		}
		if (m_CancelButton != null)
		{
			m_CancelButton.SetOnPointerClickCallback(OnClickCancel);
		}

		if (a_OpenByStart)
		{
			OpenRq();
		}
	}

	/// <summary>
	/// true の間は開くSEを鳴らさない（派生側で鳴らす）
	/// </summary>
	public void SetUseCustomSE(bool a_UseCustomSE)
	{
		m_UseCustomSE = a_UseCustomSE;
	}

	public override void Open()
	{
		if (!m_UseCustomSE)
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OPEN);
		}
		base.Open();
	}

	private void OnClickDecision()
	{
		if (m_DecisionCallBack != null)
		{
			m_DecisionCallBack();
		}
	}

	private void OnClickCancel()
	{
		if (m_CancellCallBack != null)
		{
			m_CancellCallBack();
		}
	}
}
