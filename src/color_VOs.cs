/*
 * ScriptableObject asset whose elements list holds color_VO rows, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class color_VOs : ScriptableObject
{
	public List<color_VO> elements = new List<color_VO>();
}
