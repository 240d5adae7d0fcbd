/*
 * ScriptableObject asset holding chara_mast_VO rows in its elements list, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class chara_mast_VOs : ScriptableObject
{
	public List<chara_mast_VO> elements = new List<chara_mast_VO>();
}
