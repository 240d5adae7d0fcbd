/*
 * ScriptableObject asset whose elements list holds chara_gift_mast_VO rows, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class chara_gift_mast_VOs : ScriptableObject
{
	public List<chara_gift_mast_VO> elements = new List<chara_gift_mast_VO>();
}
