/*
 * Serializable row giving item_info for an unsigned event_rank_from to event_rank_to span.
 */
using System;
using UnityEngine;

[Serializable]
public class event_ranking_reward_mast_VO
{
	public string event_id;

	public uint event_rank_from;

	public uint event_rank_to;

	public string item_info;
}
