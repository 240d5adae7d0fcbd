/*
 * Serializable daily mission row; times is unsigned and every other field is a string.
 */
using System;
using UnityEngine;

[Serializable]
public class daily_mission_mast_VO
{
	public string daily_mission_id;

	public string daily_mission_type;

	public string mission_name;

	public string complete_cinditon;

	public uint times;

	public string clear_item_info;
}
