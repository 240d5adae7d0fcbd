/*
 * ScriptableObject asset whose elements list holds event_point_reward_mast_VO rows, initially
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class event_point_reward_mast_VOs : ScriptableObject
{
	public List<event_point_reward_mast_VO> elements = new List<event_point_reward_mast_VO>();
}
