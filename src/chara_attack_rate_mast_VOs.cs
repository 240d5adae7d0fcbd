/*
 * ScriptableObject asset keeping chara_attack_rate_mast_VO rows in elements, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class chara_attack_rate_mast_VOs : ScriptableObject
{
	public List<chara_attack_rate_mast_VO> elements = new List<chara_attack_rate_mast_VO>();
}
