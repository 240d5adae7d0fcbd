/*
 * Row type of the item master table, with ids, rarity, type, display fields and a number, plus the
 * asset holding the rows that item_mast_Proxy scans.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class item_mast_VO
{
	public string item_id;
	public uint rarity;
	public string item_type;
	public string icon_type;
	public uint element_type;
	public string name;
	public string description;
	public int display_flg;
	public int no;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class item_mast_VOs : ScriptableObject
{
	public List<item_mast_VO> elements = new List<item_mast_VO>();
}
