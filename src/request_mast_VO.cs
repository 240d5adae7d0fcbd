/*
 * Row type of the request table and its asset; a row is keyed by request_type_id and request_id
 * and holds a duration in minutes, success conditions, display text and a progress value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class request_mast_VO
{
	public string request_type_id;
	public string request_id;
	public uint duration_minute;
	public string success_condition_status;
	public string success_condition_chara_id;
	public string request_name;
	public string request_desc;
	public uint progress;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class request_mast_VOs : ScriptableObject
{
	public List<request_mast_VO> elements = new List<request_mast_VO>();
}
