/*
 * Defines only the login bonus row type and its asset; each row carries sheet identity and names,
 * seven day slots of item info, seven matching additional item info slots, a sheet group id and a
 * number.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class login_bonus_mast_VO
{
	public string sheet_id;
	public int order;
	public uint sheet_type;
	public string bonus_name;
	public string campaign_name;
	public string campaign_desc;
	/// <summary>
	/// The days are separate columns rather than a list, so each day is read by its field name.
	/// </summary>
	public string item_info_day1;
	public string item_info_day2;
	public string item_info_day3;
	public string item_info_day4;
	public string item_info_day5;
	public string item_info_day6;
	public string item_info_day7;
	public string add_item_info_day1;
	public string add_item_info_day2;
	public string add_item_info_day3;
	public string add_item_info_day4;
	public string add_item_info_day5;
	public string add_item_info_day6;
	public string add_item_info_day7;
	public string sheet_group_id;
	public int no;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class login_bonus_mast_VOs : ScriptableObject
{
	public List<login_bonus_mast_VO> elements = new List<login_bonus_mast_VO>();
}
