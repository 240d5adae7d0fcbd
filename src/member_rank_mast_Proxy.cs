/*
 * Defines the member rank row type, a rank number and its display name, and the asset holding
 * those rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class member_rank_mast_VO
{
	public uint rank;
	public string user_rank_name;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class member_rank_mast_VOs : ScriptableObject
{
	public List<member_rank_mast_VO> elements = new List<member_rank_mast_VO>();
}
