/*
 * Row type of the se table and its asset: character id, row id, end time, voice key, se id,
 * volume, pitch and type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// テーブルアクセス用
/// </summary>
[System.Serializable]
public class se_VO
{
	public string chara_id;
	public int id;
	public float end_time;
	public string voice_key;
	public string se_id;
	public float volume;
	public float pitch;
	public int type;
}

/// <summary>
/// テーブルアクセス用
/// </summary>
public class se_VOs : ScriptableObject
{
	public List<se_VO> elements = new List<se_VO>();
}
