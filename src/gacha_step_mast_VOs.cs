/*
 * ScriptableObject asset holding gacha_step_mast_VO rows in elements, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class gacha_step_mast_VOs : ScriptableObject
{
	public List<gacha_step_mast_VO> elements = new List<gacha_step_mast_VO>();
}
