/*
 * Holds a daily mission reward: a string order list, a RewardBase, and the raw reward
 * dictionaries.
 */
using System.Collections.Generic;

public class DailyMissionRewardVO
{
	public DailyMissionRewardVO()
	{
		reward_order = new List<string>();
		daily_mission_reward = null;
		reward_List = new List<Dictionary<string, System.Object>>();
	}
	
	public DailyMissionRewardVO( List<string> _reward_order,
	                             RewardBase _daily_mission_reward ,
	                             List<Dictionary<string, System.Object>> _reward_List )
	{
		reward_order = _reward_order;
		daily_mission_reward = _daily_mission_reward ;
		reward_List = _reward_List ;
	}
	
	public List<string> reward_order { get; private set ; }
	public RewardBase daily_mission_reward { get; private set ; }
	public List<Dictionary<string, System.Object>> reward_List { get; private set ; }
	
	//--------------------------------------------------------------------------------------
	// GetEmptyVO
	//--------------------------------------------------------------------------------------
	public static DailyMissionRewardVO EmptyDailyMissionRewardVO
	{
		// Returns a new instance on every read with all three members null, unlike the
		// parameterless constructor, which creates empty lists. Callers must check for null.
		get{ return new DailyMissionRewardVO(null,null,null); }
	}
}
