/*
 * Row type of the text table, an id and its text_ja string, with the asset holding the rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class text_mast_VO
{
	public string id;
	public string text_ja;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class text_mast_VOs : ScriptableObject
{
	public List<text_mast_VO> elements = new List<text_mast_VO>();
}
