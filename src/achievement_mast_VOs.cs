/*
 * ScriptableObject asset keeping achievement_mast_VO rows in one elements list, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class achievement_mast_VOs : ScriptableObject
{
	public List<achievement_mast_VO> elements = new List<achievement_mast_VO>();
}
