/*
 * ScriptableObject asset holding compatibility_mast_VO rows in elements, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class compatibility_mast_VOs : ScriptableObject
{
	public List<compatibility_mast_VO> elements = new List<compatibility_mast_VO>();
}
