/*
 * Serializable row linking gacha_group_id and gacha_id strings with name and image fields.
 */
using System;
using UnityEngine;

[Serializable]
public class gacha_group_mast_VO
{
	public string gacha_group_id;

	public string gacha_id;

	public string name;

	public string desc;

	public string pp_gacha_id;

	public string image_id;
}
