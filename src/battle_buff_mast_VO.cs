/*
 * Serializable buff definition row with start and ongoing effect and sound ids, each effect paired
 * with its own x, y, z floats. cancel_group_id is the only list field; as a List<int> it can carry
 * any number of group ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class battle_buff_mast_VO
{
	public string id;

	public int condition_type;

	public int type;

	public int group_id;

	public List<int> cancel_group_id;

	public string icon_id;

	public int effect_priority;

	public string start_effect_id;

	public int start_center_center;

	public float start_x;

	public float start_y;

	public float start_z;

	public string start_se_id;

	public string effect_id;

	public int center_center;

	public float x;

	public float y;

	public float z;

	public string attach_buff_id;

	public string end_se_id;

	public string resist_id;

	public int cancel_on_detach;

	public string param;

	public int count_down_type;

	public int limit_same_num;
}
