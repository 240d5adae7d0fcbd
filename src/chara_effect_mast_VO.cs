/*
 * Serializable effect row; effect_position is a List<int> of unfixed length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class chara_effect_mast_VO
{
	public string chara_id;

	public uint effect_id;

	public string name;

	public List<int> effect_position;

	public uint direction;
}
