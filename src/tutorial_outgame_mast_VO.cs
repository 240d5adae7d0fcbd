/*
 * Row type of the out-of-game tutorial table, a category number and an image name, with the asset
 * holding the rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class tutorial_outgame_mast_VO
{
	public int category;
	public string image;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class tutorial_outgame_mast_VOs : ScriptableObject
{
	public List<tutorial_outgame_mast_VO> elements = new List<tutorial_outgame_mast_VO>();
}
