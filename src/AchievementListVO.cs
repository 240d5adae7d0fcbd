/*
 * Collects one achievement listing with its banner and timing fields, and picks out the entries
 * that are achieved but not yet rewarded: a non-zero achievement_dt with a zero
 * incentive_receive_dt.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementListVO
{
	public string banner_image_url;
	public long moddt;
	public long last_moddt;
	public string event_achievement_control_id;
	public string event_id;
	public long disp_end;

	public List<AchievementVO> list;

	public AchievementListVO ()
	{
		list = new List<AchievementVO>();
	}

	public int GetClearedCount()
	{
		int clear = 0;

		for( int i =  0; i < list.Count; i ++ )
		{
			if( list[i].achievement_dt != 0 && list[i].incentive_receive_dt == 0 )
			{
				clear ++;
			}
		}

		return clear;
	}

	/// <summary>
	/// Uses the same test as GetClearedCount, so for an unchanged list its Count always equals that
	/// method's result.
	/// </summary>
	public List<string> GetCleardMissionIdList()
	{
		List<string> idList = new List<string>();

		for( int i = 0; i < list.Count; i++ )
		{
			if( list[i].achievement_dt != 0 && list[i].incentive_receive_dt == 0 )
			{
				idList.Add(list[i].achievement_id);
			}
		}

		return idList;
	}
}
