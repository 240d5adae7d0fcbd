/*
 * Serializable reward row carrying chapter, quest, dificality and unsigned mission_id with
 * mission_type_id and item_info.
 */
using System;
using UnityEngine;

[Serializable]
public class battle_quest_mission_reward_mast_VO
{
	public string chapter_id;

	public string quest_id;

	public int dificality;

	public uint mission_id;

	public string mission_type_id;

	public string item_info;
}
