/*
 * ScriptableObject asset whose elements list holds daily_mission_mast_VO rows, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class daily_mission_mast_VOs : ScriptableObject
{
	public List<daily_mission_mast_VO> elements = new List<daily_mission_mast_VO>();
}
