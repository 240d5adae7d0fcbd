/*
 * Row type of the shop table and its asset: goods id, item info text, goods count, name,
 * description and stock count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class shop_mast_VO
{
	public string goods_id;
	public string item_info;
	public uint goods_num;
	public string name;
	public string desc;
	public int stock_num;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class shop_mast_VOs : ScriptableObject
{
	public List<shop_mast_VO> elements = new List<shop_mast_VO>();
}
