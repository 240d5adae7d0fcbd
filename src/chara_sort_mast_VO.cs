/*
 * Serializable row of three strings: chara_sort_id, chara_type and description.
 */
using System;
using UnityEngine;

[Serializable]
public class chara_sort_mast_VO
{
	public string chara_sort_id;

	public string chara_type;

	public string description;
}
