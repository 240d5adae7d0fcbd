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

	private static readonly string[] LIST_API = { "Followlist", "Followerlist", "Search" };

	[SerializeField]
	private FollowUICtrl m_FollowUICtrl;

	[SerializeField]
	private FollowSortDialogCtrl m_FollowSortDialogCtrl;

	public FollowSortVO m_FollowSortVO = new FollowSortVO();

	private MODE m_Mode;
	private readonly BaseProxy m_ListProxy = new BaseProxy();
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
			CallList(m_FollowUICtrl.viewType);
			ModeChange(MODE.LIST_API_LOOP);
			break;
		case MODE.LIST_API_LOOP:
			if (!m_ListProxy.m_callback_task_finish)
			{
				break;
			}
			if (m_ListProxy.GetStatusCode() == BaseProxy.STATUS_ERROR)
			{
				ModeChange(MODE.ERROR);
				SA.m_APIErrorDialogCtrl.OpenErrorDialog(m_ListProxy.GetErrorCode(), (APIErrorDialogCtrl.ERROR_TYPE errorType) => ModeChange(MODE.INPUT_WAIT));
				break;
			}
			ShowList();
			ModeChange(MODE.INPUT_WAIT);
			break;
		}
	}

	private void CallList(FollowUICtrl.FollowViewType a_ViewType)
	{
		Dictionary<string, object> arg = new Dictionary<string, object>();
		if (a_ViewType == FollowUICtrl.FollowViewType.Search)
		{
			arg.Add("user_uqid", m_FollowUICtrl.searchText);
		}
		m_ListProxy.Call(LIST_API[(int)a_ViewType], arg,
			(response) =>
			{
				List<FollowDataVO> list = new List<FollowDataVO>();
				foreach (Dictionary<string, object> entry in DictionaryUtil.GetListDictionary(response, "follow"))
				{
					list.Add(DeserializeFollowData(entry));
				}
				if (a_ViewType == FollowUICtrl.FollowViewType.Search)
				{
					m_FollowlistVO.search_result_list = list;
				}
				else
				{
					m_FollowlistVO.follow_list = list;
				}
				m_FollowlistVO.curr_follow_cnt = DictionaryUtil.GetInt(response, "curr_follow_cnt");
				m_FollowlistVO.max_follow_cnt = DictionaryUtil.GetInt(response, "max_follow_cnt");
				SVO.user_data.curr_follow_cnt = m_FollowlistVO.curr_follow_cnt;
				m_ListProxy.m_callback_task_finish = true;
			},
			(response) => { m_ListProxy.m_callback_task_finish = true; });
	}

	private static FollowDataVO DeserializeFollowData(Dictionary<string, object> a_Entry)
	{
		FollowDataVO vo = new FollowDataVO();
		vo.user_id = DictionaryUtil.GetLong(a_Entry, "user_id");
		vo.friend = DictionaryUtil.GetBool(a_Entry, "friend");
		vo.user_name = DictionaryUtil.GetString(a_Entry, "user_name");
		vo.user_profile = DictionaryUtil.GetString(a_Entry, "user_profile");
		vo.user_base = DictionaryUtil.GetString(a_Entry, "user_base");
		vo.last_login_dt = DictionaryUtil.GetLong(a_Entry, "last_login_dt");
		vo.rank = DictionaryUtil.GetInt(a_Entry, "rank");
		vo.relation = DictionaryUtil.GetInt(a_Entry, "relation");
		vo.is_blacklisted_user = DictionaryUtil.GetBool(a_Entry, "block");
		vo.follow_dt = DictionaryUtil.GetLong(a_Entry, "follow_dt");
		Dictionary<string, object> chara = DictionaryUtil.GetDictionary(a_Entry, "favorite_chara");
		if (chara != null)
		{
			vo.favorite_chara = CharaProxy.ListDeserialize_chara(chara, ExcelMasterUtil.mfIsLoadAllFinish());
		}
		return vo;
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
