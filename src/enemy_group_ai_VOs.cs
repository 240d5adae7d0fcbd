/*
 * ScriptableObject asset holding enemy_group_ai_VO rows in elements, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class enemy_group_ai_VOs : ScriptableObject
{
	public List<enemy_group_ai_VO> elements = new List<enemy_group_ai_VO>();
}
