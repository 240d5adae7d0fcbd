/*
 * ScriptableObject asset holding chara_trust_level_mast_VO rows in elements, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class chara_trust_level_mast_VOs : ScriptableObject
{
	public List<chara_trust_level_mast_VO> elements = new List<chara_trust_level_mast_VO>();
}
