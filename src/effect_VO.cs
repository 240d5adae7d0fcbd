/*
 * Serializable effect placement row for a chara_id and id: effect and anime settings, then
 * position, angle, scale and color, each split into per-axis or per-channel floats. type is a
 * float, while turn_type and start_mode are ints.
 */
using System;
using UnityEngine;

[Serializable]
public class effect_VO
{
	public string chara_id;

	public int id;

	public float end_time;

	public float type;

	public string effect_id;

	public string effect_param;

	public string anime_id;

	public float anime_speed;

	public float offset_time;

	public float anime_time;

	public int turn_type;

	public int start_mode;

	public float x;

	public float y;

	public float z;

	public float angle_x;

	public float angle_y;

	public float angle_z;

	public float scale_x;

	public float scale_y;

	public float scale_z;

	public float color_r;

	public float color_g;

	public float color_b;

	public float color_a;
}
