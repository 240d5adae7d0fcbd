using System.Collections.Generic;

/// <summary>
/// Following another player (Follow).
/// </summary>
public class FollowProxy
{
	/// <summary>Where the follow was made from (sent with it).</summary>
	public enum FollowBy
	{
		UserInfo,
		Helper,
	}

	public static BaseProxy m_Follow = new BaseProxy();

	public static void Follow(long a_user_id, FollowBy a_FollowBy)
	{
		Dictionary<string, object> arg = new Dictionary<string, object>();
		arg.Add("user_id", a_user_id);
		arg.Add("follow_by", (int)a_FollowBy);
		m_Follow.Call("Follow", arg,
			(response) =>
			{
				if (response.ContainsKey("curr_follow_cnt"))
				{
					SVO.user_data.curr_follow_cnt = DictionaryUtil.GetInt(response, "curr_follow_cnt");
				}
				m_Follow.m_callback_task_finish = true;
			},
			(response) =>
			{
				m_Follow.m_callback_task_finish = true;
			});
	}
}
