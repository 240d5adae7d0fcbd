/*
 * Serializable gacha step row per gacha_control_id and unsigned step_no; consume, discount and
 * weight ids come in _1 and _n variants, followed by unsigned display and rate fields and
 * k_discount_item_info_n.
 */
using System;
using UnityEngine;

[Serializable]
public class gacha_step_mast_VO
{
	public string gacha_control_id;

	public uint step_no;

	public string image_id;

	public string consume_item_info_1;

	public string discount_item_info_1;

	public string gacha_weight_id_1;

	public string consume_item_info_n;

	public string discount_item_info_n;

	public string gacha_weight_id_n;

	public uint step_disp;

	public uint rate_type;

	public string k_discount_item_info_n;
}
