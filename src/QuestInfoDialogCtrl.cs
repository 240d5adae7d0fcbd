using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quest info dialog: the quest's name, description, stamina cost (the campaign cost while a stamina campaign
/// runs) and which missions are cleared. In battle it is the pause menu, with return and retire buttons and the
/// clock. Init's cancel callback is its close button's.
/// </summary>
public class QuestInfoDialogCtrl : StandardDialogCtrl
{
	[SerializeField] private Text m_QuestNameText;
	[SerializeField] private Text m_QuestDescText;
	[SerializeField] private Text m_CostText;
	[SerializeField] private Text m_TimeText;
	[SerializeField] private GameObject[] m_MissionClearMarks = new GameObject[0];
	[SerializeField] private ButtonCtrl m_ReturnButton;
	[SerializeField] private ButtonCtrl m_RetireButton;
	[SerializeField] private GameObject m_BattleButtons;
	[SerializeField] private GameObject m_TouchMask;

	private Action m_ReturnCallback;
	private Action m_RetireCallback;
	private bool m_IsBattle;

	public void SetupForBattle(bool a_IsBattle)
	{
		m_IsBattle = a_IsBattle;
		if (m_BattleButtons != null) m_BattleButtons.SetActive(a_IsBattle);
		if (m_CancelButton != null) m_CancelButton.gameObject.SetActive(!a_IsBattle);
		if (m_TimeText != null) m_TimeText.gameObject.SetActive(a_IsBattle);
	}

	public void SetDisplay(QuestVO a_QuestVO, bool a_IsActPointCampaign)
	{
		if (m_QuestNameText != null) m_QuestNameText.text = a_QuestVO.m_battle_quest_mast_VO.quest_name;
		if (m_QuestDescText != null) m_QuestDescText.text = a_QuestVO.m_battle_quest_mast_VO.quest_desc;
		if (m_CostText != null) m_CostText.text = (a_IsActPointCampaign ? a_QuestVO.campaign_cost : a_QuestVO.cost).ToString();
		for (int i = 0; i < m_MissionClearMarks.Length; i++)
		{
			bool cleared = a_QuestVO.mission_clear != null && i < a_QuestVO.mission_clear.Count && a_QuestVO.mission_clear[i];
			m_MissionClearMarks[i].SetActive(cleared);
		}
		SetTime();
	}

	public void SetDisplay(QuestVO a_QuestVO, bool a_IsActPointCampaign, Action a_ReturnCallback, Action a_RetireCallback)
	{
		m_ReturnCallback = a_ReturnCallback;
		m_RetireCallback = a_RetireCallback;
		if (m_ReturnButton != null) m_ReturnButton.SetOnPointerClickCallback(() => Call(m_ReturnCallback));
		if (m_RetireButton != null) m_RetireButton.SetOnPointerClickCallback(() => Call(m_RetireCallback));
		SetDisplay(a_QuestVO, a_IsActPointCampaign);
	}

	/// <summary>
	/// Shows the clock in battle.
	/// </summary>
	public void SetTime()
	{
		if (m_IsBattle && m_TimeText != null)
		{
			m_TimeText.text = DateTime.Now.ToString("HH:mm");
		}
	}

	/// <summary>
	/// Sibling index of the touch mask (what the tutorial panel is put just above), or -1 without one.
	/// </summary>
	public int GetTouchMaskObjIndex()
	{
		return m_TouchMask != null ? m_TouchMask.transform.GetSiblingIndex() : -1;
	}

	private static void Call(Action a_Callback)
	{
		if (a_Callback != null)
		{
			a_Callback();
		}
	}
}
