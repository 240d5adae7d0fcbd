/*
 * ScriptableObject asset whose elements list holds enemy_mast_VO rows, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class enemy_mast_VOs : ScriptableObject
{
	public List<enemy_mast_VO> elements = new List<enemy_mast_VO>();
}
