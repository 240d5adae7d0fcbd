/*
 * Serializable timed color row with separate r, g, b, a floats and a fade_time.
 */
using System;
using UnityEngine;

[Serializable]
public class color_VO
{
	public string chara_id;

	public int id;

	public float end_time;

	public int target_anim;

	public float fade_time;

	public float r;

	public float g;

	public float b;

	public float a;
}
