/*
 * ScriptableObject asset keeping chara_soul_mast_VO rows in elements, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class chara_soul_mast_VOs : ScriptableObject
{
	public List<chara_soul_mast_VO> elements = new List<chara_soul_mast_VO>();
}
