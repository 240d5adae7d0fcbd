/*
 * Row type of the move table and its asset; a row gives a character id, row id and end time, a
 * shape type with offset and size, a position, and type, param, through and return values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class move_VO
{
	public string chara_id;
	public int id;
	public float end_time;
	public int shape_type;
	public float shape_x;
	public float shape_y;
	public float shape_z;
	public float size_x;
	public float size_y;
	public float size_z;
	public float x;
	public float y;
	public float z;
	public int type;
	public string param;
	public int through;
	public int return_type;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class move_VOs : ScriptableObject
{
	public List<move_VO> elements = new List<move_VO>();
}
