/*
 * Sends follow-related calls through shared static BaseProxy objects and turns list replies into
 * FollowDataVO records. Every success and error handler sets its proxy's m_callback_task_finish
 * flag. Unfollow, Block and Unblock each use their own proxy through UserCall, while all three
 * list kinds share m_List. Follow counts found in replies are copied into SVO.user_data.
 */
using System.Collections.Generic;

/// <summary>
/// Following another player (Follow, Unfollow, Block, Unblock) and the follow lists (Followlist, Followerlist, Search).
/// </summary>
public class FollowProxy
{
	/// <summary>Where the follow was made from (sent with it).</summary>
	public enum FollowBy
	{
		UserInfo,
		Helper,
	}

	/// <summary>
	/// These proxies are static, so the finish flag belongs to a kind of call rather than to a
	/// single request.
	/// </summary>
	public static BaseProxy m_Follow = new BaseProxy();
	public static BaseProxy m_Unfollow = new BaseProxy();
	public static BaseProxy m_Block = new BaseProxy();
	public static BaseProxy m_Unblock = new BaseProxy();
	public static BaseProxy m_List = new BaseProxy();

	/// <summary>
	/// Indexed by (int)FollowViewType, so the order must match NowChatting, Follower, Search; Max
	/// has no entry.
	/// </summary>
	private static readonly string[] LIST_API = { "Followlist", "Followerlist", "Search" };

	public static void Follow(long a_user_id, FollowBy a_FollowBy)
	{
		Dictionary<string, object> arg = new Dictionary<string, object>();
		arg.Add("user_id", a_user_id);
		// The enum is sent as its number: UserInfo is 0 and Helper is 1.
		arg.Add("follow_by", (int)a_FollowBy);
		m_Follow.Call("Follow", arg,
			(response) =>
			{
				// The count is updated only when the reply carries it; otherwise the previous
				// value is kept.
				if (response.ContainsKey("curr_follow_cnt"))
				{
					SVO.user_data.curr_follow_cnt = DictionaryUtil.GetInt(response, "curr_follow_cnt");
				}
				m_Follow.m_callback_task_finish = true;
			},
			(response) =>
			{
				// The error handler also sets the flag, so a failed call is still marked finished.
				m_Follow.m_callback_task_finish = true;
			});
	}

	public static void Unfollow(long a_user_id)
	{
		UserCall(m_Unfollow, "Unfollow", a_user_id);
	}

	public static void Block(long a_user_id)
	{
		UserCall(m_Block, "Block", a_user_id);
	}

	public static void Unblock(long a_user_id)
	{
		UserCall(m_Unblock, "Unblock", a_user_id);
	}

	private static void UserCall(BaseProxy a_Proxy, string a_ApiName, long a_user_id)
	{
		Dictionary<string, object> arg = new Dictionary<string, object>();
		arg.Add("user_id", a_user_id);
		a_Proxy.Call(a_ApiName, arg,
			(response) => { a_Proxy.m_callback_task_finish = true; },
			(response) => { a_Proxy.m_callback_task_finish = true; });
	}

	/// <summary>
	/// The tab's list into a_FollowlistVO (the search tab: the player whose id is a_user_uqid), with the follow counts.
	/// </summary>
	public static void List_Call(FollowUICtrl.FollowViewType a_ViewType, string a_user_uqid, FollowlistVO a_FollowlistVO)
	{
		Dictionary<string, object> arg = new Dictionary<string, object>();
		// Only the search tab sends user_uqid; the other tabs send an empty argument set.
		if (a_ViewType == FollowUICtrl.FollowViewType.Search)
		{
			arg.Add("user_uqid", a_user_uqid);
		}
		m_List.Call(LIST_API[(int)a_ViewType], arg,
			(response) =>
			{
				List<FollowDataVO> list = new List<FollowDataVO>();
				foreach (Dictionary<string, object> entry in DictionaryUtil.GetListDictionary(response, "follow"))
				{
					list.Add(DeserializeFollowData(entry));
				}
				// Search results and the follow or follower list go to different fields, so a
				// search leaves the list untouched.
				if (a_ViewType == FollowUICtrl.FollowViewType.Search)
				{
					a_FollowlistVO.search_result_list = list;
				}
				else
				{
					a_FollowlistVO.follow_list = list;
				}
				a_FollowlistVO.curr_follow_cnt = DictionaryUtil.GetInt(response, "curr_follow_cnt");
				a_FollowlistVO.max_follow_cnt = DictionaryUtil.GetInt(response, "max_follow_cnt");
				// The list reply also refreshes the player's own follow count.
				SVO.user_data.curr_follow_cnt = a_FollowlistVO.curr_follow_cnt;
				m_List.m_callback_task_finish = true;
			},
			(response) => { m_List.m_callback_task_finish = true; });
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
		// The reply field named block feeds is_blacklisted_user.
		vo.is_blacklisted_user = DictionaryUtil.GetBool(a_Entry, "block");
		vo.follow_dt = DictionaryUtil.GetLong(a_Entry, "follow_dt");
		Dictionary<string, object> chara = DictionaryUtil.GetDictionary(a_Entry, "favorite_chara");
		// Without favorite_chara, the field keeps its default value.
		if (chara != null)
		{
			// Whether all master data has finished loading is passed on to the chara deserializer.
			vo.favorite_chara = CharaProxy.ListDeserialize_chara(chara, ExcelMasterUtil.mfIsLoadAllFinish());
		}
		return vo;
	}
}
