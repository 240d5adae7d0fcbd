/*
 * ScriptableObject asset keeping chara_story_condition_mast_VO rows in elements, starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class chara_story_condition_mast_VOs : ScriptableObject
{
	public List<chara_story_condition_mast_VO> elements = new List<chara_story_condition_mast_VO>();
}
