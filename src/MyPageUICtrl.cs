/*
 * Holds the six my page buttons. SetButtonCallbacks gives each button its click action, and
 * SetButtonsInteractive switches all six together through SetInteractiveExceptColor. The getters
 * expose the positions and objects of four of them; the notice and present box buttons have none.
 */
using System;
using UnityEngine;

/// <summary>
/// マイページのボタン群（ガチャ、デイリーミッション、お知らせ、プレゼント、依頼、ミッション）
/// </summary>
public class MyPageUICtrl : BaseUI
{
	[SerializeField]
	private ButtonCtrl m_GachaButton;
	[SerializeField]
	private ButtonCtrl m_DailyMissionButton;
	[SerializeField]
	private ButtonCtrl m_NoticeButton;
	[SerializeField]
	private ButtonCtrl m_PresentBoxButton;
	[SerializeField]
	private ButtonCtrl m_RequestButton;
	[SerializeField]
	private ButtonCtrl m_MissionButton;

	public void SetButtonCallbacks(Action a_Gacha, Action a_DailyMission, Action a_Notice, Action a_PresentBox, Action a_Request, Action a_Mission)
	{
		m_GachaButton.SetOnPointerClickCallback(a_Gacha);
		m_DailyMissionButton.SetOnPointerClickCallback(a_DailyMission);
		m_NoticeButton.SetOnPointerClickCallback(a_Notice);
		m_PresentBoxButton.SetOnPointerClickCallback(a_PresentBox);
		m_RequestButton.SetOnPointerClickCallback(a_Request);
		m_MissionButton.SetOnPointerClickCallback(a_Mission);
	}

	public void SetButtonsInteractive(bool a_Interactive)
	{
		m_GachaButton.SetInteractiveExceptColor(a_Interactive);
		m_DailyMissionButton.SetInteractiveExceptColor(a_Interactive);
		m_NoticeButton.SetInteractiveExceptColor(a_Interactive);
		m_PresentBoxButton.SetInteractiveExceptColor(a_Interactive);
		m_RequestButton.SetInteractiveExceptColor(a_Interactive);
		m_MissionButton.SetInteractiveExceptColor(a_Interactive);
	}

	/// <summary>
	/// These are world positions read at call time, so a button that has moved or is animating
	/// gives where it is now.
	/// </summary>
	public Vector3 GetGachaButtonPosition() { return m_GachaButton.transform.position; }
	public Vector3 GetDailyMissionButtonPosition() { return m_DailyMissionButton.transform.position; }
	public Vector3 GetRequestButtonPosition() { return m_RequestButton.transform.position; }
	public Vector3 GetMissionButtonPosition() { return m_MissionButton.transform.position; }

	/// <summary>
	/// These return the GameObject that carries each ButtonCtrl, not the component itself.
	/// </summary>
	public GameObject GetObjectWithGachaButton() { return m_GachaButton.gameObject; }
	public GameObject GetObjectWithDailyMissionButton() { return m_DailyMissionButton.gameObject; }
	public GameObject GetObjectWithRequestButton() { return m_RequestButton.gameObject; }
	public GameObject GetObjectWithMissionButton() { return m_MissionButton.gameObject; }
}
