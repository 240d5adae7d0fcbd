/*
 * Row type of the motion table and its asset; a row ties a character id and row id to an end time,
 * animation ids and speed, and ids of chain, move, attack, effect, charge effect and sound
 * entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class motion_VO
{
	public string chara_id;
	public int id;
	public float end_time;
	public string anime_id;
	public string anime_id2;
	public float anime_speed;
	public float anime2_z_offset;
	public int anime_loop;
	public int chain_id;
	public int move_id;
	public int attack_id;
	public int effect_id;
	public int charge_loop_effect_id;
	public int charge_effect_id;
	public int se_id;
	public int invalid;
	public string invalid_param;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class motion_VOs : ScriptableObject
{
	public List<motion_VO> elements = new List<motion_VO>();
}
