using System.Collections.Generic;

/// <summary>
/// The answer to a gift to a character (CharaProxy's Gifting / Burnish): how well it went, the character's trust before
/// and after (also after the after-care), the stories it opened, and the gifts and rewards it brought.
/// </summary>
public class GiftingResponseVo
{
	public GiftingResponseVo(string a_success_degree,
	                         CharaTrustGrowthPatternResponseVO a_chara,
	                         List<Dictionary<string, object>> a_chara_story_open,
	                         List<string> a_reward_order,
	                         List<RewardBase> a_return_gift,
	                         List<RewardBase> a_reward_gift,
	                         List<RewardBase> a_reward_gift_after,
	                         CharaTrustGrowthPatternResponseVO a_chara_after_care,
	                         List<Dictionary<string, object>> a_chara_story_open_after_care)
	{
		success_degree = a_success_degree;
		chara = a_chara;
		chara_story_open = a_chara_story_open;
		reward_order = a_reward_order;
		return_gift = a_return_gift;
		reward_gift = a_reward_gift;
		reward_gift_after = a_reward_gift_after;
		chara_after_care = a_chara_after_care;
		chara_story_open_after_care = a_chara_story_open_after_care;
	}

	public string success_degree { get; set; }
	public CharaTrustGrowthPatternResponseVO chara { get; set; }
	public List<Dictionary<string, object>> chara_story_open { get; set; }
	public List<string> reward_order { get; set; }
	public List<RewardBase> return_gift { get; set; }
	public List<RewardBase> reward_gift { get; set; }
	public List<RewardBase> reward_gift_after { get; set; }
	public CharaTrustGrowthPatternResponseVO chara_after_care { get; set; }
	public List<Dictionary<string, object>> chara_story_open_after_care { get; set; }
}
