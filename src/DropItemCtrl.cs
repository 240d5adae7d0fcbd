/*
 * Drives the look of one treasure box by toggling a closed-box object and a contents object. Init
 * only stores the reward and count, and Open later copies them into the texts. Reset, Hide and
 * Open each set the open flag and both objects together, skipping any unassigned reference.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宝箱一つ. Init で中身の報酬と数を入れ、Reset で閉じた箱に戻し、Open で開けて中身を見せる.
/// 中身の名前と数は開けた時に出す.
/// </summary>
public class DropItemCtrl : MonoBehaviour
{
	[SerializeField]
	private GameObject m_BoxObject;

	[SerializeField]
	private GameObject m_ItemObject;

	[SerializeField]
	private Text m_ItemNameText;

	[SerializeField]
	private Text m_ItemCountText;

	private bool m_IsOpen;

	/// <summary>中身の報酬（null は空）</summary>
	public RewardBase DisplayRewardBase { get; private set; }

	public int count { get; private set; }

	/// <summary>中身の準備ができたか</summary>
	public bool IsLoadComplete { get; private set; }

	public void Init(RewardBase a_RewardBase, int a_Count)
	{
		DisplayRewardBase = a_RewardBase;
		count = a_Count;
		// IsLoadComplete becomes true here, and no code in this class sets it back to false.
		IsLoadComplete = true;
	}

	/// <summary>閉じた箱に戻す</summary>
	public void Reset()
	{
		m_IsOpen = false;
		if (m_BoxObject != null) m_BoxObject.SetActive(true);
		if (m_ItemObject != null) m_ItemObject.SetActive(false);
	}

	public void Hide()
	{
		m_IsOpen = false;
		if (m_BoxObject != null) m_BoxObject.SetActive(false);
		if (m_ItemObject != null) m_ItemObject.SetActive(false);
	}

	/// <summary>箱を開けて中身を見せる</summary>
	public void Open()
	{
		m_IsOpen = true;
		if (m_BoxObject != null) m_BoxObject.SetActive(false);
		if (m_ItemObject != null) m_ItemObject.SetActive(true);
		// With no reward, the name text keeps whatever it showed before, while the count is still
		// written.
		if (DisplayRewardBase != null && m_ItemNameText != null) m_ItemNameText.text = DisplayRewardBase.m_RewardTitle;
		if (m_ItemCountText != null) m_ItemCountText.text = count.ToString();
	}

	public bool IsOpen()
	{
		return m_IsOpen;
	}
}
