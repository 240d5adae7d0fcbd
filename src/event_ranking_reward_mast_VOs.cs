/*
 * ScriptableObject asset keeping event_ranking_reward_mast_VO rows in elements, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class event_ranking_reward_mast_VOs : ScriptableObject
{
	public List<event_ranking_reward_mast_VO> elements = new List<event_ranking_reward_mast_VO>();
}
