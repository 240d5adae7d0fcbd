/*
 * Dialog for a gained soul. Setup only stores the reward and reports loaded at once. The title
 * reaches the text later, in RequestUpdate, and IsUpdateItem lets the caller poll whether that has
 * happened since the last close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 巫魂獲得の演出ダイアログ. 開いてから RequestUpdate で報酬の表示を更新し、ボタンで閉じる.
/// </summary>
public class CharaSoulDialogCtrl : BaseUI
{
	[SerializeField]
	private ButtonCtrl m_ButtonCtrl;

	[SerializeField]
	private Text m_RewardNameText;

	private RewardBase m_RewardBase;
	private bool m_IsUpdateItem;

	public void SetButtonCallBack(Action a_Callback)
	{
		m_ButtonCtrl.SetOnPointerClickCallback(a_Callback);
	}

	/// <summary>報酬を受け取って読み込み完了を知らせる</summary>
	public void Setup(RewardBase a_RewardBase, Action a_OnLoaded)
	{
		m_RewardBase = a_RewardBase;
		if (a_OnLoaded != null) a_OnLoaded();
	}

	/// <summary>報酬の表示を更新する</summary>
	public void RequestUpdate()
	{
		// Needs Setup first, because m_RewardBase stays null until then.
		m_RewardNameText.text = m_RewardBase.m_RewardTitle;
		m_IsUpdateItem = true;
	}

	/// <summary>報酬の表示を更新済みか</summary>
	public bool IsUpdateItem()
	{
		return m_IsUpdateItem;
	}

	public override void CloseRq(Action a_CalleBackAfterCloseing = null)
	{
		// Cleared before closing, so the next showing counts as not updated until a fresh
		// RequestUpdate.
		m_IsUpdateItem = false;
		base.CloseRq(a_CalleBackAfterCloseing);
	}
}
