/*
 * Row type of the recommended force table and its asset: per difficulty, default and maximum hp,
 * attack and defense, a growth id for each stat and a correction value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class recommended_force_mast_VO
{
	public int dificality;
	public int hp_default;
	public int attack_default;
	public int defense_default;
	public int hp_max;
	public int attack_max;
	public int defense_max;
	public string hp_growth_id;
	public string attack_growth_id;
	public string defense_growth_id;
	public int correction;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class recommended_force_mast_VOs : ScriptableObject
{
	public List<recommended_force_mast_VO> elements = new List<recommended_force_mast_VO>();
}
