/*
 * ScriptableObject asset keeping gacha_group_mast_VO rows in elements, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class gacha_group_mast_VOs : ScriptableObject
{
	public List<gacha_group_mast_VO> elements = new List<gacha_group_mast_VO>();
}
