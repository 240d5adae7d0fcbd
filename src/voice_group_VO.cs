/*
 * Row type of the voice group table, a character id, voice key and voice id, with the asset
 * holding the rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class voice_group_VO
{
	public string chara_id;
	public string voice_key;
	public string voice_id;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class voice_group_VOs : ScriptableObject
{
	public List<voice_group_VO> elements = new List<voice_group_VO>();
}
