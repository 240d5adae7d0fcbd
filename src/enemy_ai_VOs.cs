/*
 * ScriptableObject asset whose elements list holds enemy_ai_VO rows, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class enemy_ai_VOs : ScriptableObject
{
	public List<enemy_ai_VO> elements = new List<enemy_ai_VO>();
}
