/*
 * Bundles a reward order, a reward object and raw reward dictionaries. The parameterless
 * constructor gives empty lists and a null reward.
 */
using System.Collections.Generic;

public class AchievementRewardVO
{
	public AchievementRewardVO()
	{
		reward_order = new List<string>();
		achievement_reward = null;
		reward_List = new List<Dictionary<string, object>>();
	}
	public AchievementRewardVO(List<string> _reward_order, RewardBase _achievement_reward, List<Dictionary<string, object>> _reward_List)
	{
		reward_order = _reward_order;
		achievement_reward = _achievement_reward;
		reward_List = _reward_List;
	}

	public List<string> reward_order { get; private set; }

	public RewardBase achievement_reward { get; private set; }

	public List<Dictionary<string, object>> reward_List { get; private set; }

	/// <summary>
	/// Builds a new instance on each read with all three members null, so callers must null-check
	/// the lists, unlike with the parameterless constructor.
	/// </summary>
	public static AchievementRewardVO EmptyAchievementRewardVO
	{
		get
		{
			return new AchievementRewardVO(null, null, null);
		}
	}
}
