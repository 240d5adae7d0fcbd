/*
 * Row type of the rot table and its asset: character id, row id, end time, type, three angles and
 * a position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class rot_VO
{
	public string chara_id;
	public int id;
	public float end_time;
	public int type;
	public float angle_y;
	public float angle_z;
	public float x;
	public float y;
	public float z;
	public float angle_x;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class rot_VOs : ScriptableObject
{
	public List<rot_VO> elements = new List<rot_VO>();
}
