/*
 * Defines only the send present row type, a Menu text, an int param and an id, and the asset
 * holding those rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class send_present_mast_VO
{
	public string Menu;
	public int param;
	public string id;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class send_present_mast_VOs : ScriptableObject
{
	public List<send_present_mast_VO> elements = new List<send_present_mast_VO>();
}
