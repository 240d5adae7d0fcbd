/*
 * Serializable mission type row: string id, description and type plus an int parameter.
 */
using System;
using UnityEngine;

[Serializable]
public class battle_quest_mission_mast_VO
{
	public string mission_type_id;

	public string mission_desc;

	public string mission_type;

	public int mission_param;
}
