/*
 * Serializable event row with three unsigned rates per event, chara and item.
 */
using System;
using UnityEngine;

[Serializable]
public class event_special_effect_mast_VO
{
	public string event_id;

	public string chara_id;

	public string item_id;

	public uint drop_rate;

	public uint incident_rate;

	public uint pointup_rate;
}
