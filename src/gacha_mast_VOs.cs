/*
 * ScriptableObject asset whose elements list holds gacha_mast_VO rows, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class gacha_mast_VOs : ScriptableObject
{
	public List<gacha_mast_VO> elements = new List<gacha_mast_VO>();
}
