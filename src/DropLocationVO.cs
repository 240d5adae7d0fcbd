/*
 * Lists where a drop can be obtained, grouped under one drop_id: quest locations with chapter,
 * quest, difficulty and rarity, and request locations by type and id.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropLocationListToQuestVO
{
	public string chapter_id;
	public string quest_id;
	public int dificality;
	public int rarity;

	/// <summary>
	/// The parameterless constructors start strings empty and numbers at 0 rather than null.
	/// </summary>
	public DropLocationListToQuestVO()
	{
		chapter_id = string.Empty;
		quest_id = string.Empty;
		dificality = 0;
		rarity = 0;
	}

	public DropLocationListToQuestVO( string a_chapter_id, string a_quest_id, int a_dificality, int a_rarity )
	{
		chapter_id = a_chapter_id;
		quest_id = a_quest_id;
		dificality = a_dificality;
		rarity = a_rarity;
	}
}

public class DropLocationListToRequestVO
{
	public string request_type_id;
	public string request_id;

	public DropLocationListToRequestVO()
	{
		request_type_id = string.Empty;
		request_id = string.Empty;
	}

	public DropLocationListToRequestVO( string a_request_type_id, string a_request_id )
	{
		request_type_id = a_request_type_id;
		request_id = a_request_id;
	}
}

public class DropLocationVO
{
	public string drop_id;
	public List<DropLocationListToQuestVO> drop_quest_location_list;
	public List<DropLocationListToRequestVO> drop_request_location_list;

	public DropLocationVO()
	{
		drop_id = string.Empty;
		drop_quest_location_list = new List<DropLocationListToQuestVO>();
		drop_request_location_list = new List<DropLocationListToRequestVO>();
	}

	/// <summary>
	/// The lists are stored as given, so they may be shared with the caller or be null.
	/// </summary>
	public DropLocationVO( string a_drop_id, List<DropLocationListToQuestVO> a_drop_quest_location_list, List<DropLocationListToRequestVO> a_drop_request_location_list )
	{
		drop_id = a_drop_id;
		drop_quest_location_list = a_drop_quest_location_list;
		drop_request_location_list = a_drop_request_location_list;
	}

	/// <summary>
	/// Returns the number of quest locations plus request locations, counting a null list as 0. For
	/// 3 quest entries and a null request list it returns 3.
	/// </summary>
	public int GetDropLocationCount()
	{
		int questCount = drop_quest_location_list == null ? 0 : drop_quest_location_list.Count;
		int requestCount = drop_request_location_list == null ? 0 : drop_request_location_list.Count;

		return questCount + requestCount;
	}
}
