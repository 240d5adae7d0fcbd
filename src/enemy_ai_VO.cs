/*
 * Serializable enemy AI row for an enemy_id and ai number, with shape, range, move and timing
 * fields, four numbered target_cond, target and target_region triples, and four numbered cond,
 * next_ai and weight triples. The numbered groups are separate int fields, so changing their count
 * means adding or removing fields.
 */
using System;
using UnityEngine;

[Serializable]
public class enemy_ai_VO
{
	public string enemy_id;

	public int ai;

	public string name;

	public string description;

	public int shape_center;

	public int shape_type;

	public float range;

	public float size1;

	public float size2;

	public int move;

	public float end_time;

	public float cooltime;

	public int turn;

	public int target_cond1;

	public int target1;

	public int target_region1;

	public int target_cond2;

	public int target2;

	public int target_region2;

	public int target_cond3;

	public int target3;

	public int target_region3;

	public int target_cond4;

	public int target4;

	public int target_region4;

	public int cond_check_type;

	public int cond_1;

	public int next_ai_1;

	public int weight_1;

	public int cond_2;

	public int next_ai_2;

	public int weight_2;

	public int cond_3;

	public int next_ai_3;

	public int weight_3;

	public int cond_4;

	public int next_ai_4;

	public int weight_4;
}
