/*
 * Serializable per-rarity quest row: after chapter, quest, dificality and rarity come map_file and
 * signed or unsigned map level, count, time and evaluation settings.
 */
using System;
using UnityEngine;

[Serializable]
public class battle_quest_rarity_mast_VO
{
	public string chapter_id;

	public string quest_id;

	public int dificality;

	public int rarity;

	public string map_file;

	public int map_add_lv;

	public int map_mul_lv;

	public uint map_num;

	public uint aim_time;

	public int friend_appear_map;

	public uint evaluation_type;

	public uint map_clear_add_lv;
}
