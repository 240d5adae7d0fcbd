/*
 * Row type of the request type table, an id with a name and description, plus the asset holding
 * those rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class request_type_mast_VO
{
	public string request_type_id;
	public string request_type_name;
	public string request_type_desc;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class request_type_mast_VOs : ScriptableObject
{
	public List<request_type_mast_VO> elements = new List<request_type_mast_VO>();
}
