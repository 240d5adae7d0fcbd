/*
 * Holds a daily mission list with its time fields and banner, and reports the missions that are
 * cleared but not yet received.
 */
using System.Collections.Generic;

public class DailyMissionListVO
{
	public DailyMissionListVO()
	{
		to_time = 0;
		mission_list = new List<DailyMissionVO>() ;
	}
	
	public long to_time{ get; set; }
	public string banner_image_url{ get; set; }
	public long moddt{ get; set; }
	public long last_moddt{ get; set; }
	
	public List<DailyMissionVO> mission_list{ get; set; }
	
	/// <summary>
	/// A mission counts when clear_times has reached target_times and receive_time is 0; null
	/// entries are skipped. For target 3, clear 3 and receive 0 it counts. The result always equals
	/// the length of GetCleardMissionIdList.
	/// </summary>
	public int GetClearedCount()
	{
		int count = 0 ;
		
		for( int i=0; i < mission_list.Count ; ++i )
		{
			if( mission_list[i] != null && mission_list[i].clear_times >= mission_list[i].target_times && mission_list[i].receive_time == 0 )
			{
				count++;
			}
		}
		
		return count;
	}

	public List<string> GetCleardMissionIdList()
	{
		List<string> list = new List<string>();

		for( int i=0; i < mission_list.Count ; ++i )
		{
			if( mission_list[i] != null && mission_list[i].clear_times >= mission_list[i].target_times && mission_list[i].receive_time == 0 )
			{
				list.Add( mission_list[i].daily_mission_id );
			}
		}
		
		return list;
	}
}
