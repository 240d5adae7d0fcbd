/*
 * Serializable row for a chara_id and id holding an end_time and ten numbered pairs,
 * next_condition_type_N with next_motion_id_N for N from 1 to 10. The pairs are separate int
 * fields rather than an array, so an eleventh pair needs two new fields.
 */
using System;
using UnityEngine;

[Serializable]
public class chain_VO
{
	public string chara_id;

	public int id;

	public float end_time;

	public int next_condition_type_1;

	public int next_motion_id_1;

	public int next_condition_type_2;

	public int next_motion_id_2;

	public int next_condition_type_3;

	public int next_motion_id_3;

	public int next_condition_type_4;

	public int next_motion_id_4;

	public int next_condition_type_5;

	public int next_motion_id_5;

	public int next_condition_type_6;

	public int next_motion_id_6;

	public int next_condition_type_7;

	public int next_motion_id_7;

	public int next_condition_type_8;

	public int next_motion_id_8;

	public int next_condition_type_9;

	public int next_motion_id_9;

	public int next_condition_type_10;

	public int next_motion_id_10;
}
