/*
 * Serializable reward row; event_point is a 64-bit unsigned ulong.
 */
using System;
using UnityEngine;

[Serializable]
public class event_point_reward_mast_VO
{
	public string event_id;

	public ulong event_point;

	public string item_info;
}
