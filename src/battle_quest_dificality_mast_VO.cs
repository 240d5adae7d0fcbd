/*
 * Serializable per-dificality quest row carrying chapter_id, quest_id and a signed dificality,
 * with string fields for first-clear items, condition, three mission types and enemies, plus
 * unsigned cost, force and level values and one bool.
 */
using System;
using UnityEngine;

[Serializable]
public class battle_quest_dificality_mast_VO
{
	public string chapter_id;

	public string quest_id;

	public int dificality;

	public string first_clear_item_info;

	public uint recommended_force;

	public string condition_id;

	public string condition_desc;

	public string mission_type_1;

	public string mission_type_2;

	public string mission_type_3;

	public string enemy_list;

	public uint cost;

	public bool recommended_force_automated;

	public uint recommended_level;

	public uint limit_add_lv_clear_cnt;

	public uint add_round_recommended_force;
}
