/*
 * Asset that stores the gacha weight rows in one list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
public class gacha_weight_mast_VOs : ScriptableObject
{
	public List<gacha_weight_mast_VO> elements = new List<gacha_weight_mast_VO>();
}
