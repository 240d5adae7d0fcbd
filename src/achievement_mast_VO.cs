/*
 * Serializable achievement row of string ids, category and description, unsigned category number
 * and level, and a signed gpgs_type; it shares the event_achievement_control_id field name with
 * event_achievement_control_mast_VO.
 */
using System;
using UnityEngine;

[Serializable]
public class achievement_mast_VO
{
	public string achievement_id;

	public string event_achievement_control_id;

	public string achievement_category;

	public uint achievement_category_num;

	public uint level;

	public string desc;

	public int gpgs_type;
}
