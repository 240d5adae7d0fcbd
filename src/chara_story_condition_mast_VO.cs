/*
 * Serializable story row for a chara_id and scenario_id with signed chara_level and
 * chara_trust_level values.
 */
using System;
using UnityEngine;

[Serializable]
public class chara_story_condition_mast_VO
{
	public string chara_id;

	public string scenario_id;

	public string scenario_type;

	public uint scenario_num;

	public string scenario_title;

	public string scenario_name;

	public string relation_chara_id;

	public int chara_level;

	public int chara_trust_level;
}
