/*
 * ScriptableObject asset holding battle_quest_chara_set_mast_VO rows in elements, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class battle_quest_chara_set_mast_VOs : ScriptableObject
{
	public List<battle_quest_chara_set_mast_VO> elements = new List<battle_quest_chara_set_mast_VO>();
}
