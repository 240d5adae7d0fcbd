/*
 * Row type of the growth table, a growth_id, level and rate, with the asset that holds the rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class growth_mast_VO
{
	public string growth_id;
	public int level;
	public int rate;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class growth_mast_VOs : ScriptableObject
{
	public List<growth_mast_VO> elements = new List<growth_mast_VO>();
}
