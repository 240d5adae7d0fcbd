using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller of the mission screen. It fetches the daily missions (DailyMissionList) and the achievements and event
/// achievements (AchievementList, EventAchievementList) and shows their banners (cDailyMissionBannerScrollerCtrl, moved
/// by its arrows or a drag): the banner shown picks the list (daily missions, achievements, or an event's achievements).
/// A row reached but not yet received is received (DailyMissionReceive / AchievementReceive) and its reward shown in the
/// result dialog; any other row opens its reward info dialog. Back returns to the quest page when it came from there,
/// else to My Page.
/// </summary>
public class SQ_DailyMissionCtrl : MonoBehaviour
{
	public enum MODE
	{
		NONE,
		START,
		LIST_API_LOOP,
		BANNER_LOAD_LOOP,
		CLICK_WAIT,
		INFO_DIALOG,
		RECEIVE_API_LOOP,
		REWARD_DIALOG,
		CLOSE_LOOP,
		ERROR,
	}

	[SerializeField]
	private Transform m_HeaderParent;
	[SerializeField]
	private cDailyMissionBannerScrollerCtrl m_BannerScrollerCtrl;
	/// <summary>The row of a mission or achievement, copied into m_ContentParent.</summary>
	[SerializeField]
	private cDailyMissionContentButtonCtrl m_ContentButtonPrefab;
	[SerializeField]
	private Transform m_ContentParent;
	[SerializeField]
	private cDailyMissionRewardInfoDialogCtrl m_RewardInfoDialogCtrl;
	[SerializeField]
	private cDailyMissionRewardDialogCtrl m_RewardDialogCtrl;

	private MODE m_Mode;
	private int m_ListIndex = -1;
	private List<object> m_Entries = new List<object>();
	private List<cDailyMissionContentButtonCtrl> m_Rows = new List<cDailyMissionContentButtonCtrl>();
	private DailyMissionVO m_ReceiveMission;
	private AchievementVO m_ReceiveAchievement;

	public MODE mode { get { return m_Mode; } }

	private void Start()
	{
		ModeChange(MODE.START);
	}

	private void OnDestroy()
	{
		SA.m_AndroidBackKeyCtrl.CallbackCleanupByAdditiveSceneCount();
	}

	public void ModeChange(MODE a_Mode)
	{
		m_Mode = a_Mode;
		if (SA.m_SQManager != null)
		{
			SA.m_SQManager.SetCurrentSQMode(a_Mode.ToString());
		}
	}

	private void Update()
	{
		switch (m_Mode)
		{
		case MODE.START:
			if (SVO.m_IsSceneAdditive == false)
			{
				SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
			}
			SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(OnReturnButtonClickCallback);
			SA.m_HeaderCtrl.SetActiveUiObject(true);
			SA.m_HeaderCtrl.SetActiveBgObject(true);
			SA.m_HeaderCtrl.Init(true, true);
			SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string("COMMON_MENU_MISSION"));
			SA.m_HeaderCtrl.SetCallbackReturnButton(OnReturnButtonClickCallback);
			SA.m_HeaderCtrl.SetParent(m_HeaderParent);
			m_BannerScrollerCtrl.SetBeginBannerDragCallback(() => { });
			m_BannerScrollerCtrl.ArrowLeftButton.SetOnPointerClickCallback(() => m_BannerScrollerCtrl.ScrollSelector.OnHorizontalPrev());
			m_BannerScrollerCtrl.ArrowRightButton.SetOnPointerClickCallback(() => m_BannerScrollerCtrl.ScrollSelector.OnHorizontalNext());
			DailyMissionProxy.DailyMissionListCall();
			AchievementProxy.AchievementListCall();
			AchievementProxy.EventAchievementListCall();
			ModeChange(MODE.LIST_API_LOOP);
			break;
		case MODE.LIST_API_LOOP:
			if (!IsFinished(DailyMissionProxy.DailyMissionListProxy, MODE.CLOSE_LOOP) || !IsFinished(AchievementProxy.AchievementListProxy, MODE.CLOSE_LOOP)
				|| !IsFinished(AchievementProxy.EventAchievementListProxy, MODE.CLOSE_LOOP))
			{
				break;
			}
			m_BannerScrollerCtrl.Init(eDailyMission_TabCategory.DAILY_MISSION, string.Empty);
			ModeChange(MODE.BANNER_LOAD_LOOP);
			break;
		case MODE.BANNER_LOAD_LOOP:
			if (!m_BannerScrollerCtrl.IsLoadCompleted)
			{
				break;
			}
			SA.m_ChangeViewLoadingCtrl.CloseRq();
			SA.m_HeaderCtrl.OpenRq();
			MakeList();
			ModeChange(MODE.CLICK_WAIT);
			break;
		case MODE.CLICK_WAIT:
			// Another banner scrolled in: its list is shown.
			if (m_BannerScrollerCtrl.CurrentIndex != m_ListIndex)
			{
				MakeList();
			}
			break;
		case MODE.RECEIVE_API_LOOP:
			if (m_ReceiveMission != null)
			{
				if (!IsFinished(DailyMissionProxy.DailyMissionReceiveProxy, MODE.CLICK_WAIT))
				{
					break;
				}
				m_ReceiveMission.UpdateReceiveDt(TimeUtil.GetNowUnixTimeStamp());
				m_ReceiveMission.clear_state = eDailyMissionContentClearState.RECEIVED;
				m_RewardDialogCtrl.SetMissionRewardItem(SVO.dailyMission_reward.daily_mission_reward, SVO.dailyMission_reward.reward_List);
			}
			else
			{
				if (!IsFinished(AchievementProxy.AchievementReceiveProxy, MODE.CLICK_WAIT))
				{
					break;
				}
				m_ReceiveAchievement.UpdateIncentiveReceiveDt(TimeUtil.GetNowUnixTimeStamp());
				m_RewardDialogCtrl.SetMissionRewardItem(SVO.achievement_reward.achievement_reward, SVO.achievement_reward.reward_List);
			}
			SA.m_HeaderCtrl.UpdateGoldCoin();
			m_RewardDialogCtrl.Init(null, OnRewardDialogCloseCallback);
			ModeChange(MODE.REWARD_DIALOG);
			break;
		case MODE.CLOSE_LOOP:
			if (!SA.m_ChangeViewLoadingCtrl.IsOpen())
			{
				break;
			}
			SA.m_HeaderCtrl.ResetParent();
			SA.m_SQManager.LoadAsync(SVO.QuestJumpState == SQ_QuestPageCtrl.JUMP_STATE_FROM_MISSION ? SQManager.SQ.QUEST_PAGE : SQManager.SQ.MY_PAGE);
			ModeChange(MODE.NONE);
			break;
		}
	}

	/// <summary>The rows of the banner shown: the daily missions, the achievements or the event's achievements.</summary>
	private void MakeList()
	{
		m_ListIndex = m_BannerScrollerCtrl.CurrentIndex;
		foreach (cDailyMissionContentButtonCtrl row in m_Rows)
		{
			Destroy(row.gameObject);
		}
		m_Rows.Clear();
		m_Entries.Clear();
		switch (m_BannerScrollerCtrl.CurrentTabCategory)
		{
		case eDailyMission_TabCategory.DAILY_MISSION:
			// A mission the server sent without a reward is read as null (DailyMissionProxy): it has no row.
			m_Entries.AddRange(SVO.dailyMission_list.mission_list.FindAll(x => x != null).ConvertAll(x => (object)x));
			break;
		case eDailyMission_TabCategory.ACHIEVEMENT:
			m_Entries.AddRange(SVO.achievement_list.list.ConvertAll(x => (object)x));
			break;
		case eDailyMission_TabCategory.EVENT_MISSION:
			string id = m_BannerScrollerCtrl.CurrentEventAchievementControlId;
			m_Entries.AddRange(SVO.event_achievement_list.Find(x => x.event_achievement_control_id == id).list.ConvertAll(x => (object)x));
			break;
		}
		for (int i = 0; i < m_Entries.Count; i++)
		{
			cDailyMissionContentButtonCtrl row = Instantiate(m_ContentButtonPrefab, m_ContentParent, false);
			row.gameObject.SetActive(true);
			DailyMissionVO mission = m_Entries[i] as DailyMissionVO;
			int index = i;
			row.SetOnPointerClickCallback(() => OnContentClickCallback(index), mission != null
				? daily_mission_mast_proxy.Get_Daily_Mission_VO_From_ID(mission.daily_mission_id).mission_name
				: achievement_mast_proxy.GetById(((AchievementVO)m_Entries[i]).achievement_id).desc);
			m_Rows.Add(row);
		}
	}

	/// <summary>A row reached and not received yet is received; any other opens its reward info.</summary>
	private void OnContentClickCallback(int a_Index)
	{
		if (m_Mode != MODE.CLICK_WAIT)
		{
			return;
		}
		DailyMissionVO mission = m_Entries[a_Index] as DailyMissionVO;
		AchievementVO achievement = m_Entries[a_Index] as AchievementVO;
		if (mission != null && mission.clear_state == eDailyMissionContentClearState.ATTAINED)
		{
			m_ReceiveMission = mission;
			DailyMissionProxy.DailyMissionReceiveRewardCall(mission.daily_mission_id);
			ModeChange(MODE.RECEIVE_API_LOOP);
			return;
		}
		if (achievement != null && achievement.achievement_dt != 0 && achievement.incentive_receive_dt == 0)
		{
			m_ReceiveMission = null;
			m_ReceiveAchievement = achievement;
			AchievementProxy.AchievementReceiveRewardCall(achievement.achievement_id);
			ModeChange(MODE.RECEIVE_API_LOOP);
			return;
		}
		if (mission != null)
		{
			m_RewardInfoDialogCtrl.SetDailyMissionData(mission);
		}
		else
		{
			m_RewardInfoDialogCtrl.SetAchievementData(achievement);
		}
		m_RewardInfoDialogCtrl.Init(null, OnRewardInfoDialogCloseCallback);
		ModeChange(MODE.INFO_DIALOG);
	}

	private void OnRewardInfoDialogCloseCallback()
	{
		if (m_Mode != MODE.INFO_DIALOG)
		{
			return;
		}
		m_RewardInfoDialogCtrl.CloseRq();
		ModeChange(MODE.CLICK_WAIT);
	}

	private void OnRewardDialogCloseCallback()
	{
		if (m_Mode != MODE.REWARD_DIALOG)
		{
			return;
		}
		m_RewardDialogCtrl.CloseRq();
		ModeChange(MODE.CLICK_WAIT);
	}

	public void OnReturnButtonClickCallback()
	{
		if (m_Mode != MODE.CLICK_WAIT)
		{
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_CANCEL);
		SA.m_ChangeViewLoadingCtrl.OpenRq();
		ModeChange(MODE.CLOSE_LOOP);
	}

	/// <summary>
	/// True once the call answered successfully; an error opens the error dialog, then the screen goes on in a_RecoverMode
	/// (a list not fetched returns: the loading cover is still open then).
	/// </summary>
	private bool IsFinished(BaseProxy a_Proxy, MODE a_RecoverMode)
	{
		if (!a_Proxy.m_callback_task_finish)
		{
			return false;
		}
		if (a_Proxy.GetStatusCode() == BaseProxy.STATUS_ERROR)
		{
			ModeChange(MODE.ERROR);
			SA.m_APIErrorDialogCtrl.OpenErrorDialog(a_Proxy.GetErrorCode(), (APIErrorDialogCtrl.ERROR_TYPE errorType) =>
			{
				ModeChange(a_RecoverMode);
			});
			return false;
		}
		return true;
	}
}
