/*
 * ScriptableObject asset keeping battle_buff_mast_VO rows in elements, empty when first created.
 */
using System.Collections.Generic;
using UnityEngine;

public class battle_buff_mast_VOs : ScriptableObject
{
	public List<battle_buff_mast_VO> elements = new List<battle_buff_mast_VO>();
}
