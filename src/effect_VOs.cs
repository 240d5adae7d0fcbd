/*
 * ScriptableObject asset keeping effect_VO rows in its elements list, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class effect_VOs : ScriptableObject
{
	public List<effect_VO> elements = new List<effect_VO>();
}
