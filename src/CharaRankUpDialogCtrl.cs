/*
 * Shows a limit-break result: Setup writes the reward title into the name text and calls the
 * loaded callback at once, so a caller waiting on it continues in the same frame. The button's
 * action comes from the caller, and each bool overload plays the common open or close SE before
 * the base request.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 限界突破の演出ダイアログ. Setup で報酬を入れ、ボタンで閉じる.
/// </summary>
public class CharaRankUpDialogCtrl : BaseUI
{
	[SerializeField]
	private ButtonCtrl m_ButtonCtrl;

	[SerializeField]
	private Text m_CharaNameText;

	public void SetButtonCallBack(Action a_Callback)
	{
		m_ButtonCtrl.SetOnPointerClickCallback(a_Callback);
	}

	/// <summary>報酬名を入れて読み込み完了を知らせる</summary>
	public void Setup(RewardBase a_RewardBase, Action a_OnLoaded)
	{
		m_CharaNameText.text = a_RewardBase.m_RewardTitle;
		if (a_OnLoaded != null) a_OnLoaded();
	}

	/// <summary>a_IsPlaySE なら開く SE を鳴らす</summary>
	public void OpenRq(bool a_IsPlaySE)
	{
		if (a_IsPlaySE) SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OPEN);
		OpenRq();
	}

	/// <summary>a_IsPlaySE なら閉じる SE を鳴らす</summary>
	public void CloseRq(bool a_IsPlaySE)
	{
		if (a_IsPlaySE) SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_CLOSE);
		CloseRq();
	}
}
