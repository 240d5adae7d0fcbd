/*
 * Flattens the player's own UserDataVO or another player's FriendDataVO into one set of properties
 * that a user-info screen can read. The parameterless constructor gives zero and empty defaults
 * instead. Only the favourite character at FavoriteCharaIndex.MAIN is copied.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserInfoViewData
{
	#region コンストラクタ
	public UserInfoViewData()
	{
		user_id = 0;
		user_name = string.Empty;
		user_profile = string.Empty;
		user_base = string.Empty;
		last_play_time = 0;

		rank = 0;
		exp = 0;
		// Starts as an empty list rather than null, so a default object has a table with no
		// entries.
		exp_table = new List<long>();
		curr_chara_cnt = 0;

		curr_accessory_cnt = 0;
		max_accessory_cnt = 0;

		curr_follow_cnt = 0;
		max_follow_cnt = 0;
		curr_follower_cnt = 0;

		favorite_chara_id = string.Empty;
		favorite_chara_level = 0;
		favorite_chara_trust_level = 0;

		relation = 0;
		block = false;
	}

	public UserInfoViewData( UserDataVO c1)
	{
		user_id = c1.user_id;
		user_name = c1.user_name;
		user_profile = c1.user_profile;
		user_base = c1.user_base;
		last_play_time = c1.last_play_time;

		rank = c1.rank;
		exp = c1.exp;
		exp_table = c1.exp_table;
		curr_chara_cnt = c1.curr_chara_cnt;

		// Skill and equipment accessory counts are summed; for example, 30 skill plus 20 equipment
		// gives 50. FriendDataVO already supplies the combined values.
		curr_accessory_cnt = c1.curr_skl_accessory_cnt + c1.curr_equ_accessory_cnt;
		max_accessory_cnt = c1.max_skl_accessory_cnt + c1.max_equ_accessory_cnt;

		curr_follow_cnt = c1.curr_follow_cnt;
		max_follow_cnt = c1.max_follow_cnt;
		curr_follower_cnt = c1.curr_follower_cnt;

		favorite_chara_id = c1.favorite.GetCharaVO(FavoriteCharaIndex.MAIN).chara_id;
		favorite_chara_level = c1.favorite.GetCharaVO(FavoriteCharaIndex.MAIN).level;
		// Only this constructor sets favorite_chara_max_level; the other two leave it at 0.
		favorite_chara_max_level = c1.favorite.GetCharaVO(FavoriteCharaIndex.MAIN).max_level;
		favorite_chara_trust_level = c1.favorite.GetCharaVO(FavoriteCharaIndex.MAIN).trust_level;

		// The viewer's own data carries no relation or block state, so both stay at their neutral
		// values of 0 and false.
		relation = 0;
		block = false;
	}

	public UserInfoViewData(FriendDataVO c1)
	{
		user_id = c1.user_id;
		user_name = c1.user_name;
		user_profile = c1.user_profile;
		user_base = c1.user_base;
		last_play_time = c1.last_play_time;

		rank = c1.rank;
		exp = c1.exp;
		exp_table = c1.exp_table;
		curr_chara_cnt = c1.curr_chara_cnt;

		curr_accessory_cnt = c1.curr_accessory_cnt;
		max_accessory_cnt = c1.max_accessory_cnt;

		curr_follow_cnt = c1.curr_follow_cnt;
		max_follow_cnt = c1.max_follow_cnt;
		curr_follower_cnt = c1.curr_follower_cnt;

		favorite_chara_id = c1.favorite.GetCharaVO(FavoriteCharaIndex.MAIN).chara_id;
		favorite_chara_level = c1.favorite.GetCharaVO(FavoriteCharaIndex.MAIN).level;
		favorite_chara_trust_level = c1.favorite.GetCharaVO(FavoriteCharaIndex.MAIN).trust_level;

		// Relation and block are taken from the friend record, the only constructor input that
		// carries them.
		relation = c1.relation;
		block = c1.is_blacklisted_user;
	}
	#endregion

	public long user_id { get; set; }
	public string user_name { get; set; }
	public string user_profile { get; set; }
	public string user_base{ get; set; }
	public long last_play_time { get; set; }

	public int rank { get; set; }
	public long exp { get; set; }
	public List<long> exp_table { get; set; }
	public int curr_chara_cnt { get; set; }

	public int curr_accessory_cnt { get; set; }
	public int max_accessory_cnt { get; set; }

	public int curr_follow_cnt { get; set; }
	public int max_follow_cnt { get; set; }
	public int curr_follower_cnt { get; set; }

	public string favorite_chara_id { get; set; }
	public int favorite_chara_level { get; set; }
	public int favorite_chara_max_level { get; set; }
	public int favorite_chara_trust_level { get; set; }

	public int relation { get; set; }
	public bool block { get; set; }
}
