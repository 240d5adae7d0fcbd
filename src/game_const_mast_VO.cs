/*
 * Row type for the game constant table, an id with its param kept as text, plus the asset that
 * holds the rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class game_const_mast_VO
{
	public string id;
	public string param;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class game_const_mast_VOs : ScriptableObject
{
	public List<game_const_mast_VO> elements = new List<game_const_mast_VO>();
}
