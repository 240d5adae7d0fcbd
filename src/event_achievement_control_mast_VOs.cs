/*
 * ScriptableObject asset whose elements list holds event_achievement_control_mast_VO rows,
 * initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class event_achievement_control_mast_VOs : ScriptableObject
{
	public List<event_achievement_control_mast_VO> elements = new List<event_achievement_control_mast_VO>();
}
