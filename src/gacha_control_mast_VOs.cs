/*
 * ScriptableObject asset whose elements list holds gacha_control_mast_VO rows, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class gacha_control_mast_VOs : ScriptableObject
{
	public List<gacha_control_mast_VO> elements = new List<gacha_control_mast_VO>();
}
