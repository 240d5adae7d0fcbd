using System;
using System.Collections.Generic;

/// <summary>
/// Another player's profile (SVO.friend_data), with the relation to the player and whether the player blocked
/// them. relation is a mask: 1 the player follows them, 2 they follow the player (eFollowType order).
/// </summary>
[Serializable]
public class FriendDataVO
{
	private const int RELATION_FOLLOW = 1;

	public FriendDataVO()
	{
		user_uqid = string.Empty;
		user_name = string.Empty;
		user_profile = string.Empty;
		user_base = string.Empty;
		exp_table = new List<long>();
		favorite = new FavoriteVO(null);
	}

	public long user_id { get; set; }
	public string user_uqid { get; set; }
	public string user_name { get; set; }
	public string user_profile { get; set; }
	public string user_base { get; set; }
	public long last_play_time { get; set; }
	public long last_login_dt { get; set; }

	public int rank { get; set; }
	public int max_rank { get; set; }
	public long exp { get; set; }
	public List<long> exp_table { get; set; }
	public int curr_chara_cnt { get; set; }

	public int curr_accessory_cnt { get; set; }
	public int max_accessory_cnt { get; set; }
	public int curr_skl_accessory_cnt { get; set; }
	public int max_skl_accessory_cnt_limit { get; set; }
	public int curr_equ_accessory_cnt { get; set; }
	public int max_equ_accessory_cnt_limit { get; set; }

	public int curr_follow_cnt { get; set; }
	public int max_follow_cnt { get; set; }
	public int curr_follower_cnt { get; set; }

	public FavoriteVO favorite { get; set; }

	public int relation { get; set; }
	public bool is_blacklisted_user { get; set; }

	/// <summary>
	/// The relation, moved up by 4 when blocked (as FollowDataVO.GetFollowType).
	/// </summary>
	public eFollowType GetFollowType()
	{
		return (eFollowType)(relation + (is_blacklisted_user ? 4 : 0));
	}

	public void SetFollow() { relation |= RELATION_FOLLOW; }
	public void SetUnfollow() { relation &= ~RELATION_FOLLOW; }
	public void SetBlock() { is_blacklisted_user = true; }
	public void SetUnblock() { is_blacklisted_user = false; }
}
