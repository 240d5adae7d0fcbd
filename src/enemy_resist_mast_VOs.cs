/*
 * ScriptableObject asset keeping enemy_resist_mast_VO rows in elements, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class enemy_resist_mast_VOs : ScriptableObject
{
	public List<enemy_resist_mast_VO> elements = new List<enemy_resist_mast_VO>();
}
