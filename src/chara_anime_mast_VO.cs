/*
 * Serializable animation row per chara_id and unsigned face, with five numbered action_name
 * strings and a loop flag.
 */
using System;
using UnityEngine;

[Serializable]
public class chara_anime_mast_VO
{
	public string chara_id;

	public uint face;

	public string name;

	public string face_name;

	public string action_name1;

	public string action_name2;

	public string action_name3;

	public string action_name4;

	public string action_name5;

	public bool loop;
}
