/*
 * Serializable row of four strings: chapter, quest, base and replace chara ids.
 */
using System;
using UnityEngine;

[Serializable]
public class battle_quest_chara_set_mast_VO
{
	public string chapter_id;

	public string quest_id;

	public string base_chara_id;

	public string replace_chara_id;
}
