/*
 * Describes one daily mission as received from the server, and derives its clear_state when built
 * with values.
 */
using System.Collections.Generic;

public class DailyMissionVO
{
	public DailyMissionVO(){}
	
	public DailyMissionVO(string _daily_mission_id,
	                      string _daily_mission_type,
	                      int _target_times,
	                      int _clear_times,
	                      long _receive_time,
	                      List<string> _reward_order,
	                      RewardBase _daily_mission_reward )
	{
		daily_mission_id = _daily_mission_id;
		daily_mission_type = _daily_mission_type;
		target_times = _target_times;
		clear_times = _clear_times;
		receive_time = _receive_time;
		reward_order = _reward_order;
		daily_mission_reward = _daily_mission_reward;

		// A mission is clear once clear_times reaches target_times. Clear with receive_time above
		// 0 gives RECEIVED, clear with 0 gives ATTAINED, and not clear gives NOATTAIN; for
		// example, 5 of 5 with receive 0 is ATTAINED. A clear mission with a negative receive_time
		// matches no branch and keeps the enum default.
		bool isClear = clear_times >= target_times;

		if ( isClear == true && 0 < receive_time )
		{
			clear_state = eDailyMissionContentClearState.RECEIVED;
		}
		else if ( isClear == true && receive_time == 0 )
		{
			clear_state = eDailyMissionContentClearState.ATTAINED;
		}
		else if ( isClear == false )
		{
			clear_state = eDailyMissionContentClearState.NOATTAIN;
		}
	}
	
	public string daily_mission_id { get; private set ; }
	public string daily_mission_type { get; private set ; }
	
	public eDailyMissionType DailyMissionType
	{
		get
		{
			// Maps the server type code to eDailyMissionType. Any other code, including null,
			// gives NONE.
			switch( daily_mission_type )
			{
			case "main":	return eDailyMissionType.MAIN_QUEST;
			case "pwrup":	return eDailyMissionType.ACC_LEVEL_UP;
			case "slv":		return eDailyMissionType.REQUEST;
			case "gft":		return eDailyMissionType.GIFTING;
			case "fgch":	return eDailyMissionType.FREE_GACHA;
			default: 		return eDailyMissionType.NONE;
			}
		}
	}
	
	public int target_times { get; private set ; }
	public int clear_times { get; private set ; }
	public long receive_time { get; private set ; }
	
	public List<string> reward_order { get; private set ; }
	public RewardBase daily_mission_reward { get; private set ; }

	public eDailyMissionContentClearState clear_state { get; set ; }
	
	public void UpdateReceiveDt( long _dt )
	{
		// Only receive_time changes. clear_state is not recomputed, so callers set it themselves
		// if needed.
		receive_time = _dt;
	}
}
