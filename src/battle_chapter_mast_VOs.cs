/*
 * ScriptableObject asset whose elements list holds battle_chapter_mast_VO rows, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class battle_chapter_mast_VOs : ScriptableObject
{
	public List<battle_chapter_mast_VO> elements = new List<battle_chapter_mast_VO>();
}
