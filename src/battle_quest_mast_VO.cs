/*
 * Serializable quest row; scenario_id is a List<string>, so one quest can hold several scenario
 * ids, and is_helper is an int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class battle_quest_mast_VO
{
	public string chapter_id;

	public string quest_id;

	public string quest_name;

	public string quest_desc;

	public List<string> scenario_id;

	public int is_helper;

	public int tutorial_progress;

	public string battle_type;

	public int limit_chara_type_group;
}
