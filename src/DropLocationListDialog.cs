/*
 * Binds one drop-location record to the dialog. Init and SetCloseButtonCallback attach the
 * caller's actions to the buttons. UpdateScrollList stores the record, which DropID then reads,
 * and enables each jump button only when its list has entries. The no-location message follows
 * GetDropLocationCount rather than the two list checks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ドロップ場所一覧ダイアログ. 取得したドロップ場所（任務・依頼）を表示し、遷移ボタンと閉じるボタンを持つ.
/// </summary>
public class DropLocationListDialog : BaseUI
{
	[SerializeField]
	private ButtonCtrl m_QuestButtonCtrl;

	[SerializeField]
	private ButtonCtrl m_RequestButtonCtrl;

	[SerializeField]
	private ButtonCtrl m_CloseButtonCtrl;

	/// <summary>場所が一つも無い時の文言</summary>
	[SerializeField]
	private GameObject m_NoLocationObject;

	private DropLocationVO m_DropLocationVO;

	/// <summary>表示中のドロップID（未取得は空）</summary>
	public string DropID { get { return m_DropLocationVO == null ? string.Empty : m_DropLocationVO.drop_id; } }

	public void Init(Action a_OnQuestButtonClick, Action a_OnRequestButtonClick)
	{
		m_QuestButtonCtrl.SetOnPointerClickCallback(a_OnQuestButtonClick);
		m_RequestButtonCtrl.SetOnPointerClickCallback(a_OnRequestButtonClick);
	}

	public void SetCloseButtonCallback(Action a_OnCloseButtonClick)
	{
		m_CloseButtonCtrl.SetOnPointerClickCallback(a_OnCloseButtonClick);
	}

	/// <summary>ドロップ場所を入れ替える. 場所の無い遷移ボタンは押せない</summary>
	public void UpdateScrollList(DropLocationVO a_DropLocationVO)
	{
		// a_DropLocationVO must not be null, because its fields are read right after it is stored.
		m_DropLocationVO = a_DropLocationVO;
		// A null list counts the same as an empty one, so that button is made non-interactive
		// instead of throwing.
		bool hasQuest = a_DropLocationVO.drop_quest_location_list != null && a_DropLocationVO.drop_quest_location_list.Count > 0;
		bool hasRequest = a_DropLocationVO.drop_request_location_list != null && a_DropLocationVO.drop_request_location_list.Count > 0;
		m_QuestButtonCtrl.SetInteractive(hasQuest);
		m_RequestButtonCtrl.SetInteractive(hasRequest);
		if (m_NoLocationObject != null) m_NoLocationObject.SetActive(a_DropLocationVO.GetDropLocationCount() == 0);
	}
}
