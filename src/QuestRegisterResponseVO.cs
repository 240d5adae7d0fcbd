/*
 * Holds the QuestResult answer as read-only properties that are set once in the constructor.
 * Callers pass every field positionally, so each call site must follow the parameter order
 * exactly. The item dictionary is reduced to an item id and an after-count. GotEventPoint works
 * out the gain from the before and after pair. IsOpenTargetCharaStory searches the raw story-open
 * entries for one character.
 */
using System.Collections.Generic;

/// <summary>
/// The answer to QuestResult: the rewards (drops, first clear, missions, event points), the player's rank and EXP, what
/// recovers over time, the party's growth, the stories opened and the item the quest used (item: {item_id, cnt_after}).
/// Nothing reads the records (clear time, combo, score), exp, max_party_cnt, max_salvage_cnt, chara_burnish and
/// challenge_ticket_before: they are passed but not kept.
/// </summary>
public class QuestRegisterResponseVO
{
	/// <summary>
	/// Many neighbouring parameters share a type, such as the long and int before/after pairs. Two
	/// swapped arguments therefore still compile and silently give wrong values, so change this
	/// list and its callers together.
	/// </summary>
	public QuestRegisterResponseVO(long a_fastest_clear_time_before,
	                               long a_fastest_clear_time_after,
	                               int a_highest_max_combo_before,
	                               int a_highest_max_combo_after,
	                               long a_highest_score_before,
	                               long a_highest_score_after,
	                               bool a_helper_can_follow,
	                               List<string> a_reward_order,
	                               List<RewardBase> a_drop_reward,
	                               long a_drop_copper_coin,
	                               long a_drop_copper_coin_buff,
	                               bool a_first_clear,
	                               List<RewardBase> a_first_clear_reward,
	                               List<RewardBase> a_mission_reward,
	                               List<RewardBase> a_event_point_reward,
	                               int a_rank_before,
	                               int a_rank_after,
	                               long a_exp,
	                               long a_exp_before,
	                               long a_exp_after,
	                               List<long> a_exp_table,
	                               int a_max_party_cnt_before,
	                               int a_max_party_cnt_after,
	                               int a_max_salvage_cnt_before,
	                               int a_max_salvage_cnt_after,
	                               int a_event_point_before,
	                               int a_event_point_after,
	                               int a_general_event_point,
	                               int a_special_effect_event_point,
	                               int a_add_round_cnt,
	                               int a_curr_follow_cnt,
	                               int a_max_follow_cnt,
	                               MandateVO a_exp_boost,
	                               MandateVO a_quest_key,
	                               MandateVO a_event_key,
	                               MandateVO a_chara_burnish,
	                               string a_next_quest_id,
	                               List<CharaGrowthPatternResponseVO> a_party,
	                               List<Dictionary<string, object>> a_chara_story_open,
	                               int a_challenge_ticket_before,
	                               int a_challenge_ticket_after,
	                               Dictionary<string, object> a_item)
	{
		helper_can_follow = a_helper_can_follow;
		// Lists and dictionaries are stored as the references passed in. Later changes the caller
		// makes to them show through these properties.
		reward_order = a_reward_order;
		drop_reward = a_drop_reward;
		drop_copper_coin = a_drop_copper_coin;
		drop_copper_coin_buff = a_drop_copper_coin_buff;
		first_clear = a_first_clear;
		first_clear_reward = a_first_clear_reward;
		mission_reward = a_mission_reward;
		event_point_reward = a_event_point_reward;
		rank_before = a_rank_before;
		rank_after = a_rank_after;
		exp_before = a_exp_before;
		exp_after = a_exp_after;
		exp_table = a_exp_table;
		event_point_before = a_event_point_before;
		event_point_after = a_event_point_after;
		general_event_point = a_general_event_point;
		special_effect_event_point = a_special_effect_event_point;
		add_round_cnt = a_add_round_cnt;
		curr_follow_cnt = a_curr_follow_cnt;
		max_follow_cnt = a_max_follow_cnt;
		exp_boost = a_exp_boost;
		quest_key = a_quest_key;
		event_key = a_event_key;
		next_quest_id = a_next_quest_id;
		party = a_party;
		chara_story_open = a_chara_story_open;
		challenge_ticket_after = a_challenge_ticket_after;
		// Without an item dictionary, consume_item_id is an empty string and
		// consume_item_after_cnt is 0.
		consume_item_id = a_item != null ? DictionaryUtil.GetString(a_item, "item_id") : string.Empty;
		consume_item_after_cnt = a_item != null ? DictionaryUtil.GetInt(a_item, "cnt_after") : 0;
	}

	/// <summary>
	/// Every setter is private, so a response cannot change after it is built.
	/// </summary>
	public bool helper_can_follow { get; private set; }
	public List<string> reward_order { get; private set; }
	public List<RewardBase> drop_reward { get; private set; }
	public long drop_copper_coin { get; private set; }
	public long drop_copper_coin_buff { get; private set; }
	public bool first_clear { get; private set; }
	public List<RewardBase> first_clear_reward { get; private set; }
	public List<RewardBase> mission_reward { get; private set; }
	public List<RewardBase> event_point_reward { get; private set; }
	public int rank_before { get; private set; }
	public int rank_after { get; private set; }
	public long exp_before { get; private set; }
	public long exp_after { get; private set; }
	public List<long> exp_table { get; private set; }
	public int event_point_before { get; private set; }
	public int event_point_after { get; private set; }
	public int general_event_point { get; private set; }
	public int special_effect_event_point { get; private set; }
	public int add_round_cnt { get; private set; }
	public int curr_follow_cnt { get; private set; }
	public int max_follow_cnt { get; private set; }
	public MandateVO exp_boost { get; private set; }
	public MandateVO quest_key { get; private set; }
	public MandateVO event_key { get; private set; }
	public string next_quest_id { get; private set; }
	public List<CharaGrowthPatternResponseVO> party { get; private set; }
	/// <summary>
	/// Keeps the entries as raw dictionaries. IsOpenTargetCharaStory reads their chara_id key.
	/// </summary>
	public List<Dictionary<string, object>> chara_story_open { get; private set; }
	public int challenge_ticket_after { get; private set; }
	public string consume_item_id { get; private set; }
	public int consume_item_after_cnt { get; private set; }

	/// <summary>The event points this quest gave.</summary>
	public int GotEventPoint()
	{
		// With event_point_before 120 and event_point_after 150 this gives 30. It is 0 when both
		// are 0, and negative if the after value is the smaller.
		return event_point_after - event_point_before;
	}

	/// <summary>True when the quest opened a story of that character.</summary>
	public bool IsOpenTargetCharaStory(string a_chara_id)
	{
		// Returns false when no list was passed. Null entries are skipped, and ids are compared as
		// strings with ordinal equality, so "10" does not match "010".
		return chara_story_open != null && chara_story_open.Exists(x => x != null && DictionaryUtil.GetString(x, "chara_id") == a_chara_id);
	}
}
