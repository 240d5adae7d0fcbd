/*
 * ScriptableObject asset whose elements list holds buff_cap_mast_VO rows, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class buff_cap_mast_VOs : ScriptableObject
{
	public List<buff_cap_mast_VO> elements = new List<buff_cap_mast_VO>();
}
