/*
 * Serializable soul release row with unsigned release_rank and release_level plus an item_info
 * string.
 */
using System;
using UnityEngine;

[Serializable]
public class chara_soul_release_mast_VO
{
	public string soul_id;

	public string soul_name;

	public string soul_desc;

	public string soul_type;

	public uint release_rank;

	public uint release_level;

	public string item_info;
}
