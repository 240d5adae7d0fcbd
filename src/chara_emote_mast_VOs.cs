/*
 * ScriptableObject asset holding chara_emote_mast_VO rows in elements, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class chara_emote_mast_VOs : ScriptableObject
{
	public List<chara_emote_mast_VO> elements = new List<chara_emote_mast_VO>();
}
