/*
 * Serializable soul sheet row per chara_id and unsigned sheet_id; the rank and level release
 * values each pair with an unsigned soul_point field, followed by soul and completion strings.
 */
using System;
using UnityEngine;

[Serializable]
public class chara_soul_sheet_mast_VO
{
	public string chara_id;

	public uint sheet_id;

	public string sheet_name;

	public uint release_sheet_rank;

	public uint release_sheet_rank_soul_point;

	public uint release_sheet_level;

	public uint release_sheet_level_soul_point;

	public string soul_id;

	public string comp_item_info;

	public string comp_soul_id;
}
