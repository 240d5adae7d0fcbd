/*
 * Row type of the battle tutorial table and its asset; a row is found by stage_id, wave and timing
 * and holds a tutorial id and four texts, each with an additional text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class tutorial_battle_mast_VO
{
	public string stage_id;
	public int wave;
	public int timing;
	public int tutorial_id;
	public string text1;
	public string addtext1;
	public string text2;
	public string addtext2;
	public string text3;
	public string addtext3;
	public string text4;
	public string addtext4;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class tutorial_battle_mast_VOs : ScriptableObject
{
	public List<tutorial_battle_mast_VO> elements = new List<tutorial_battle_mast_VO>();
}
