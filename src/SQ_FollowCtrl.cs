using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller of the follow screen: the players the player follows (Followlist), its followers (Followerlist)
/// and a search by user id (Search), sorted and filtered by the sort dialog's setting (player level, favourite's
/// level, last login or follow order; descending or ascending; blocked players shown or hidden). A row opens
/// that player's user info, where the player follows, unfollows or blocks; coming back with a change reloads the
/// list.
/// </summary>
public class SQ_FollowCtrl : MonoBehaviour
{
	public enum MODE
	{
		NONE,
		LIST_API_INIT,
		LIST_API_LOOP,
		INPUT_WAIT,
		USER_INFO,
		ERROR,
	}

	[SerializeField]
	private FollowUICtrl m_FollowUICtrl;

	[SerializeField]
	private FollowSortDialogCtrl m_FollowSortDialogCtrl;

	public FollowSortVO m_FollowSortVO = new FollowSortVO();

	private MODE m_Mode;
	private FollowlistVO m_FollowlistVO = new FollowlistVO();
	private List<FollowDataVO> m_ViewList = new List<FollowDataVO>();

	public MODE mode { get { return m_Mode; } }
	public List<FollowDataVO> viewList { get { return m_ViewList; } }

	public FollowUICtrl.FollowViewType GetViewTabType()
	{
		return m_FollowUICtrl.viewType;
	}

	private void Start()
	{
		// The header as the other screens have it: its return button, as the back key, goes back to My Page.
		SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(OnReturnButtonClickCallback);
		SA.m_HeaderCtrl.Init(true, true);
		SA.m_HeaderCtrl.SetCallbackReturnButton(OnReturnButtonClickCallback);
		m_FollowUICtrl.SetTabCallback(OnClickTab);
		m_FollowUICtrl.searchButton.SetOnPointerClickCallback(() => OnClickTab(FollowUICtrl.FollowViewType.Search));
		m_FollowUICtrl.sortButton.SetOnPointerClickCallback(() => m_FollowSortDialogCtrl.OpenSortDialog());
		m_FollowSortDialogCtrl.Init(this);
		m_FollowSortDialogCtrl.enterButton.SetOnPointerClickCallback(OnClickSortEnter);
		m_FollowSortDialogCtrl.backButton.SetOnPointerClickCallback(() => m_FollowSortDialogCtrl.CloseRq());
		m_FollowSortDialogCtrl.resetButton.SetOnPointerClickCallback(() => m_FollowSortDialogCtrl.ResetEditingSortVO());
		m_FollowUICtrl.SetViewType(FollowUICtrl.FollowViewType.NowChatting);
		ModeChange(MODE.LIST_API_INIT);
	}

	public void ModeChange(MODE a_Mode)
	{
		m_Mode = a_Mode;
	}

	private void OnDestroy()
	{
		SA.m_AndroidBackKeyCtrl.CallbackCleanupByAdditiveSceneCount();
	}

	public void OnReturnButtonClickCallback()
	{
		if (m_Mode != MODE.INPUT_WAIT)
		{
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_CANCEL);
		ModeChange(MODE.NONE);
		SA.m_ChangeViewLoadingCtrl.OpenRq(() => SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE));
	}

	/// <summary>
	/// Shows the tab's list, fetched again (the search tab searches for the id typed).
	/// </summary>
	public void OnClickTab(FollowUICtrl.FollowViewType a_ViewType)
	{
		if (m_Mode != MODE.INPUT_WAIT)
		{
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_TAB_TAP);
		m_FollowUICtrl.SetViewType(a_ViewType);
		ModeChange(MODE.LIST_API_INIT);
	}

	private void OnClickSortEnter()
	{
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_SORT_CONFIRM);
		if (!m_FollowSortDialogCtrl.CopyTempSortVOToSVO())
		{
			ShowList();
		}
		m_FollowSortDialogCtrl.CloseRq();
	}

	private void OnClickContent(long a_UserId)
	{
		if (m_Mode != MODE.INPUT_WAIT)
		{
			return;
		}
		ModeChange(MODE.USER_INFO);
		SVO.m_TargetUserId = a_UserId;
		SVO.m_EnableFollowAndBlock = true;
		SA.m_SQManager.LoadAsyncAdditive(SQManager.SQ.USER_INFO, () =>
		{
			SQ_UserInfoPageCtrl.Instance.SetBackKeyCallback((bool needRefresh) =>
			{
				SA.m_SQManager.Unload(SQManager.SQ.USER_INFO);
				ModeChange(needRefresh ? MODE.LIST_API_INIT : MODE.INPUT_WAIT);
			});
		});
	}

	private void Update()
	{
		switch (m_Mode)
		{
		case MODE.LIST_API_INIT:
			FollowProxy.List_Call(m_FollowUICtrl.viewType, m_FollowUICtrl.searchText, m_FollowlistVO);
			ModeChange(MODE.LIST_API_LOOP);
			break;
		case MODE.LIST_API_LOOP:
			if (!FollowProxy.m_List.m_callback_task_finish)
			{
				break;
			}
			if (FollowProxy.m_List.GetStatusCode() == BaseProxy.STATUS_ERROR)
			{
				ModeChange(MODE.ERROR);
				SA.m_APIErrorDialogCtrl.OpenErrorDialog(FollowProxy.m_List.GetErrorCode(), (APIErrorDialogCtrl.ERROR_TYPE errorType) => ModeChange(MODE.INPUT_WAIT));
				break;
			}
			ShowList();
			// The cover the screen came in under is lifted once the list is shown.
			SA.m_ChangeViewLoadingCtrl.CloseRq();
			ModeChange(MODE.INPUT_WAIT);
			break;
		}
	}

	/// <summary>
	/// Shows the current tab's list in the sort setting's order, leaving out blocked players unless the block
	/// filter is on.
	/// </summary>
	private void ShowList()
	{
		List<FollowDataVO> source = m_FollowUICtrl.viewType == FollowUICtrl.FollowViewType.Search ? m_FollowlistVO.search_result_list : m_FollowlistVO.follow_list;
		bool showBlocked = m_FollowSortVO.m_ViewFilter[(int)FollowSortVO.ViewFilter_Type.BlockList];
		m_ViewList = source.FindAll(x => showBlocked || !x.is_blacklisted_user);
		Comparison<FollowDataVO> compare = GetComparison((FollowSortDialogCtrl.SortType)m_FollowSortVO.m_SortKind);
		bool ascending = m_FollowSortVO.m_SortOrderMode == (int)FollowSortVO.FollowSort_Order.ASCENDING;
		List<FollowDataVO> ordered = new List<FollowDataVO>(m_ViewList);
		m_ViewList.Sort((a, b) =>
		{
			int result = ascending ? compare(a, b) : compare(b, a);
			return result != 0 ? result : ordered.IndexOf(a) - ordered.IndexOf(b);
		});
		string count = string.Format("{0}/{1}", m_FollowlistVO.curr_follow_cnt, m_FollowlistVO.max_follow_cnt);
		m_FollowUICtrl.ShowList(m_ViewList, count, OnClickContent);
	}

	private static Comparison<FollowDataVO> GetComparison(FollowSortDialogCtrl.SortType a_SortType)
	{
		switch (a_SortType)
		{
		case FollowSortDialogCtrl.SortType.FavoriteCharaLv:
			return (a, b) => (a.favorite_chara != null ? a.favorite_chara.level : 0).CompareTo(b.favorite_chara != null ? b.favorite_chara.level : 0);
		case FollowSortDialogCtrl.SortType.LastLogin:
			return (a, b) => a.last_login_dt.CompareTo(b.last_login_dt);
		case FollowSortDialogCtrl.SortType.FollowRegistationOrder:
			return (a, b) => a.follow_dt.CompareTo(b.follow_dt);
		default:
			return (a, b) => a.rank.CompareTo(b.rank);
		}
	}
}
