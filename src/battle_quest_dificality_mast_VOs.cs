/*
 * ScriptableObject asset keeping battle_quest_dificality_mast_VO rows in elements, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class battle_quest_dificality_mast_VOs : ScriptableObject
{
	public List<battle_quest_dificality_mast_VO> elements = new List<battle_quest_dificality_mast_VO>();
}
