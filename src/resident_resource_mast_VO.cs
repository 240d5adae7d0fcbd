/*
 * Row type of the resident resource table, a type, key and level, plus the asset holding the rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class resident_resource_mast_VO
{
	public int type;
	public string key;
	public int level;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class resident_resource_mast_VOs : ScriptableObject
{
	public List<resident_resource_mast_VO> elements = new List<resident_resource_mast_VO>();
}
